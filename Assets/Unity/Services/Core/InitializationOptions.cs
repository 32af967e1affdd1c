using System.Collections.Generic;
using Unity.Services.Core.Internal;

namespace Unity.Services.Core
{
    public class InitializationOptions
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Stores the value under the option's key and returns these options, so calls can be chained.
        /// </summary>
        public InitializationOptions SetOption<T>(InternalOption<T> option, T value)
        {
            values[option.Key] = value;
            return this;
        }

        /// <summary>
        /// Reads back the value stored under the key; false when none is stored or it is not a T.
        /// </summary>
        public bool TryGetOption<T>(string key, out T value)
        {
            if (values.TryGetValue(key, out var stored) && stored is T typed)
            {
                value = typed;
                return true;
            }

            value = default;
            return false;
        }
    }
}
