/*
 * Gathers the outcome of an import row by row into two observable lists, failed entries and
 * imported entries. Each entry is an ImportLine, an immutable value holding an optional row
 * number, cell number, item and error. The Add methods return the same result so calls can be
 * chained. HasError turns true once any failure has been recorded.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.Collections.ObjectModel;
using System.Linq;

namespace galneTra.Academics.WPF.Import;

public class ImportResult
{
    /// <summary>
    /// Recomputed on every read from the current Failed list.
    /// </summary>
    public bool HasError => Failed.Any();

    public ObservableCollection<ImportLine> Failed { get; } = new();

    public ObservableCollection<ImportLine> Imported { get; } = new();

    public ImportResult AddError(int? rowNumber, int? cellNumber, IHaveName item, Error error)
    {
        Failed.Add(new ImportLine(rowNumber, cellNumber, item, error));

        return this;
    }

    public ImportResult AddError(int? rowNumber, int? cellNumber, Error error)
    {
        Failed.Add(new ImportLine(rowNumber, cellNumber, error));

        return this;
    }

    public ImportResult AddImported(int? rowNumber, IHaveName item)
    {
        Imported.Add(new ImportLine(rowNumber, item));
        return this;
    }

    public ImportResult AddError(int? rowNumber, int? cellNumber, IHaveName item, string error)
    {
        // The text is wrapped in a new Error so both string and Error failures land in the same
        // list.
        Failed.Add(new ImportLine(rowNumber, cellNumber, item, new Error(error)));

        return this;
    }
}

public readonly struct ImportLine
{
    private readonly int? _rowNumber;
    private readonly int? _cellNumber;
    private readonly IHaveName? _item;
    private readonly Error? _error;

    public int? RowNumber => _rowNumber;

    public int? CellNumber => _cellNumber;

    public IHaveName? Item => _item;

    public Error? Error => _error;

    public ImportLine(int? rowNumber, int? cellNumber, IHaveName item, Error error)
    {
        _rowNumber = rowNumber;
        _cellNumber = cellNumber;
        _item = item;
        _error = error;
    }

    /// <summary>
    /// Fields not set here stay null: an imported line has no cell number and no error.
    /// </summary>
    public ImportLine(int? rowNumber, IHaveName item)
    {
        _rowNumber = rowNumber;
        _item = item;
    }

    /// <summary>
    /// An error-only line has no item, so its ToString gives an empty string.
    /// </summary>
    public ImportLine(int? rowNumber, int? cellNumber, Error error)
    {
        _rowNumber = rowNumber;
        _cellNumber = cellNumber;
        _error = error;
    }

    public override string? ToString()
    {
        // Falls back to an empty string when there is no item or the item's Name is null.
        return Item?.Name ?? "";
    }
}
