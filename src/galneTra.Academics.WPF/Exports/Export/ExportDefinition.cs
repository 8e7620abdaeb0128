/*
 * Builds a tabular export of `TModel` records. Columns are registered in order as named getters,
 * and enumerating the definition runs the data source and turns each record into one row of cell
 * values in column order. Every builder method returns the same instance for chaining: `From`
 * supplies the source, the `Map` overloads and the nested builder add columns, and `Named`,
 * `Titled` and `SubTitled` set labels. Progress and errors go through a `ProgressContext` and an
 * optional `ProgressAction` callback. Enumeration links the caller's token with an internal
 * cancellation source, which `With` replaces and `Dispose` releases.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using Humanizer;

namespace galneTra.Academics.WPF.Exports.Export;

public class ExportDefinition<TModel> : IExportDefinition
{
    /// <summary>
    /// One column: its header `Name`, the `Getter` that turns a record into the cell value, and
    /// `PreviousValue`, which only running-value columns use.
    /// </summary>
    public record DataPropertyMap
    {
        internal string Name { get; set; }
        internal object PreviousValue { get; set; }
        internal Func<TModel, object?> Getter { get; set; }
    }

    /// <summary>
    /// A factory rather than a sequence: it is called again on each enumeration, and a null factory
    /// or a null result gives zero rows.
    /// </summary>
    private Func<IAsyncEnumerable<TModel>?> _dataSource;
    private string? _name;
    private string? _title;

    /// <summary>
    /// Cancelled through the progress context's cancel callback; `With` disposes it and swaps in a
    /// new linked source.
    /// </summary>
    private CancellationTokenSource _cancellation = new();
    /// <summary>
    /// The queue's order is the column order for both `Headers` and every row; a repeated name
    /// updates its entry in place, so a column keeps the position of its first registration.
    /// </summary>
    private readonly Queue<DataPropertyMap> _mappedFields = new();


    /// <summary>
    /// Functions of a string and the list of rows that return an object; this class only stores
    /// them, and `AddRow` appends to them.
    /// </summary>
    public List<Func<string, List<List<object>>, object>> AdditionalRows { get; } = [];

    /// <summary>
    /// The lambda reads `_cancellation` when it runs, so a cancel from the progress context reaches
    /// whichever source is current at that moment.
    /// </summary>
    public ExportDefinition()

      => ((IExportDefinition)this).ProgressContext = new ProgressContext(() => _cancellation.Cancel());

    public async ValueTask DisposeAsync()
    {
        _cancellation.Dispose();
    }

    ProgressContext IExportDefinition.ProgressContext { get; set; }

    Action<ProgressContext>? IExportDefinition.ProgressAction { get; set; }

    public Stream? Stream { get; set; }

    /// <summary>
    /// Checks only configuration and never runs the source, so a source that yields no records
    /// still counts as not empty; it completes synchronously.
    /// </summary>
    public async Task<bool> IsEmpty()
      => !_mappedFields.Any() || _dataSource is null;

    /// <summary>
    /// The default name comes from `TModel`'s `Kind()`, in title case and pluralized; `Named`
    /// overrides it.
    /// </summary>
    public string Name => _name ?? typeof(TModel).Kind().Humanize(LetterCasing.Title).Pluralize();
    public string? Title => _title ?? Name;
    public string? SubTitle { get; private set; } = null;

    public IEnumerable<string> Headers
      => _mappedFields.Select(e => e.Name);

    /// <summary>
    /// Yields one list per record, with one cell per mapped column in queue order.
    /// </summary>
    private async IAsyncEnumerable<List<object>> Enumerate([EnumeratorCancellation] CancellationToken token)
    {
        if (_dataSource is null)
            yield break;

        var source = _dataSource();
        if (source is null)
            yield break;

        // Clears running values so each enumeration starts accumulating afresh from
        // `default(TProp)`.
        foreach (var mapped in _mappedFields)
            mapped.PreviousValue = null!;

        // The linked source is cancelled by either the caller's token or the internal source, and
        // it is disposed when enumeration ends or is abandoned.
        using var linked = CancellationTokenSource.CreateLinkedTokenSource(token, _cancellation.Token);
        await foreach (var data in source.WithCancellation(linked.Token))
        {
            var row = new List<object>();
            foreach (var mapped in _mappedFields)
            {
                // A failing getter leaves null in its cell and reports the error, so the row is
                // still yielded with the full column count.
                try
                {
                    row.Add(mapped.Getter(data)!);
                }
                catch (Exception e)
                {
                    row.Add(null!);
                    OnError(new Error(string.Format(R.Failed_to_get_value_for__0__from__1___2__3_, mapped.Name,
                        R.ResourceManager.GetString(data.GetType().Name)?.ToLower(), Environment.NewLine, e.Message), e)
                    {
                        Instance = data
                    });
                }
            }

            yield return row;
        }
    }

    /// <summary>
    /// The same token reaches `Enumerate` through `[EnumeratorCancellation]` and is also passed to
    /// the inner enumerator.
    /// </summary>
    public IAsyncEnumerator<List<object>> GetAsyncEnumerator(CancellationToken cancellationToken)
      => Enumerate(cancellationToken).GetAsyncEnumerator(cancellationToken);

    public void Dispose()
    {
        _cancellation.Dispose();
    }

    /// <summary>
    /// Replaces any earlier callback; a null callback throws, because every progress and error
    /// report below is routed through this one.
    /// </summary>
    public ExportDefinition<TModel> OnProgress(Action<ProgressContext> onProgress)
    {
        ArgumentNullException.ThrowIfNull(onProgress);
        ((IExportDefinition)this).ProgressAction = onProgress;
        return this;
    }

    /// <summary>
    /// Passes the context returned by `ProgressContext.With` to the callback; with no callback set,
    /// nothing happens.
    /// </summary>
    public ExportDefinition<TModel> WithProgress(string title, string subTitle, int value)
    {
        ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.With(title, subTitle, value));
        return this;
    }

    public ExportDefinition<TModel> WithProgress(string title, string subTitle)
    {
        ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.With(title, subTitle));
        return this;
    }

    public ExportDefinition<TModel> WithProgress(int value)
    {
        ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.With(value));
        return this;
    }

    public ExportDefinition<TModel> WithMax(int? totalExpected)
    {
        ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.WithMax(totalExpected));
        return this;
    }

    /// <summary>
    /// Only reports through the callback and leaves `_cancellation` alone, so any effect on a
    /// running enumeration comes from `ProgressContext.Cancel`.
    /// </summary>
    public ExportDefinition<TModel> Cancel()
    {
        ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.Cancel());
        return this;
    }

    public ExportDefinition<TModel> OnError(Error error)
    {
        ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.OnError(error));
        return this;
    }

    /// <summary>
    /// Call before enumerating: an enumeration already running keeps the linked source it built
    /// from the previous token.
    /// </summary>
    public ExportDefinition<TModel> With(CancellationToken token)
    {
        _cancellation.Dispose();
        _cancellation = CancellationTokenSource.CreateLinkedTokenSource(token);
        ((IExportDefinition)this).ProgressContext.OnCanceled(() => _cancellation.Cancel());
        // The returned enumerable is discarded; enumeration links the token passed to
        // GetAsyncEnumerator with this source.
        this.WithCancellation(_cancellation.Token);
        return this;
    }


    /// <summary>
    /// The expression reads a captured property, not the record, so every row gets that property's
    /// value at the moment the row is built. The expression is compiled again on each read, and a
    /// failure reports an error and leaves null in the cell.
    /// </summary>
    public ExportDefinition<TModel> Map<TProp>(string columnName, Expression<Func<TProp>> propertyLambda)
    {
        // Only property access is mapped; a field, another member or any other body is skipped
        // without error.
        if (propertyLambda.Body is not MemberExpression { Member: PropertyInfo })
            return this;

        var map = new DataPropertyMap
        {
            Name = columnName,
            Getter = _ =>
            {
                try
                {
                    return propertyLambda.Compile()();
                }
                catch (Exception e)
                {
                    OnError(new Error(string.Format(R.Failed_to_map__0__from__1___2__3_, columnName,
                        typeof(TModel).Name, Environment.NewLine, e.Message), e));
                    return null;
                }
            }
        };

        // Duplicate header: the existing column gets the new getter and keeps its place in the
        // queue, so no second column with that name is added.
        var existing = _mappedFields.FirstOrDefault(m => m.Name == map.Name);
        if (existing is not null)
        {
            existing.Name = columnName;
            existing.Getter = map.Getter;
        }
        else
        {
            _mappedFields.Enqueue(map);
        }

        return this;
    }


    /// <summary>
    /// Constant column: every row carries the same `columnValue`.
    /// </summary>
    public ExportDefinition<TModel> Map(string columnName, string columnValue)
    {
        var map = new DataPropertyMap
        {
            Name = columnName,
            Getter = _ => columnValue
        };

        var existing = _mappedFields.FirstOrDefault(m => m.Name == map.Name);
        if (existing is not null)
        {
            existing.Name = columnName;
            existing.Getter = map.Getter;
        }
        else
        {
            _mappedFields.Enqueue(map);
        }

        return this;
    }
    /// <summary>
    /// Adds a column with a header and empty cells.
    /// </summary>
    public ExportDefinition<TModel> Map(string columnName)
    {
        return Map(columnName, string.Empty);
    }

    /// <summary>
    /// The builder holds a reference to this definition, so calls through the struct, copied or
    /// not, register columns here through the private overloads.
    /// </summary>
    public ExportDefinition<TModel> Map(Action<ExportPropertyBuilder> propertyMapper)
    {
        var exportPropertyBuilder = new ExportPropertyBuilder(this);
        propertyMapper(exportPropertyBuilder);
        return this;
    }

    /// <summary>
    /// Builds the cell from the record; the expression is compiled again on every call. The outer
    /// catch covers errors while registering the column: they are reported when a callback exists
    /// and thrown otherwise.
    /// </summary>
    private void Map<TProp>(string columnName, Expression<Func<TModel, TProp>> propertyLambda)
    {
        try
        {
            var map = new DataPropertyMap
            {
                Name = columnName,
                Getter = e =>
                {
                    try
                    {
                        return propertyLambda.Compile()(e);
                    }
                    catch (Exception ex)
                    {
                        OnError(new Error(string.Format(R.Failed_to_map__0__from__1___2__3_, columnName,
                            typeof(TModel).Name, Environment.NewLine, ex.Message), ex)
                        {
                            Instance = e
                        });
                        return null;
                    }
                }
            };

            var existing = _mappedFields.FirstOrDefault(m => m.Name == map.Name);
            if (existing is not null)
            {
                existing.Name = columnName;
                existing.Getter = map.Getter;
            }
            else
            {
                _mappedFields.Enqueue(map);
            }
        }
        catch (Exception e)
        {
            var error = new Error(string.Format(R.Failed_to_map__0__from__1___2__3_, columnName,
              typeof(TModel).Name, Environment.NewLine, e.Message), e);
            if (((IExportDefinition)this).ProgressAction is not null)
                ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.OnError(error));
            else
                throw error;
        }
    }
    /// <summary>
    /// Registers a running-value column whose lambda receives the record and the column's previous
    /// result. The getter holds on to the `map` built here, and on a duplicate name only that
    /// getter is copied onto the existing entry.
    /// </summary>
    private void Map<TProp>(string columnName, Expression<Func<TModel, TProp, TProp>> propertyLambda)
    {
        try
        {
            var map = new DataPropertyMap
            {
                Name = columnName
            };
            map.Getter = e =>
            {
                // Running value: the result is stored in PreviousValue and fed back as the second
                // argument for the next record, starting from default(TProp). Example: with (e,
                // acc) => acc + e.Count over counts 2, 3, 5 the column reads 2, 5, 10. The value
                // starts again on each enumeration of this definition.
                return map.PreviousValue = propertyLambda.Compile()(e, (TProp)(map.PreviousValue ?? default(TProp))!)!;
            };

            var existing = _mappedFields.FirstOrDefault(m => m.Name == map.Name);
            if (existing is not null)
            {
                existing.Name = columnName;
                existing.Getter = map.Getter;
            }
            else
            {
                _mappedFields.Enqueue(map);
            }
        }
        catch (Exception e)
        {
            var error = new Error(string.Format(R.Failed_to_map__0__from__1___2__3_, columnName,
              typeof(TModel).Name, Environment.NewLine, e.Message), e);
            if (((IExportDefinition)this).ProgressAction is not null)
                ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.OnError(error));
            else
                throw error;
        }
    }
    /// <summary>
    /// Only stores the factory; it is not called until enumeration.
    /// </summary>
    public ExportDefinition<TModel> From(Func<IAsyncEnumerable<TModel>?> dataSource)
    {
        _dataSource = dataSource;
        return this;
    }

    public ExportDefinition<TModel> Named(string name)
    {
        _name = name;
        return this;
    }

    public ExportDefinition<TModel> Titled(string title)
    {
        _title = title;
        return this;
    }

    public ExportDefinition<TModel> SubTitled(string subTitle)
    {
        SubTitle = subTitle;
        return this;
    }

    /// <summary>
    /// Each function is added once per call, so registering the same one twice gives two rows.
    /// </summary>
    public ExportDefinition<TModel> AddRow(Func<string, List<List<object>>, object> rowFunc)
    {
        AdditionalRows.Add(rowFunc);
        return this;
    }

    /// <summary>
    /// The added function returns null for any input.
    /// </summary>
    public ExportDefinition<TModel> AddRow()
    {
        AdditionalRows.Add((_, __) => null!);
        return this;
    }


    /// <summary>
    /// Gives chained access to the private record-based `Map` overloads.
    /// </summary>
    public struct ExportPropertyBuilder
    {
        private readonly ExportDefinition<TModel> _exporter;

        internal ExportPropertyBuilder(ExportDefinition<TModel> exporter)
        {
            _exporter = exporter;
        }

        public ExportPropertyBuilder Property<TProp>(string columnName, Expression<Func<TModel, TProp>> propertyLambda)
        {
            _exporter.Map(columnName, propertyLambda);
            return this;
        }

        public ExportPropertyBuilder Property<TProp>(string columnName, Expression<Func<TModel, TProp, TProp>> propertyLambda)
        {
            _exporter.Map(columnName, propertyLambda);
            return this;
        }

        public ExportPropertyBuilder Property(string columnName, string columnValue)
        {
            _exporter.Map(columnName, columnValue);
            return this;
        }

        public ExportPropertyBuilder Property(string columnName)
        {
            _exporter.Map(columnName, string.Empty);
            return this;
        }
    }
}
