/*
 * Shows an import outcome by making the given ImportResult the view's data context; With returns
 * the view itself, so creating and binding can be chained.
 */
using System.Windows.Controls;
using galneTra.Platform.WPF.Import;

namespace galneTra.UI.Desktop.Views.Data
{
    /// <summary>
    /// Interaction logic for ImportResultView.xaml
    /// </summary>
    public partial class ImportResultView : UserControl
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
}
