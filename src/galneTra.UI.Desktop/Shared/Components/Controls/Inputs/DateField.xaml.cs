/*
 * A date input control that exposes a hint and a selected date as bindable properties and
 * re-raises date-picker validation errors to outside subscribers through OnValidationError.
 */
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Components.Controls.Inputs;

public partial class DateField
{
    public static readonly DependencyProperty HintProperty = DependencyProperty
        .Register(
            nameof(Hint),
            typeof(string),
            typeof(DateField));

    /// <summary>
    /// The default is DateTime.Today read once, when the type's static fields are initialized, so
    /// every later instance defaults to that same day even after midnight has passed.
    /// </summary>
    public static readonly DependencyProperty SelectedDateProperty = DependencyProperty
        .Register(
            nameof(SelectedDate),
            typeof(DateTime),
            typeof(DateField),
            new PropertyMetadata(DateTime.Today));

    public DateField()
    {
        InitializeComponent();
        // The DataContext is set on the inner root rather than on the control itself, so internal
        // bindings see Hint and SelectedDate while bindings a consumer places on this control keep
        // the inherited context.
        _layout_root.DataContext = this;
    }

    public string? Hint
    {
        get => (string?)GetValue(HintProperty);
        set => SetValue(HintProperty, value);
    }

    public DateTime SelectedDate
    {
        get => (DateTime)GetValue(SelectedDateProperty);
        set => SetValue(SelectedDateProperty, value);
    }

    public event EventHandler<DatePickerDateValidationErrorEventArgs>? OnValidationError;

    private void Validation_Error(object sender, DatePickerDateValidationErrorEventArgs e)
    {
        OnValidationError?.Invoke(sender, e);
    }
}
