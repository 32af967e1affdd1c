namespace Unity.Services.Core.Internal
{
    /// <summary>
    /// An option key that carries the type of the value stored under it.
    /// </summary>
    public class InternalOption<T>
    {
        internal string Key { get; }

        InternalOption(string key)
        {
            Key = key;
        }

        public static InternalOption<T> From(string key)
        {
            return new InternalOption<T>(key);
        }
    }
}
