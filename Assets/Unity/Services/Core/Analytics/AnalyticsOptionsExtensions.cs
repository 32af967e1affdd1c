/*
 * Stores an analytics user id in initialization options through a chainable extension method.
 */
using Unity.Services.Core.Internal;

namespace Unity.Services.Core.Analytics
{
    public static class AnalyticsOptionsExtensions
    {
        public static InitializationOptions SetAnalyticsUserId(this InitializationOptions self, string id)
        {
            // Returns SetOption's result, so further option calls can be chained.
            return self.SetOption(InternalOption<string>.From(CoreOptionKeys.userIdKey), id);
        }
    }
}
