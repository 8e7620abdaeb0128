/*
 * Code-behind for a combo box input control that exposes its settings as dependency properties and
 * surfaces binding validation errors. The constructor points the layout root's DataContext at the
 * control itself, so the XAML bindings read Hint, ItemsSource, Path and the other properties
 * straight from it. Each CLR property only wraps GetValue and SetValue. Validation errors raised
 * inside the control are passed on to outside code through the OnValidationError event.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components.Controls.Inputs;

public partial class ComboField
{
    /// <summary>
    /// Hint, ItemsSource and Path are registered without metadata, so they default to null and have
    /// no change callback.
    /// </summary>
    public static readonly DependencyProperty HintProperty = DependencyProperty
        .Register(
            nameof(Hint),
            typeof(string),
            typeof(ComboField));

    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty
        .Register(
            nameof(ItemsSource),
            typeof(IEnumerable),
            typeof(ComboField));

    public static readonly DependencyProperty PathProperty = DependencyProperty
        .Register(
            nameof(Path),
            typeof(string),
            typeof(ComboField));

    /// <summary>
    /// IsNullable, Min and Max are registered with ComboField as the owner type.
    /// </summary>
    public static readonly DependencyProperty IsNullableProperty = DependencyProperty
        .Register(
            nameof(IsNullable),
            typeof(bool),
            typeof(ComboField),
            new PropertyMetadata(false));

    /// <summary>
    /// Min defaults to 2 and Max to 0.
    /// </summary>
    public static readonly DependencyProperty MinProperty = DependencyProperty
        .Register(
            nameof(Min),
            typeof(int),
            typeof(ComboField),
            new PropertyMetadata(2));

    /// <summary>
    /// No coercion or change callback is registered for Min or Max, so any value set is stored as
    /// given.
    /// </summary>
    public static readonly DependencyProperty MaxProperty = DependencyProperty
        .Register(
            nameof(Max),
            typeof(int),
            typeof(ComboField),
            new PropertyMetadata(0));

    public ComboField()
    {
        // This must run before the next line, because InitializeComponent creates and assigns the
        // named _layout_root element.
        InitializeComponent();
        // Bindings in the ComboBox resolve against this control's properties rather than the
        // inherited DataContext.
        _layout_root.DataContext = this;
    }

    public string? Hint
    {
        get => (string?)GetValue(HintProperty);
        set => SetValue(HintProperty, value);
    }

    public IEnumerable? ItemsSource
    {
        get => (IEnumerable?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public string? Path
    {
        get => (string?)GetValue(PathProperty);
        set => SetValue(PathProperty, value);
    }

    public bool IsNullable
    {
        get => (bool)GetValue(IsNullableProperty);
        set => SetValue(IsNullableProperty, value);
    }

    public int Min
    {
        get => (int)GetValue(MinProperty);
        set => SetValue(MinProperty, value);
    }

    public int Max
    {
        get => (int)GetValue(MaxProperty);
        set => SetValue(MaxProperty, value);
    }

    /// <summary>
    /// The handler receives the sender and arguments of the validation error unchanged.
    /// </summary>
    public event EventHandler<ValidationErrorEventArgs>? OnValidationError;

    /// <summary>
    /// Forwards errors from the ComboBox's Validation.Error, which is raised only for bindings with
    /// NotifyOnValidationError set.
    /// </summary>
    private void Validation_Error(object sender, ValidationErrorEventArgs e)
    {
        // The null-conditional call does nothing when no handler is subscribed.
        OnValidationError?.Invoke(sender, e);
    }
}
