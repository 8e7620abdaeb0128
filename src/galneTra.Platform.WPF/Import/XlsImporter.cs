/*
 * Reads one worksheet of a spreadsheet file into new `TModel` instances, one per used row, and
 * also lists the file's sheet names, header columns and ordinal row labels. `Map` calls register,
 * per column number, a compiled setter, a fallback value and an optional cell converter. The
 * `With*` calls pick the sheet and row window. `Get` walks the chosen rows and hands each used
 * cell to `SetPropertyValue`, which picks a raw value and then parses text into the property's
 * type where it can. The constructor opens a single shared stream, every read method builds its
 * own workbook over it, and `Dispose` releases the stream.
 */
#region

using System.Collections.Concurrent;
using System.Globalization;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using ClosedXML.Excel;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.WPF.Shared.Logging;
using Humanizer;
using ReactiveUI;
using System.Reflection;

#endregion

namespace galneTra.Platform.WPF.Import;

public class XlsImporter<TModel> : IDisposable
{
    /// <summary>
    /// Keyed by column number. A map made with `Ignore` or without a column is stored under key 0;
    /// ClosedXML columns start at 1, so that entry is never matched by a cell in `Get`.
    /// </summary>
    private readonly Dictionary<int, ExcelPropertyMapOptions> _mappedFields = new();
    private readonly FileStream _xlsStream;
    /// <summary>
    /// Defaults give a window from row 2 to the end, with row 1 as the header row.
    /// </summary>
    private int _endRow = int.MaxValue;
    private int _headerRow = 1;
    private string _sheetName = "Sheet1";
    private int _startRow = 2;

    public XlsImporter(string xlsFilePath)
    {
        // The file is opened for reading only, but other handles may still read, write or delete
        // it while this stream stays open until `Dispose`.
        _xlsStream = File.Open(xlsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete);
    }

