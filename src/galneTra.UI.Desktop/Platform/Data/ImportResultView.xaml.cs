/*
 * Code-behind for a view that shows an ImportResult, set as DataContext through the chainable With
 * method.
 */
using System.Windows.Controls;
using galneTra.Academics.WPF.Import;

namespace galneTra.UI.Desktop.Platform.Data;

public partial class ImportResultView
{
    public ImportResultView()
    {
        InitializeComponent();
    }

    public ImportResultView With(ImportResult importResult)
    {
        DataContext = importResult;
        return this;
    }
}
