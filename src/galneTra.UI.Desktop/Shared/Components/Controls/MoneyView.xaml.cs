using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Currencies;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>
/// Interaction logic for MoneyView.xaml.
/// </summary>
public partial class MoneyView : UserControl
{
    /// <summary>
    /// <see cref="DependencyProperty"/>
    /// for
    /// <see cref="Value"/>.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(MoneyModel), typeof(MoneyView), new PropertyMetadata( null ));
    /// <summary>
    /// <see cref="DependencyProperty"/>
    /// for
    /// <see cref="Cancelled"/>.
    /// </summary>
    public static readonly DependencyProperty CancelledProperty =
        DependencyProperty.Register( nameof( Cancelled ), typeof(bool), typeof(MoneyView), new PropertyMetadata( false, static (o, args) =>
        {
            // This callback is registered only on MoneyView, so the cast cannot meet another type.
            var view = (MoneyView) o;
            // It runs only on a change, so a view that is never cancelled keeps no decoration and
            // no tooltip set here.
            if ((bool) args.NewValue)
            {
                // A cancelled amount stays visible but struck through, and its tooltip gives the
                // reason instead of the amount.
                view._text.TextDecorations = TextDecorations.Strikethrough;
                view.ToolTip = R.Operation_canceled;
            }
            else
            {
                view._text.TextDecorations = null;
                // Restores the amount as the tooltip, or null when no Value is set.
                view.ToolTip = view.Value?.FormattedValue;
            }
        } ) );
    /// <summary>
    /// Initializes the <see cref="MoneyView"/> object.
    /// <br />
    /// This constructor internally calls the component initializer <see cref="InitializeComponent"/> method.
    /// </summary>
    public MoneyView()
    {
        InitializeComponent();
        // Same arrangement as MaterialProgress: the inner bindings read this control while the
        // host's data context is left alone.
        _view.DataContext = this;
    }

    /// <summary>
    /// The money displayed value.
    /// </summary>
    public MoneyModel Value
    {
        get { return (MoneyModel) GetValue( ValueProperty ); }
        set { SetValue( ValueProperty, value ); }
    }
    /// <summary>
    /// Whether did the accepted transaction amount canceled or not.
    /// </summary>
    public bool Cancelled
    {
        get { return (bool) GetValue( CancelledProperty ); }
        set { SetValue( CancelledProperty, value ); }
    }
}
