using System.Runtime;

namespace galneTra.Platform.Standard.Models.Shared;

/// <summary>
/// A key value pair with a total value.
/// </summary>
/// <typeparam name="TKey">The type of the key.</typeparam>
/// <typeparam name="TValue">The type of the value.</typeparam>
public record KeyValueTotal<TKey, TValue>(TKey Key, TValue Value, decimal Total);
