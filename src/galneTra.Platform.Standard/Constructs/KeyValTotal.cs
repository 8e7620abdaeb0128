namespace galneTra.Platform.Standard.Constructs
{
    /// <summary>
    /// Represents a key-value pair with a <see cref="decimal"/> total.
    /// </summary>
    /// <typeparam name="TKey">Type of data for the key being used for this key-value pair.</typeparam>
    /// <typeparam name="TValue">Type of data for the value being used for this key-value pair.</typeparam>
    /// <param name="Key">Key</param>
    /// <param name="Value">Value</param>
    /// <param name="Total">Total</param>
    public record KeyValTotal<TKey, TValue>(TKey Key, TValue Value, decimal Total);
}
