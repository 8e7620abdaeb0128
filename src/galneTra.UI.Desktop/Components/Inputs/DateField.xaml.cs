/*
 * Wraps a date input with a hint and a SelectedDate dependency property read through the layout
 * root's data context, and forwards date validation errors to OnValidationError subscribers with
 * the original sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Components.Inputs
{
    public partial class DateField
    {
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register(
            nameof(Hint),
            typeof(string),
            typeof(DateField),
            new PropertyMetadata((object)null));

        /// <summary>
        /// The default DateTime.Today is read once when the property is registered, so new fields
        /// show the date the class was first used, not the current day; being non-nullable,
        /// SelectedDate can't hold an empty date.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register(
            nameof(SelectedDate),
            typeof(DateTime),
            typeof(DateField),
            new PropertyMetadata(DateTime.Today));

        public DateField()
        {
            InitializeComponent();
            _layout_root.DataContext = this;
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public DateTime SelectedDate
        {
            get => (DateTime)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public event EventHandler<DatePickerDateValidationErrorEventArgs> OnValidationError;

        private void Validation_Error(object sender, DatePickerDateValidationErrorEventArgs e) => OnValidationError?.Invoke(sender, e);
    }
}
