/*
 * Indexes a sequence of entries by passing each one to the single-entry overload in turn.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace galneTra.Platform.Search.Indexer;

public class SearchEngine
{
    public Task Index(object entry) => Task.CompletedTask;

    public async Task Index(IEnumerable<object> items)
    {
        // Awaits each entry before starting the next, so entries are indexed one at a time, in
        // order.
        foreach (var item in items) await Index(item);
    }
}
