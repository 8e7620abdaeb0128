/*
 * Wraps a combo input with a hint, an items source, a binding path and nullable, minimum and
 * maximum settings, all dependency properties that the XAML reads through the layout root's data
 * context. Validation errors reported to Validation_Error are passed on to OnValidationError
 * subscribers unchanged.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Models.Shared;

namespace galneTra.UI.Desktop.Components.Inputs
{
    public partial class ComboField
    {
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register(
            nameof(Hint),
            typeof(string),
            typeof(ComboField),
            new PropertyMetadata((object)null));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource),
            typeof(IEnumerable),
            typeof(ComboField),
            new PropertyMetadata((object)null));

        public static readonly DependencyProperty PathProperty = DependencyProperty.Register(
            nameof(Path),
            typeof(string),
            typeof(ComboField),
            new PropertyMetadata((object)null));

        public static readonly DependencyProperty IsNullableProperty = DependencyProperty.Register(
            nameof(IsNullable),
            typeof(bool),
            typeof(TextField),
            new PropertyMetadata(false));

        /// <summary>
        /// Min starts at 2 and Max at 0 unless a caller sets them.
        /// </summary>
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register(
            nameof(Min),
            typeof(int),
            typeof(TextField),
            new PropertyMetadata(2));

        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(
            nameof(Max),
            typeof(int),
            typeof(TextField),
            new PropertyMetadata(0));

        public ComboField()
        {
            InitializeComponent();
            // Binding inner elements to this control lets the XAML reach Hint, ItemsSource and the
            // other values without a view model of its own.
            _layout_root.DataContext = this;
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string Path
        {
            get => (string)GetValue(PathProperty);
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
        /// Subscribers receive the validation arguments exactly as raised, so they see both Added
        /// and Removed notifications and must tell them apart by the Action of the arguments.
        /// </summary>
        public event EventHandler<ValidationErrorEventArgs> OnValidationError;

        /// <summary>
        /// Forwards the original sender rather than this ComboField, and does nothing when no one
        /// has subscribed.
        /// </summary>
        private void Validation_Error(object sender, ValidationErrorEventArgs e) => OnValidationError?.Invoke(sender, e);
    }
}
