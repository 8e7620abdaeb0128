using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.UI.Desktop.Shared.Extensions.Validators;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>
/// Interaction logic for MoneyEditor.xaml.
/// </summary>
public partial class MoneyEditor : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// <see cref="DependencyProperty"/>
    /// for
    /// <see cref="Value"/>.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(MoneyModel), typeof(MoneyEditor), new FrameworkPropertyMetadata(default, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// <see cref="DependencyProperty"/>
    /// for
    /// <see cref="Hint"/>.
    /// </summary>
    public static readonly DependencyProperty HintProperty =
        DependencyProperty.Register(nameof(Hint), typeof(string), typeof(MoneyEditor), new PropertyMetadata(R.Amount, OnHintChanged));
    /// <summary>
    /// Allowable min.
    /// </summary>
    public static readonly DependencyProperty MinProperty =
        DependencyProperty.Register(nameof(Min), typeof(decimal), typeof(MoneyEditor), new PropertyMetadata(default(decimal), OnMinMaxChanged));
    /// <summary>
    /// Allowable max.
    /// </summary>
    public static readonly DependencyProperty MaxProperty =
        DependencyProperty.Register(nameof(Max), typeof(decimal), typeof(MoneyEditor), new PropertyMetadata(decimal.MaxValue, OnMinMaxChanged));

    /// <summary>
    /// Initializes the <see cref="MoneyEditor"/> object.
    /// <br />
    /// This constructor internally calls the component initializer <see cref="InitializeComponent"/> method.
    /// </summary>
    public MoneyEditor()
    {
        // The Min and Max callbacks use _validator, which exists only after this call. Values set
        // in markup where the editor is used are applied after the constructor returns.
        InitializeComponent();
    }

    /// <summary>
    /// The money edited value.
    /// </summary>
    public MoneyModel Value
    {
        get { return (MoneyModel) GetValue( ValueProperty ); }
        // Binds two way by default, so edits reach the bound source without Mode=TwoWay.
        set { SetValue( ValueProperty, value ); }
    }

    /// <summary>
    /// Editor hint description
    /// </summary>
    public string Hint
    {
        get { return (string) GetValue( HintProperty ); }
        set { SetValue( HintProperty, value ); }
    }

    /// <summary>
    /// Allowable min amount.
    /// </summary>
    public decimal Min
    {
        get { return (decimal) GetValue( MinProperty ); }
        set { SetValue( MinProperty, value ); }
    }

    /// <summary>
    /// Allowable max amount.
    /// </summary>
    public decimal Max
    {
        get { return (decimal) GetValue( MaxProperty ); }
        set { SetValue( MaxProperty, value ); }
    }

    /// <summary>
    /// Gets the <see cref="Hint"/> concatenated with currency symbol field.
    /// </summary>
    public string HintWithCurrency
    {
        // Uses the workspace culture when one is set, otherwise the current culture. Hint "Amount"
        // with symbol "$" gives "Amount ($)". A null or empty Hint gives an empty string with no
        // symbol.
        get { return string.IsNullOrEmpty( Hint ) ? string.Empty : $"{Hint} ({(App.Settings.Workspace.Culture?.Culture() ?? CultureInfo.CurrentCulture).NumberFormat.CurrencySymbol})"; }
    }

    /// <summary>
    /// HintWithCurrency is a plain property, so its bindings only refresh when this raises
    /// PropertyChanged for it.
    /// </summary>
    private static void OnHintChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        if (d is MoneyEditor editor)
            editor.OnPropertyChanged( nameof( HintWithCurrency ) );
    }

    /// <summary>
    /// WPF runs this only when a value actually changes, not for the registered defaults of 0 and
    /// decimal.MaxValue. Until Min or Max is set, _validator keeps its own starting limits.
    /// </summary>
    private static void OnMinMaxChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        if (d is MoneyEditor editor)
        {
            // Min and Max share this callback, so the changed property decides which limit of the
            // validator to update.
            if (e.Property == MinProperty)
                editor._validator.Min = (decimal) e.NewValue;
            else if (e.Property == MaxProperty)
                editor._validator.Max = (decimal) e.NewValue;
        }
    }

    #region INotifyPropertyChanged

    /// <summary>
    /// Occurs when the property has been changed.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="propertyName">The name of the property changed.</param>
    protected virtual void OnPropertyChanged( [CallerMemberName] string? propertyName = null )
        => PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );

    #endregion // INotifyPropertyChanged
}
