using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

using ClosedXML.Excel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Async;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;

using global::Humanizer;

namespace galneTra.Academics.WPF.Import;

/// <summary>
///   A fluent XLS importer that maps spreadsheet columns to POCO properties, built on ClosedXML.
/// </summary>
public class XlsImporter<TModel>
    : IDisposable
{
    public record ExcelPropertyMapOptions
    {
        internal Type? PropertyType { get; set; }

        internal Action<TModel, object?>? Setter {get; set;}

        internal int? ColumnNumberValue { get; set; }

        internal object? FallbackValue { get; set; }

        internal Func<IXLCell, object?>? ValueConverterValue { get; set; }

        /// <summary>
        /// Sets the spreadsheet column this property reads from, matched against the cell's column
        /// number.
        /// </summary>
        public ExcelPropertyMapOptions ColumnNumber(int? columnNumber)
        {
            ColumnNumberValue = columnNumber;
            return this;
        }

        /// <summary>
        /// Clears the column so the property has no source column in the sheet.
        /// </summary>
        public ExcelPropertyMapOptions Ignore()
        {
            ColumnNumberValue = null;
            return this;
        }

        /// <summary>
        /// Used whenever the cell is empty; the value still goes through type conversion before
        /// being set.
        /// </summary>
        public ExcelPropertyMapOptions WithFallbackValue(object? fallbackValue)
        {
            FallbackValue = fallbackValue;
            return this;
        }

        /// <summary>
        /// Replaces the built-in type switch for non-empty cells; empty cells still take the
        /// fallback.
        /// </summary>
        public ExcelPropertyMapOptions ValueConverter(Func<IXLCell, object?>? valueConverter)
        {
            ValueConverterValue = valueConverter;
            return this;
        }
    }

    private readonly Action<(Error error, int? rowNumber, int? columnNumber)>? _onError;
    private readonly AsyncLock _asyncLock = new AsyncLock();
    private readonly Dictionary<int, ExcelPropertyMapOptions> _mappedFields = [];
    private readonly Stream _xlsStream;
    /// <summary>
    /// With the default end of int.MaxValue, Build reads up to the sheet's last used row unless
    /// WithEndRow, GetAllRows or GetRowsRange narrows it first.
    /// </summary>
    private int _endRow = int.MaxValue;
    private int _headerRowIndex = 1;
    private string _sheetName = "Sheet1";
    /// <summary>
    /// Row 2 by default, on the assumption that row 1 holds the headers.
    /// </summary>
    private int _startRow = 2;
    public XlsImporter(string xlsFilePath, Action<(Error error, int? rowNumber, int? columnNumber)>? onError)
    {
        _onError = onError;

        // Snapshot the XLS into memory before returning so the caller may subsequently delete the source
        // file (e.g. a top-level `using` that disposes a downloaded temp file in a "last-word" cleanup
        // hook before the async consumer has finished reading rows).
        using FileStream fileStream =
            File.Open(xlsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete);

        // The snapshot is owned by this importer and released in Dispose; the file handle itself
        // is closed as soon as the constructor returns.
        MemoryStream snapshot = new MemoryStream();
        fileStream.CopyTo(snapshot);
        snapshot.Position = 0;

        _xlsStream = snapshot;
    }

    public async IAsyncEnumerable<(int rowNumber, TModel model)> Build(Func<TModel>? modelFactory = null)
    {
        // Every public reader holds this lock because they all rewind and read the one shared
        // snapshot stream; a second reader moving Position mid-load would corrupt the workbook
        // read. For Build the lock is held until enumeration finishes or is disposed.
        await using var asyncLock = await _asyncLock.LockAsync(CancellationToken.None);

        // Open the workbook from our snapshot. The workbook must outlive the iteration because rows
        // are yielded lazily below.
        var (importInputWorkbook, worksheet) = GetSheet();

        // The workbook is disposed only after the last row is yielded or the enumerator is
        // disposed, since rows are read from it lazily.
        using (importInputWorkbook)
        {
            // bail early if the worksheet was never found
            if (worksheet == null)
            {
                yield break;
            }

            // iterate over all rows in the worksheet
            int endRow = Math.Min(_endRow, worksheet.LastRowUsed()?.RowNumber() ?? 0);
            for (int rowNumber = _startRow; rowNumber <= endRow; rowNumber++)
            {
                IXLRow currentRow = worksheet.Row(rowNumber);

                // Empty rows inside the range are skipped without producing a model, so yielded
                // row numbers can have gaps.
                if (currentRow.IsEmpty())
                {
                    continue;
                }

                // create a new instance of the target type to populate with data
                TModel model = modelFactory != null
                    ? modelFactory()
                    : Activator.CreateInstance<TModel>();

                // A factory returning null stops the whole enumeration with an exception rather
                // than being reported per cell.
                ArgumentNullException.ThrowIfNull(model, nameof(model));

                // iterate over each populated cell in the model
                for (int columnNumber = 0; columnNumber < currentRow.CellCount(); columnNumber++)
                {
                    // read the value of the current cell in the worksheet
                    IXLCell rowCell = currentRow.Cell(columnNumber + 1);

                    // identify the fields/properties to populate in the model
                    _mappedFields.TryGetValue(rowCell.Address.ColumnNumber, out ExcelPropertyMapOptions? propertyMap);

                    // skip if the field is not found in the mapping, it's optional for users
                    if (propertyMap == null) continue;

                    SetPropertyValue(model, propertyMap, rowCell);
                }

                // yield the populated model
                yield return (currentRow.RowNumber(), model);
            }
        }

        // in case the importer somewhat stepped into await
        await Task.CompletedTask;
    }

    void SetPropertyValue(
        TModel model,
        ExcelPropertyMapOptions propertyMap,
        IXLCell? xlCell)
    {
        try
        {
            // An empty or absent cell takes the fallback; otherwise a custom converter wins over
            // the built-in type switch, and unknown data types fall back to the cell's string
            // form.
            object? cellValue = (xlCell?.IsEmpty() ?? true)
                ? propertyMap.FallbackValue
                : propertyMap.ValueConverterValue != null
                    ? propertyMap.ValueConverterValue(xlCell)
                    : xlCell.DataType switch
                    {
                        XLDataType.Text => xlCell.GetString(),
                        XLDataType.Number => xlCell.GetDouble(),
                        XLDataType.DateTime => xlCell.GetDateTime(),
                        XLDataType.Boolean => xlCell.GetBoolean(),
                        XLDataType.TimeSpan => xlCell.GetTimeSpan(),
                        _ => xlCell.GetString()
                    };

            // ParsePrimitive converts the raw cell value to the mapped property type using the UI
            // culture; conversion problems come back through the callback and are logged and
            // reported with the cell address rather than thrown.
            var valueToSet = propertyMap.PropertyType!.ParsePrimitive(cellValue, Lang.Culture!, e =>
            {
                WpfLogger.Log(e);

                _onError?.Invoke((new Error(e), xlCell?.Address?.RowNumber, xlCell?.Address?.ColumnNumber));
            });

            // A null result leaves the property at whatever the factory or constructor set, so an
            // empty cell with no fallback keeps the model's default.
            if (valueToSet != null)
                propertyMap.Setter!(model, valueToSet);
        }
        catch (Exception e)
        {
            // Any failure for one cell, including a throwing converter or setter, is logged and
            // reported with its row and column, and the import moves on to the next cell.
            WpfLogger.Log(e);

            _onError?.Invoke((new Error(e), xlCell?.Address?.RowNumber, xlCell?.Address?.ColumnNumber));
        }
    }

    (IXLWorkbook workbook, IXLWorksheet? sheet) GetSheet()
    {
        // Rewinding is required because each call builds a fresh workbook from the same stream,
        // and the previous load left Position at the end.
        _xlsStream.Position = 0;
        XLWorkbook importInputWorkbook = new XLWorkbook(_xlsStream);

        // When no sheet matches the configured name the first sheet is used, so a missing name is
        // only null when the workbook has no sheets at all.
        IXLWorksheet? worksheet = importInputWorkbook.Worksheets.FirstOrDefault(e => e.Name == _sheetName)
                                  ?? importInputWorkbook.Worksheets.FirstOrDefault();

        return (importInputWorkbook, worksheet);
    }

    public void Dispose()
    {
        // Releases the in-memory snapshot; no further reads are possible afterwards.
        _xlsStream?.Dispose();
    }

    /// <summary>
    ///   Maps a spreadsheet column to a POCO property. If the xls input file is <b>MISSING</b> the column
    ///   responsible for populating this property, then annotate the mapping with <c>options: x => x.Ignore()</c>.
    /// </summary>
    public XlsImporter<TModel> Map<TProp>(
        Expression<Func<TModel, TProp>> propertyLambda,
        Action<ExcelPropertyMapOptions>? options = null)
    {
        // get target property info
        PropertyInfo? propertyInfo = ((MemberExpression)propertyLambda.Body).Member as PropertyInfo;

        if (propertyInfo == null)
        {
            return this;
        }

        ExcelPropertyMapOptions propertyMapOptions = new ExcelPropertyMapOptions();

        // run caller options
        options?.Invoke(propertyMapOptions);

        // ignore
        if (propertyMapOptions.ColumnNumberValue == null
            && propertyMapOptions.ColumnNumberValue == 0)
        {
            return this;
        }

        // set fields
        propertyMapOptions.ColumnNumberValue = propertyMapOptions.ColumnNumberValue;

        propertyMapOptions.PropertyType = propertyInfo.PropertyType;
        propertyMapOptions.Setter = CreateSetter<TProp, TProp>(propertyLambda);

        // A later mapping to the same column replaces the earlier one, so only the last property
        // mapped to a column is filled.
        if (_mappedFields.ContainsKey(propertyMapOptions.ColumnNumberValue.GetValueOrDefault()))
            _mappedFields[propertyMapOptions.ColumnNumberValue.GetValueOrDefault()] = propertyMapOptions;
        else
            _mappedFields.Add(propertyMapOptions.ColumnNumberValue.GetValueOrDefault(), propertyMapOptions);

        return this;
    }

    public XlsImporter<TModel> WithHeaderRow(int headerRow)
    {
        _headerRowIndex = headerRow;
        return this;
    }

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

    public async Task<List<string>> GetSheets()
    {
        await using var asyncLock = await _asyncLock.LockAsync(CancellationToken.None);

        using IXLWorkbook importInputWorkbook = GetSheet().workbook;

        return importInputWorkbook.Worksheets.Select(e => e.Name).ToList();
    }

    public async Task<List<KeyValuePair<string, int>>> GetHeaders(int headerRowIndex)
    {
        await using var asyncLock = await _asyncLock.LockAsync(CancellationToken.None);

        var (importInputWorkbook, worksheet) = GetSheet();

        using (importInputWorkbook)
        {
            // bail early if the worksheet was never found
            if (worksheet == null)
            {
                return [];
            }

            // Stores the clamped header row on the importer as a side effect, so a value below 1,
            // such as 0, becomes row 1.
            _headerRowIndex = Math.Max(1, headerRowIndex);

            IXLRow headerRow = worksheet.Row(_headerRowIndex);

            // bail early if the required header row is empty for some reason
            if (headerRow.IsEmpty())
            {
                return [];
            }

            // create the set of the header row and cell numbers
            List<KeyValuePair<string, int>> headers = new List<KeyValuePair<string, int>>();

            // iterate over all cells
            foreach (IXLCell cell in headerRow.Cells())
            {
                string header = cell.Value.ToString();

                int headerNumber = cell.Address.ColumnNumber;

                if (header.IsEmpty())
                {
                    // Blank header cells get a generated label from the column number, e.g. column
                    // 3 becomes the Column_ resource text followed by 3, so every listed column
                    // stays selectable.
                    headers.Add(new KeyValuePair<string, int>($"{R.Column_}{headerNumber}", headerNumber));
                }
                else
                {
                    headers.Add(new KeyValuePair<string, int>(header, headerNumber));
                }
            }

            return headers;
        }
    }

    public async Task<List<KeyValuePair<string, int>>> GetAllRows()
    {
        await using var asyncLock = await _asyncLock.LockAsync(CancellationToken.None);

        var (importInputWorkbook, worksheet) = GetSheet();

        using (importInputWorkbook)
        {
            // bail early if the worksheet was never found
            IXLRow? firstRow = worksheet?.FirstRowUsed();

            if (firstRow == null)
            {
                return [];
            }

            IXLRow? lastRow = worksheet?.LastRowUsed();

            if (lastRow == null)
            {
                return [];
            }

            // This call also resets the importer's start and end rows to the used range, changing
            // what a later Build reads.
            _startRow = Math.Max(1, firstRow.RowNumber());
            _endRow = Math.Max(_startRow, lastRow.RowNumber());

            // create the set of the row labels and row numbers
            List<KeyValuePair<string, int>> headers = new List<KeyValuePair<string, int>>();

            for (int headerRowIndex = _startRow; headerRowIndex <= _endRow; headerRowIndex++)
            {
                // Each entry pairs an ordinal label with the row number, e.g. row 3 gives "3rd"
                // and 3.
                headers.Add(
                    new KeyValuePair<string, int>(
                        headerRowIndex.Ordinalize(), headerRowIndex));
            }

            return headers;
        }
    }

    public async Task<(int startRow, int endRow)> GetRowsRange()
    {
        await using var asyncLock = await _asyncLock.LockAsync(CancellationToken.None);

        var (importInputWorkbook, worksheet) = GetSheet();

        using (importInputWorkbook)
        {
            // bail early if the worksheet was never found
            IXLRow? firstRow = worksheet?.FirstRowUsed();
            IXLRow? lastRow = worksheet?.LastRowUsed();

            // With no used rows the range collapses to (1, 1), and the end is never below the
            // start.
            _startRow = Math.Max(1, firstRow?.RowNumber() ?? 1);
            _endRow = Math.Max(_startRow, lastRow?.RowNumber() ?? 1);

            return (_startRow, _endRow);
        }
    }

    /// <summary>
    ///     Lambda setter
    /// </summary>
    /// <remarks>
    ///     Credit:
    ///     <a href="https://stackoverflow.com/a/42757288">Assigning to a property using a lambda expression?</a>
    /// </remarks>
    /// <typeparam name="TProperty">The <c>TProp</c> equivalent to map in the Excel.</typeparam>
    /// <param name="selector">Accessor to the target property</param>
    /// <returns>A delegate that sets the target property</returns>
    internal static Action<TModel, object?> CreateSetter<TProp, TProperty>(
        Expression<Func<TModel, TProperty>> selector)
    {
        // The setter takes the value as object so every mapping can be stored under one delegate
        // type in the column dictionary.
        ParameterExpression argument = Expression.Parameter(typeof(object), "x");

        // Sets the property with the specified argument

        // Casting required so the final expression is the assignment, rather than the
        // original type
        BinaryExpression expression = Expression.Assign(selector.Body, Expression.Convert(argument, typeof(TProperty)));

        // The compiled lambda reuses the selector's own model parameter, so the assignment body
        // and the delegate's first argument are the same expression node.
        return Expression.Lambda<Action<TModel, object?>>(expression, selector.Parameters.Single(), argument)
            .Compile();
    }
}