    /// <summary>
    /// Applies one cell to one property of `model`. Exceptions are logged and rethrown, so a bad
    /// cell stops the caller's enumeration.
    /// </summary>
    private void SetPropertyValue(TModel model, ExcelPropertyMapOptions propertyMap, IXLCell? xlCell)
    {
        try
        {
            {
                // The raw value comes from one of three sources in this order: a null or empty
                // cell gives `FallbackValue`; otherwise a converter, when set, decides alone;
                // otherwise the cell's own data type decides, and numbers always arrive as
                // `double`.
                var value =
                    xlCell is null || xlCell.IsEmpty()
                        ? propertyMap.FallbackValue
                        : propertyMap.ValueConverterValue is not null
                            ? propertyMap.ValueConverterValue(xlCell)
                            : xlCell.DataType switch
                            {
                                XLDataType.Boolean => xlCell.GetBoolean(),
                                XLDataType.Number => xlCell.GetDouble(),
                                XLDataType.DateTime => xlCell.GetDateTime(),
                                XLDataType.TimeSpan => xlCell.GetTimeSpan(),
                                XLDataType.Text => xlCell.GetString(),
                                _ => xlCell.GetString()
                            };

                // String properties take the `ToString()` form of any raw value, for example a
                // number cell 42 becomes "42".
                if (propertyMap.PropertyType == typeof(string))
                {
                    propertyMap.Setter(model,
                        value.ToString());
                    return;
                }

                // The branches below share one pattern. Text that parses into the target type is
                // set as the parsed value. Anything else is passed unchanged to the setter, which
                // casts the object to the property type. Property types matched by no branch are
                // never assigned and keep their default.
                if (propertyMap.PropertyType.IsEnum)
                {
                    var stringValue = value as string;
                    if (stringValue is not null && Enum.TryParse(propertyMap.PropertyType,
                            stringValue,
                            out var enumValue))
                    {
                        propertyMap.Setter.Invoke(model,
                            enumValue);
                    }
                    else
                    {
                        propertyMap.Setter.Invoke(model,
                            value is double numberValue ? Enum.ToObject(propertyMap.PropertyType, Convert.ToInt64(numberValue)) : value);
                    }

                    return;
                }

                if (propertyMap.PropertyType == typeof(DateTime) || propertyMap.PropertyType == typeof(DateTime?))
                {
                    var stringValue = value as string;
                    // Date text is read with the current UI culture and may carry surrounding
                    // spaces, so "03/04/2024" can read as March 4 or April 3 depending on that
                    // culture.
                    if (stringValue is not null && DateTime.TryParse(stringValue,
                            CultureInfo.CurrentUICulture,
                            DateTimeStyles.AllowWhiteSpaces,
                            out var dateTimeValue))
                    {
                        propertyMap.Setter.Invoke(model,
                            dateTimeValue);
                    }
                    else
                    {
                        propertyMap.Setter.Invoke(model,
                            value);
                    }

                    return;
                }

                if (propertyMap.PropertyType == typeof(DateTimeOffset) ||
                    propertyMap.PropertyType == typeof(DateTimeOffset?))
                {
                    var stringValue = value as string;
                    if (stringValue is not null && DateTimeOffset.TryParse(stringValue,
                            CultureInfo.CurrentUICulture,
                            DateTimeStyles.AllowWhiteSpaces,
                            out var dateTimeOffsetValue))
                    {
                        propertyMap.Setter.Invoke(model,
                            dateTimeOffsetValue);
                    }
                    else
                    {
                        propertyMap.Setter.Invoke(model,
                            value);
                    }

                    return;
                }

                if (propertyMap.PropertyType == typeof(TimeSpan) || propertyMap.PropertyType == typeof(TimeSpan?))
                {
                    var stringValue = value as string;
                    // Unlike the date branches, these `TryParse` calls pass no culture argument
                    // and use their default culture handling.
                    if (stringValue is not null && TimeSpan.TryParse(stringValue,
                            out var timeSpanValue))
                    {
                        propertyMap.Setter.Invoke(model,
                            timeSpanValue);
                    }
                    else
                    {
                        propertyMap.Setter.Invoke(model,
                            value);
                    }

                    return;
                }

                if (propertyMap.PropertyType == typeof(bool) || propertyMap.PropertyType == typeof(bool?))
                {
                    var stringValue = value as string;
                    if (stringValue is not null && bool.TryParse(stringValue,
                            out var boolValue))
                    {
                        propertyMap.Setter.Invoke(model,
                            boolValue);
                    }
                    else
                    {
                        propertyMap.Setter.Invoke(model,
                            value);
                    }

                    return;
                }

                if (propertyMap.PropertyType == typeof(int) || propertyMap.PropertyType == typeof(int?))
                {
                    var stringValue = value as string;
                    if (stringValue is not null && int.TryParse(stringValue,
                            out var intValue))
                    {
                        propertyMap.Setter.Invoke(model,
                            intValue);
                    }
                    else
                    {
                        propertyMap.Setter.Invoke(model,
                            value is double numberValue ? Convert.ToInt32(numberValue) : value);
                    }

                    return;
                }

                if (propertyMap.PropertyType == typeof(long) || propertyMap.PropertyType == typeof(long?))
                {
                    var stringValue = value as string;
                    if (stringValue is not null && long.TryParse(stringValue,
                            out var longValue))
                    {
                        propertyMap.Setter.Invoke(model,
                            longValue);
                    }
                    else
                    {
                        propertyMap.Setter.Invoke(model,
                            value is double numberValue ? Convert.ToInt64(numberValue) : value);
                    }

                    return;
                }

                if (propertyMap.PropertyType == typeof(double) || propertyMap.PropertyType == typeof(double?))
                {
                    var stringValue = value as string;
                    if (stringValue is not null && double.TryParse(stringValue,
                            out var doubleValue))
                    {
                        propertyMap.Setter.Invoke(model,
                            doubleValue);
                    }
                    else
                    {
                        propertyMap.Setter.Invoke(model,
                            value);
                    }

                    return;
                }

                if (propertyMap.PropertyType == typeof(decimal) || propertyMap.PropertyType == typeof(decimal?))
                {
                    var stringValue = value as string;
                    if (stringValue is not null && decimal.TryParse(stringValue,
                            out var decimalValue))
                    {
                        propertyMap.Setter.Invoke(model,
                            decimalValue);
                    }
                    else
                    {
                        propertyMap.Setter.Invoke(model,
                            value is double numberValue ? Convert.ToDecimal(numberValue) : value);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ex.Log();
            throw;
        }
    }

    public void Dispose()
    {
        // After this the read methods cannot build a workbook, because they all depend on this one
        // stream.
        _xlsStream?.Dispose();
    }

    /// <summary>
    /// Registers a property for a column and returns `this` for chaining, e.g. `Map(m =&gt; m.Name,
    /// o =&gt; o.ColumnNumber(3))`. The lambda body must be a member access; any other body makes
    /// the cast throw.
    /// </summary>
    public XlsImporter<TModel> Map<TProp>(Expression<Func<TModel, TProp>> propertyLambda,
        Action<ExcelPropertyMapOptions>? options = null)
    {
        var member = (MemberExpression)propertyLambda.Body;

        // A field or other non-property member is silently skipped, and no map is added.
        if (member.Member is not PropertyInfo propertyInfo)
        {
            return this;
        }

        var newOption = new ExcelPropertyMapOptions();
        options?.Invoke(newOption);

        newOption.ColumnNumberValue = newOption.ColumnNumberValue;
        newOption.PropertyType = propertyInfo.PropertyType;
        newOption.Setter = GetSetter(propertyLambda);

        // Mapping a column again replaces the earlier map, so the last `Map` for column 3 wins.
        if (_mappedFields.ContainsKey(newOption.ColumnNumberValue.GetValueOrDefault()))
        {
            _mappedFields[newOption.ColumnNumberValue.GetValueOrDefault()] = newOption;
        }
        else
        {
            _mappedFields.Add(newOption.ColumnNumberValue.GetValueOrDefault(),
                newOption);
        }

        return this;

        // Compiles `(model, value) => model.Prop = (TProp)value` once per map. Casting to a value
        // type unboxes, so null or a boxed value of another type throws when the setter runs.
        static Action<TModel, object?> GetSetter<TProperty>(Expression<Func<TModel, TProperty>> selector)
        {
            var valueParameter = System.Linq.Expressions.Expression.Parameter(typeof(object));
            return System.Linq.Expressions.Expression.Lambda<Action<TModel, object?>>(
                    System.Linq.Expressions.Expression.Assign(selector.Body, System.Linq.Expressions.Expression.Convert(valueParameter, typeof(TProperty))),
                    selector.Parameters.Single(),
                    valueParameter)
                .Compile();
        }
    }

    /// <summary>
    /// The header row is a sheet row number and is used only by `GetColumns`.
    /// </summary>
    public XlsImporter<TModel> WithHeaderRow(int headerRow)
    {
        _headerRow = headerRow;
        return this;
    }

    /// <summary>
    /// The start and end rows are 1-based positions among the used rows; `Get` turns them into a
    /// Skip/Take window.
    /// </summary>
    public XlsImporter<TModel> WithStartRow(int startRow)
    {
        _startRow = startRow;
        return this;
    }

    public XlsImporter<TModel> WithEndRow(int endRow)
    {
        _endRow = endRow;
        return this;
    }

    public XlsImporter<TModel> WithSheetName(string sheetName)
    {
        _sheetName = sheetName;
        return this;
    }

    /// <summary>
    /// Counts every row with any content, including the header. It ignores the start/end window and
    /// returns 0 when no sheet has the configured name.
    /// </summary>
    public int GetRowsCount()
    {
        using (var workbook = new XLWorkbook(_xlsStream))
        {
            var worksheet = workbook.Worksheets.FirstOrDefault(e => e.Name == _sheetName);
            if (worksheet is null)
            {
                return 0;
            }

            return worksheet.RowsUsed(XLCellsUsedOptions.AllContents).Count();
        }
    }

    /// <summary>
    /// Per-column settings. Callers set them through the fluent methods, and `Map` fills in the
    /// type and setter.
    /// </summary>
    public record ExcelPropertyMapOptions
    {
        internal Type? PropertyType { get; set; }

        internal Action<TModel, object?> Setter { get; set; }

        internal int? ColumnNumberValue { get; set; }

        internal object? FallbackValue { get; set; }

        internal Func<IXLCell, object>? ValueConverterValue { get; set; }

        public ExcelPropertyMapOptions ColumnNumber(int? columnNumber)
        {
            ColumnNumberValue = columnNumber;
            return this;
        }

        /// <summary>
        /// Clearing the column sends the map to key 0 in `_mappedFields`, so `Get` never applies
        /// it.
        /// </summary>
        public ExcelPropertyMapOptions Ignore()
        {
            ColumnNumberValue = null;
            return this;
        }

        public ExcelPropertyMapOptions WithFallbackValue(object? fallbackValue)
        {
            FallbackValue = fallbackValue;
            return this;
        }

        /// <summary>
        /// A converter replaces the built-in type switch for non-empty cells, and its result still
        /// passes through `SetPropertyValue`'s parsing branches.
        /// </summary>
        public ExcelPropertyMapOptions ValueConverter(Func<IXLCell, object>? valueConverter)
        {
            ValueConverterValue = valueConverter;
            return this;
        }
    }

    /// <summary>
    /// Returns pairs of (sheet row number, filled model). Nothing is awaited before the final line,
    /// so rows are produced synchronously as the caller pulls them, and the workbook is disposed
    /// when enumeration ends.
    /// </summary>
    public async IAsyncEnumerable<(int, TModel)> Get()
    {
        using var workbook = new XLWorkbook(_xlsStream);

        var worksheet = workbook.Worksheets.FirstOrDefault(e => e.Name == _sheetName);
        if (worksheet is null)
        {
            yield break;
        }

        // Positions count used rows inside the used range, not sheet row numbers, so blank rows
        // shift them. Example: start 2, end 5 skips 1 row and takes 4. With the default end, start
        // 2 takes int.MaxValue − 1, which means all remaining rows.
        var rows = (worksheet.RangeUsed()?.RowsUsed() ?? Enumerable.Empty<IXLRangeRow>())
            .Skip(Math.Max(0, _startRow - 1))
            .Take(_endRow - _startRow + 1);

        foreach (var row in rows)
        {
            // `TModel` needs a public parameterless constructor. Each row gets a fresh instance.
            var model = Activator.CreateInstance<TModel>();
            try
            {
                // Only used cells are visited, so a mapped property whose cell is absent from this
                // row is left at the model's default and its fallback is not applied.
                var cells = row.CellsUsed();

                foreach (var cell in cells)
                {
                    _mappedFields.TryGetValue(cell.Address.ColumnNumber, out var map);
                    if (map is not null)
                    {
                        SetPropertyValue(model, map, cell);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Log();
                throw;
            }

            // The row number reported is the real sheet row, which can differ from the window
            // position when blank rows exist.
            yield return (row.RowNumber(), model);
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Pairs each used row's ordinal label, from Humanizer's `Ordinalize` (e.g. 3 becomes "3rd" in
    /// English), with its sheet row number, for choosing start and end rows. It yields nothing when
    /// the sheet name is not found.
    /// </summary>
    public IEnumerable<KeyValuePair<string, int>> GetAllRows()
    {
        using (var workbook = new XLWorkbook(_xlsStream))
        {
            var worksheet = workbook.Worksheets.FirstOrDefault(e => e.Name == _sheetName);
            if (worksheet is null)
            {
                yield break;
            }

            var rows = worksheet.RangeUsed()?.RowsUsed() ?? Enumerable.Empty<IXLRangeRow>();

            foreach (var row in rows)
            {
                var rowNumber = row.RowNumber();
                var value = rowNumber.Ordinalize();
                yield return new KeyValuePair<string, int>(value, row.RowNumber());
            }
        }
    }

    /// <summary>
    /// Lists header cells as (label, column number) pairs for building column maps.
    /// </summary>
    public IEnumerable<KeyValuePair<string, int>> GetColumns()
    {
        using (var workbook = new XLWorkbook(_xlsStream))
        {
            // Unlike the other readers, this one falls back to the first sheet when the configured
            // name is missing.
            var worksheet = workbook.Worksheets.FirstOrDefault(e => e.Name == _sheetName) ??
                            workbook.Worksheets.FirstOrDefault();
            if (worksheet is null)
            {
                yield break;
            }

            // Skipping rows whose sheet number is below `_headerRow` only shortens the scan. The number check below
            // still selects exactly the row whose sheet number equals `_headerRow`.
            var rows = (worksheet.RangeUsed()?.RowsUsed() ?? Enumerable.Empty<IXLRangeRow>())
                .SkipWhile(e => e.RowNumber() < _headerRow);

            foreach (var row in rows)
            {
                if (row.RowNumber() != _headerRow)
                {
                    continue;
                }

                var cells = row.CellsUsed();

                foreach (var cell in cells)
                {
                    var value = cell.Value.ToString();

                    var columnNumber = cell.Address.ColumnNumber;
                    // When the cell text is empty by `IsEmpty`, the cell is labelled with
                    // `Lang.Column_` followed by the number, e.g. column 4 gets that prefix plus
                    // "4".
                    if (value.IsEmpty())
                    {
                        yield return new KeyValuePair<string, int>($"{Lang.Column_}{columnNumber}", columnNumber);
                        continue;
                    }

                    yield return new KeyValuePair<string, int>(value, columnNumber);
                }
            }
        }
    }

    /// <summary>
    /// Yields sheet names in workbook order. The workbook is opened only once enumeration starts.
    /// </summary>
    public IEnumerable<string> GetSheets()
    {
        using (var workbook = new XLWorkbook(_xlsStream))
        {
            foreach (var worksheet in workbook.Worksheets)
            {
                yield return worksheet.Name;
            }
        }
    }
}
