namespace Unity.Services.Core.Internal
{
    public static class CoreOptionKeys
    {
        // The key under which the core keeps the user id that analytics reads.
        public const string userIdKey = "user-id";
    }
}
