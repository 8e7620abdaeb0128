/*
 * Wraps a Material Design text box whose hint and text are bound to this control's own properties.
 * The text writes back on every keystroke, and binding validation errors are raised again as
 * OnValidationError so that a hosting form can count them.
 */
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Components.Inputs;

public partial class TextField
{
    public event EventHandler<ValidationErrorEventArgs>? OnValidationError;

    public static readonly DependencyProperty HintProperty =
        DependencyProperty.Register(nameof(Hint), typeof(string), typeof(TextField), new PropertyMetadata());

    public static readonly DependencyProperty TextContentProperty =
        DependencyProperty.Register(nameof(TextContent), typeof(string), typeof(TextField), new PropertyMetadata());

    public static readonly DependencyProperty IsNullableProperty =
        DependencyProperty.Register(nameof(IsNullable), typeof(bool), typeof(TextField), new PropertyMetadata(false));

    public static readonly DependencyProperty MinProperty =
        DependencyProperty.Register(nameof(Min), typeof(int), typeof(TextField), new PropertyMetadata(2));

    public static readonly DependencyProperty MaxProperty =
        DependencyProperty.Register(nameof(Max), typeof(int), typeof(TextField), new PropertyMetadata(default));

    public string Hint
    {
        get => (string)GetValue(HintProperty);
        set => SetValue(HintProperty, value);
    }

    public string TextContent
    {
        get => (string)GetValue(TextContentProperty);
        set => SetValue(TextContentProperty, value);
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

    public TextField()
    {
        InitializeComponent();
        // Only the inner text box gets this data context, so the control's own DataContext stays
        // free for outer bindings, such as TextContent bound to an entity field.
        _layout_root.DataContext = this;
    }

    /// <summary>
    /// Validation.Error fires only because the binding sets NotifyOnValidationError. Each failure
    /// raises it with Added and each recovery with Removed.
    /// </summary>
    private void Validation_Error(object sender, ValidationErrorEventArgs e) => OnValidationError?.Invoke(sender, e);
}
