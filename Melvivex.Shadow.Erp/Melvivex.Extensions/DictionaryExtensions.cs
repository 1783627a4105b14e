namespace Melvivex.Extensions
{
    using System.Collections.Generic;

    /// <summary>
    /// Typed reads of settings kept in a dictionary of objects.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value stored under the key when it is a <typeparamref name="TValue"/>; otherwise
        /// (no dictionary, no key, or a value of another type) the default of <typeparamref name="TValue"/>.
        /// </summary>
        public static TValue ValueOrDefault<TKey, TValue>(this IDictionary<TKey, object> dictionary, TKey key)
        {
            object value;
            if (dictionary == null || !dictionary.TryGetValue(key, out value) || !(value is TValue))
            {
                return default(TValue);
            }

            return (TValue)value;
        }
    }
}
