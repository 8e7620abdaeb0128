using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using galneTra.Academics.ViewModels.Resources;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>
/// Interaction logic for MaterialProgress.xaml.
/// </summary>
public partial class MaterialProgress : UserControl
{
    /// <summary>
    /// <see cref="DependencyProperty"/>
    /// for
    /// <see cref="IsBusy"/>.
    /// </summary>
    public static readonly DependencyProperty IsBusyProperty =
        DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(MaterialProgress), new PropertyMetadata( false ));

    /// <summary>
    /// <see cref="DependencyProperty"/>
    /// for
    /// <see cref="Color"/>.
    /// </summary>
    public static readonly DependencyProperty ColorProperty =
        DependencyProperty.Register(nameof(Color), typeof(Brush), typeof(MaterialProgress), new PropertyMetadata( Brushes.White ));

    /// <summary>
    /// <see cref="DependencyProperty"/>
    /// for
    /// <see cref="LoadingText"/>.
    /// </summary>
    public static readonly DependencyProperty LoadingTextProperty =
        DependencyProperty.Register(nameof(LoadingText), typeof(string), typeof(MaterialProgress), new PropertyMetadata( R.Loading____ ));

    /// <summary>
    /// Initializes the <seealso cref="MaterialProgress"/> object.
    /// </summary>
    public MaterialProgress()
    {
        // Must run before the next line, because _layout_root is only assigned while the XAML is
        // loaded.
        InitializeComponent();
        // The data context is set on the inner root rather than on the control, so the inner
        // bindings read IsBusy, LoadingText and Color from this control. Bindings placed on the
        // control by its host still use the host's data context.
        _layout_root.DataContext = this;
    }

    /// <summary>
    /// Identifies whether the view is busy or not.
    /// </summary>
    public bool IsBusy
    {
        get { return (bool) GetValue( IsBusyProperty ); }
        set { SetValue( IsBusyProperty, value ); }
    }

    /// <summary>
    /// Promote the busy progress content.
    /// </summary>
    public string LoadingText
    {
        get { return (string) GetValue( LoadingTextProperty ); }
        set { SetValue( LoadingTextProperty, value ); }
    }

    /// <summary>
    /// Progress color to be used if it does not consumed globally.
    /// </summary>
    public Brush Color
    {
        // Defaults to white when the host does not set it.
        get { return (Brush) GetValue( ColorProperty ); }
        set { SetValue( ColorProperty, value ); }
    }
}
