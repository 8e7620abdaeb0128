/*
 * Code-behind for the student workspace page, which loads its XAML content and records a
 * StudentSpace page view when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Logging;

namespace galneTra.UI.Desktop.Workspaces.Student;

/// <summary>
/// Interaction logic for StudentSpace.xaml
/// </summary>
public partial class StudentSpace : Page
{
    #region Constructors

    public StudentSpace()
    {
        InitializeComponent();
        this.TrackPageView<StudentSpace>();
    }

    #endregion Constructors
}
