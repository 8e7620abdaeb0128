/*
 * Describes one export as an ordered set of named columns and turns an asynchronous source of
 * TModel records into rows of cell values. Columns are registered in a queue through the Map
 * overloads or the nested builder, and each holds a getter for a fixed value, a property read or a
 * running value. When the definition is enumerated, every record runs through the getters in queue
 * order, so a row's values line up with Headers. Progress, errors and cancellation go through a
 * shared ProgressContext to the ProgressAction set by OnProgress. The interface's default members
 * let unshown consumers report without knowing TModel.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using galneTra.Platform.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.WPF.Shared.Logging;
using ClosedXML.Excel;
using Humanizer;
using Error = galneTra.Platform.Standard.Models.Error;

namespace galneTra.Platform.WPF.Export
{
    public class ExportDefinition<TModel> : IExportDefinition
    {
        /// <summary>
        /// Column order is queue order; remapping an existing name replaces only its getter, so the
        /// column keeps its original position.
        /// </summary>
        private readonly Queue<DataPropertyMap> _mappedFields = new Queue<DataPropertyMap>();

        /// <summary>
        /// Stored as a factory and only invoked when enumeration starts, so each enumeration asks
        /// for a fresh sequence.
        /// </summary>
        private Func<IAsyncEnumerable<TModel>>? _dataSource;

        private string? _name;

        private string? _title;

        private string? _subTitle;

        /// <summary>
        /// Replaced by With(token); callbacks read this field when they run, so they reach
        /// whichever source is current.
        /// </summary>
        private CancellationTokenSource _cancellation = new CancellationTokenSource();

        /// <summary>
        /// The callback captures this rather than the source, so after With swaps in a linked
        /// source, cancelling from the progress context still cancels the new one.
        /// </summary>
        public ExportDefinition()
        {
            ((IExportDefinition)this).ProgressContext = new ProgressContext(() => _cancellation.Cancel());
        }

        ProgressContext IExportDefinition.ProgressContext { get; set; }

        Action<ProgressContext>? IExportDefinition.ProgressAction { get; set; }

        /// <summary>
        /// Output stream for the document
        /// </summary>
        public Stream? Stream { get; set; }

        public async Task<bool> IsEmpty()
        {
            // True when no column is mapped or no source was given; either one alone yields no
            // usable rows.
            return !(_mappedFields.Any() && _dataSource != null);
        }

        /// <summary>
        /// Without Named, the name is the text from Kind() for TModel, humanized and pluralized by
        /// Humanizer.
        /// </summary>
        public string Name => _name ?? typeof(TModel).Kind().Humanize().Pluralize();

        public string Title => _title ?? Name;


        public string? SubTitle => _subTitle;

        /// <summary>
        /// Read at call time, so headers mapped later still appear, in the same order as the row
        /// values from Enumerate.
        /// </summary>
        public IEnumerable<string> Headers => _mappedFields.Select(e => e.Name);

        /// <summary>
        /// Each entry takes a string and the rows as lists of cell values and returns one value;
        /// AddRow() adds an entry that always returns null.
        /// </summary>
        public List<Func<string, List<List<object?>>, object?>> AdditionalRows { get; } = new List<Func<string, List<List<object?>>, object?>>();

        public void Dispose()
        {
            _cancellation.Dispose();
        }

        public async ValueTask DisposeAsync()
        {
            _cancellation.Dispose();
        }

        /// <summary>
        /// Report status as we go
        /// </summary>
        /// <param name="onProgress"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public ExportDefinition<TModel> OnProgress(Action<ProgressContext> onProgress)
        {
            // Reporting methods invoke the action only when it is set, so without this call
            // progress and mapping errors are not reported to the caller.
            ArgumentNullException.ThrowIfNull(onProgress, "onProgress");
            ((IExportDefinition)this).ProgressAction = onProgress;
            return this;
        }

        /// <summary>
        ///     Report progress
        /// </summary>
        /// <param name="title">Status label</param>
        /// <param name="subTitle">Status sublabel</param>
        /// <param name="value">progress value</param>
        public ExportDefinition<TModel> WithProgress(string title, string subTitle, int value)
        {
            ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.With(title, subTitle, value));
            return this;
        }

        /// <summary>
        ///     Report progress
        /// </summary>
        /// <param name="title">Status label</param>
        /// <param name="subTitle">Status sublabel</param>
        public ExportDefinition<TModel> WithProgress(string title, string subTitle)
        {
            ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.With(title, subTitle));
            return this;
        }

        /// <summary>
        ///     Report progress
        ///     Use this with known fixed values, which does not have a dynamic maximum value
        ///     known before hand
        /// </summary>
        /// <param name="value">Value progressing</param>
        public ExportDefinition<TModel> WithProgress(int value)
        {
            ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.With(value));
            return this;
        }

        /// <summary>
        ///     Report progress
        ///     Use this with known fixed values, which does not have a dynamic maximum value
        ///     known before hand
        /// </summary>
        /// <param name="totalExpected">How many are we expecting</param>
        public ExportDefinition<TModel> WithMax(int? totalExpected)
        {
            ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.WithMax(totalExpected));
            return this;
        }

        /// <summary>
        ///     Report cancelled
        /// </summary>
        public ExportDefinition<TModel> Cancel()
        {
            ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.Cancel());
            return this;
        }

        /// <summary>
        ///     Report error
        /// </summary>
        public ExportDefinition<TModel> OnError(Error error)
        {
            ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.OnError(error));
            return this;
        }

        public ExportDefinition<TModel> With(CancellationToken token)
        {
            // Linking means cancelling either the caller's token or this definition's own source
            // cancels the export.
            _cancellation = CancellationTokenSource.CreateLinkedTokenSource(token);
            ((IExportDefinition)this).ProgressContext.OnCanceled(() => _cancellation.Cancel());
            this.WithCancellation(_cancellation.Token);
            return this;
        }

        /// <summary>
        ///     Map a value to a column in the export
        /// </summary>
        /// <param name="propertyLambda"></param>
        /// <param name="columnName">the column heading name</param>
        /// <typeparam name="TProp"></typeparam>
        public ExportDefinition<TModel> Map<TProp>(string columnName, Expression<Func<TProp>> propertyLambda)
        {
            // Only a property access passes this check; any other body returns this
            // unchanged and adds no column.
            if (propertyLambda.Body is not MemberExpression { Member: PropertyInfo })
            {
                return this;
            }

            // The getter ignores the row and runs the lambda on each call, so a captured property
            // is read again for every record.
            var detail = new DataPropertyMap
            {
                Name = columnName,
                Getter = _ => propertyLambda.Compile().Invoke()
            };
            // Names are compared exactly, so "Total" and "total" become two columns.
            var existing = _mappedFields.FirstOrDefault(m => m.Name == detail.Name);
            if (existing != null)
            {
                existing.Name = columnName;
                existing.Getter = detail.Getter;
            }
            else
            {
                _mappedFields.Enqueue(detail);
            }

            return this;
        }

        /// <summary>
        /// Map a value by default, we do not calculate it from the underlyng data
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="columnValue"></param>
        public ExportDefinition<TModel> Map(string columnName, string columnValue)
        {
            // The same text goes into this column for every row, whatever the record holds.
            var detail = new DataPropertyMap
            {
                Name = columnName,
                Getter = _ => columnValue
            };
            var existing = _mappedFields.FirstOrDefault(m => m.Name == detail.Name);
            if (existing != null)
            {
                existing.Name = columnName;
                existing.Getter = detail.Getter;
            }
            else
            {
                _mappedFields.Enqueue(detail);
            }

            return this;
        }

        /// <summary>
        /// Map a value by default, we do not calculate it from the underlyng data
        /// </summary>
        /// <param name="columnName"></param>
        public ExportDefinition<TModel> Map(string columnName)
        {
            // Adds a column that is blank on every row, useful as a spacer or to fill in by hand.
            return Map(columnName, "");
        }

        public ExportDefinition<TModel> Map(Action<ExportPropertyBuilder> propertyMapper)
        {
            // The builder keeps a reference to this definition, so its Property calls map straight
            // into this queue.
            var exportPropertyBuilder = new ExportPropertyBuilder(this);
            propertyMapper.Invoke(exportPropertyBuilder);
            return this;
        }

        private void Map<TProp>(string columnName, Expression<Func<TModel, TProp>> propertyLambda)
        {
            try
            {
                // The expression is compiled inside the getter, so it is compiled again on every
                // row.
                var detail = new DataPropertyMap
                {
                    Name = columnName,
                    Getter = e => propertyLambda.Compile().Invoke(e)
                };
                var existing = _mappedFields.FirstOrDefault(m => m.Name == detail.Name);
                if (existing != null)
                {
                    existing.Name = columnName;
                    existing.Getter = detail.Getter;
                }
                else
                {
                    _mappedFields.Enqueue(detail);
                }
            }
            catch (Exception e)
            {
                var error = new Error(string.Format(Geo.Standard.Lang.Failed_to_map__0__from__1___2__3_, columnName, typeof(TModel).Name, Environment.NewLine, e.Message), e);
                // With a listener the error is reported and setup carries on without the column;
                // without one it is logged and thrown as an Error.
                if (((IExportDefinition)this).ProgressAction != null)
                {
                    //progress reporting can exist
                    ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.OnError(error));
                }
                else
                {
                    //progress reporting does not exist, throw instead
                    Loggy.Log(e);
                    throw error;
                }
            }
        }

        /// <summary>
        ///     Map a value computed from the row and the previous value of the column
        /// </summary>
        /// <typeparam name="TProp"></typeparam>
        /// <param name="propertyLambda"></param>
        /// <param name="columnName">the column heading name</param>
        private void Map<TProp>(string columnName, Expression<Func<TModel, TProp, TProp>> propertyLambda)
        {
            try
            {
                // The detail is built first so the getter closure can read and write its
                // PreviousValue.
                var detail = new DataPropertyMap
                {
                    Name = columnName
                };
                detail.Getter = e =>
                {
                    // PreviousValue starts null, so the first row gets default(TProp); for (r,
                    // sum) => sum + r.Amount with amounts 5 and 3, rows show 5 then 8.
                    var value = propertyLambda.Compile().Invoke(e, detail.PreviousValue != null ? (TProp)detail.PreviousValue : default!);
                    detail.PreviousValue = value;
                    return value;
                };
                // When the name already exists, the existing entry takes the new getter, but that
                // getter still keeps its running value on the new detail object.
                var existing = _mappedFields.FirstOrDefault(m => m.Name == detail.Name);
                if (existing != null)
                {
                    existing.Name = columnName;
                    existing.Getter = detail.Getter;
                }
                else
                {
                    _mappedFields.Enqueue(detail);
                }
            }
            catch (Exception e)
            {
                var error = new Error(string.Format(Geo.Standard.Lang.Failed_to_map__0__from__1___2__3_, columnName, typeof(TModel).Name, Environment.NewLine, e.Message), e);
                if (((IExportDefinition)this).ProgressAction != null)
                {
                    //progress reporting can exist
                    ((IExportDefinition)this).ProgressAction?.Invoke(((IExportDefinition)this).ProgressContext.OnError(error));
                }
                else
                {
                    //progress reporting does not exist, throw instead
                    Loggy.Log(e);
                    throw error;
                }
            }
        }

        public ExportDefinition<TModel> From(Func<IAsyncEnumerable<TModel>> dataSource)
        {
            this._dataSource = dataSource;
            return this;
        }

        public ExportDefinition<TModel> Named(string name)
        {
            this._name = name;
            return this;
        }

        public ExportDefinition<TModel> Titled(string title)
        {
            this._title = title;
            return this;
        }


        public ExportDefinition<TModel> SubTitled(string subTitle)
        {
            this._subTitle = subTitle;
            return this;
        }

        /// <summary>
        /// The rows are kept in call order and stored separately from the mapped columns.
        /// </summary>
        public ExportDefinition<TModel> AddRow(Func<string, List<List<object?>>, object?> rowFunc)
        {
            AdditionalRows.Add(rowFunc);
            return this;
        }

        public ExportDefinition<TModel> AddRow()
        {
            AdditionalRows.Add((_, _) => null);
            return this;
        }

        private async IAsyncEnumerable<List<object?>> Enumerate([EnumeratorCancellation] CancellationToken token)
        {
            if (_dataSource == null)
            {
                yield break;
            }

            // A factory that returns null is treated like a missing source and yields no rows.
            var eData = _dataSource.Invoke();
            if (eData == null)
            {
                yield break;
            }

            foreach (var field in _mappedFields)
            {
                field.PreviousValue = null;
            }

            // The token is attached to the source, so the source itself sees cancellation as well
            // as MoveNextAsync.
            await using var enumerator = eData.WithCancellation(token).GetAsyncEnumerator();

            while (await enumerator.MoveNextAsync())
            {
                var data = enumerator.Current;
                var row = new List<object?>();
                // One value per column, in queue order, keeps every row as wide as Headers.
                foreach (var mapper in _mappedFields)
                {
                    try
                    {
                        row.Add(mapper.Getter(data));
                    }
                    catch (Exception e)
                    {
                        // A null keeps the later columns in place; the error is then reported
                        // through OnError with the failing record as Instance, and enumeration
                        // moves on.
                        row.Add(null);
                        OnError(new Error(string.Format(Geo.Standard.Lang.Failed_to_get_value_for__0__from__1___2__3_,
                            mapper.Name, Geo.Standard.Lang.ResourceManager.GetString(data.GetType().Name)?.ToLower(),
                            Environment.NewLine, e.Message), e)
                        { Instance = data });
                    }
                }

                yield return row;
            }
        }

        public IAsyncEnumerator<List<object?>> GetAsyncEnumerator(CancellationToken cancellationToken)
        {
            // The definition's token goes into Enumerate and the caller's into GetAsyncEnumerator; the
            // generated enumerator combines them when they differ.
            return Enumerate(_cancellation.Token).GetAsyncEnumerator(cancellationToken);
        }

        /// <summary>
        /// Gives the builder lambda in Map access to the private row-based overloads. Each method
        /// returns a copy of the struct, but every copy points to the same definition, so chained
        /// calls all add columns to it.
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
                _exporter.Map(columnName, "");
                return this;
            }
        }

        /// <summary>
        /// Compared by name in the Map overloads, not by record equality; the getter and
        /// PreviousValue can be changed after the entry is queued.
        /// </summary>
        public record DataPropertyMap
        {
            internal string? Name { get; set; }

            /// <summary>
            /// Used only by running-value columns to carry the last result from one row to the
            /// next.
            /// </summary>
            internal object? PreviousValue { get; set; }

            internal Func<TModel, object?>? Getter { get; set; }
        }
    }

    public interface IExportDefinition : IAsyncEnumerable<List<object?>>, IAsyncDisposable
    {
        protected internal string Name { get; }

        protected internal string Title { get; }

        protected internal string? SubTitle { get; }

        protected internal IEnumerable<string> Headers { get; }

        protected internal List<Func<string, List<List<object?>>, object?>> AdditionalRows { get; }

        protected internal ProgressContext ProgressContext { get; set; }

        protected internal Action<ProgressContext>? ProgressAction { get; set; }

        Task<bool> IsEmpty();

        /// <summary>
        /// This default replaces ProgressContext, so the cancel callback from the constructor is
        /// dropped. Cancelling through the new context throws OperationCanceledException only if
        /// the token was already cancelled.
        /// </summary>
        protected internal IExportDefinition With(CancellationToken token)
        {
            ProgressContext = new ProgressContext(() => token.ThrowIfCancellationRequested());
            return this;
        }

        /// <summary>
        ///     Report progress
        /// </summary>
        /// <param name="title">Status label</param>
        /// <param name="subTitle">Status sublabel</param>
        /// <param name="value">progress value</param>
        protected internal IExportDefinition WithProgress(string title, string subTitle, int value)
        {
            ProgressAction?.Invoke(ProgressContext.With(title, subTitle, value));
            return this;
        }

        /// <summary>
        ///     Report progress
        /// </summary>
        /// <param name="title">Status label</param>
        /// <param name="subTitle">Status sublabel</param>
        protected internal IExportDefinition WithProgress(string title, string subTitle)
        {
            ProgressAction?.Invoke(ProgressContext.With(title, subTitle));
            return this;
        }

        /// <summary>
        ///     Report progress
        /// </summary>
        /// <param name="value">progress value</param>
        protected internal IExportDefinition OnProgress(int value)
        {
            // Sends a bare value to the progress context; it does not set the listener, unlike
            // OnProgress on the class.
            ProgressAction?.Invoke(ProgressContext.With(value));
            return this;
        }

        /// <summary>
        ///     Report cancelled
        /// </summary>
        protected internal IExportDefinition Cancel()
        {
            ProgressAction?.Invoke(ProgressContext.Cancel());
            return this;
        }

        /// <summary>
        ///     Report error
        /// </summary>
        protected internal IExportDefinition OnError(Error error)
        {
            // Unlike the class's own OnError, this one always logs, even when no listener is set.
            Loggy.Log(error);
            ProgressAction?.Invoke(ProgressContext.OnError(error));
            return this;
        }
    }
}
