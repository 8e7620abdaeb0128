using System.Collections.ObjectModel;

namespace galneTra.Platform.Standard.Extensions;

/// <summary>
/// Key and value pairs that notify bound views of every change, in the order they were added.
/// </summary>
public class ObservableDictionary<TKey, TValue> : ObservableCollection<KeyValuePair<TKey, TValue>>
{
    public void Add(TKey key, TValue value) => Add(new KeyValuePair<TKey, TValue>(key, value));
}
