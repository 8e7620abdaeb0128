/*
 * Collects the outcome of an import row by row: each success or failure becomes an ImportLine that
 * pairs the source row number with the item, and failures also carry an Error. Every Add method
 * returns the same instance, so calls can be chained. The observable collections let bound views
 * update as lines are added.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models;
using System.Collections.ObjectModel;
using System.Linq;

namespace galneTra.Platform.WPF.Import
{
    public class ImportResult
    {
        public ObservableCollection<ImportLine> Failed { get; } = new ObservableCollection<ImportLine>();

        public ObservableCollection<ImportLine> Imported { get; } = new ObservableCollection<ImportLine>();

        /// <summary>
        /// True as soon as one line has failed, even when other rows were imported.
        /// </summary>
        public bool HasError => Failed.Any();

        public ImportResult AddError(int rowNumber, IHaveName item, Error error)
        {
            Failed.Add(new ImportLine(rowNumber, item, error));
            return this;
        }

        public ImportResult AddImported(int rowNumber, IHaveName item)
        {
            Imported.Add(new ImportLine(rowNumber, item));
            return this;
        }

        /// <summary>
        /// The string and exception overloads only wrap their argument in an Error, then record it
        /// the same way as the first overload.
        /// </summary>
        public ImportResult AddError(int rowNumber, IHaveName item, string error)
        {
            Failed.Add(new ImportLine(rowNumber, item, new Error(error)));
            return this;
        }

        public ImportResult AddError(int rowNumber, IHaveName item, System.Exception error)
        {
            Failed.Add(new ImportLine(rowNumber, item, new Error(error)));
            return this;
        }

    }

    public struct ImportLine
    {
        public ImportLine(int rowNumber, IHaveName item, Error error)
        {
            RowNumber = rowNumber;
            Item = item;
            Error = error;
        }

        public ImportLine(int rowNumber, IHaveName item)
        {
            // Successful lines keep a null Error, which is what tells them apart from failed ones.
            Error = null;
            RowNumber = rowNumber;
            Item = item;
        }

        /// <summary>
        /// Row number
        /// </summary>
        public int RowNumber { get; }

        /// <summary>
        /// Each import item
        /// </summary>
        public IHaveName Item { get; }

        /// <summary>
        /// Error
        /// </summary>
        public Error Error { get; }

        /// <summary>
        /// Shows the item's name, or an empty string when the name is null.
        /// </summary>
        public override string ToString()
        {
            return Item.Name ?? "";
        }
    }
}
