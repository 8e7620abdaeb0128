/*
 * Shows one property of a DbObjectModel with its current and initial values, choosing a display
 * template by value type. Setting Item fills PropertyName, Value and Initial, preferring the
 * materialized form of the item and falling back to its raw fields if materializing throws. The
 * inner _view element takes this control as its data context, so the XAML binds straight to these
 * properties and to the two template properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Security.Auditing;

namespace galneTra.UI.Desktop.Shared.Components.Controls
{
    /// <summary>
    /// Interaction logic for PropertyView.xaml
    /// </summary>
    public partial class PropertyView : UserControl
    {
        public static readonly DependencyProperty PropertyNameProperty =
            DependencyProperty.Register(nameof(PropertyName), typeof(string), typeof(PropertyView), null!);

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(PropertyView), null!);

        public static readonly DependencyProperty InitialProperty =
            DependencyProperty.Register(nameof(Initial), typeof(object), typeof(PropertyView), null!);

        public static readonly DependencyProperty CancelledProperty =
            DependencyProperty.Register(nameof(Cancelled), typeof(bool), typeof(PropertyView), new PropertyMetadata(false));

        /// <summary>
        /// Only Item has a change callback; the other properties can also be set on their own.
        /// </summary>
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register(nameof(Item), typeof(DbObjectModel), typeof(PropertyView), new PropertyMetadata(null, OnItemChanged));



        public PropertyView()
        {
            InitializeComponent();

            // Setting the context on the inner element rather than on the control keeps the
            // DataContext inherited from outside available to bindings set on the PropertyView
            // itself.
            _view.DataContext = this;
        }


        public string PropertyName
        {
            get => (string)GetValue(PropertyNameProperty);
            set => SetValue(PropertyNameProperty, value);
        }

        public object? Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public object? Initial
        {
            get => GetValue(InitialProperty);
            set => SetValue(InitialProperty, value);
        }

        public bool Cancelled
        {
            get => (bool)GetValue(CancelledProperty);
            set => SetValue(CancelledProperty, value);
        }

        public DbObjectModel Item
        {
            get => (DbObjectModel)GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        /// <summary>
        /// Plain properties, not dependency properties, so the template is chosen each time they
        /// are read, from the value at that moment.
        /// </summary>
        public DataTemplate ValueContentTemplate => GetTemplateForValue(Value);
        public DataTemplate InitialContentTemplate => GetTemplateForValue(Initial);


        private DataTemplate GetTemplateForValue(object? value)
        {
            // The three floating-point types share one template and both date types another; null
            // and every other type, integers included, fall through to the string template. Keys
            // are looked up in this control's own resources.
            DataTemplate template = value switch
            {
                double => (DataTemplate)Resources["_float_template"],
                float => (DataTemplate)Resources["_float_template"],
                decimal => (DataTemplate)Resources["_float_template"],
                DateTime => (DataTemplate)Resources["_date_time_template"],
                DateTimeOffset => (DataTemplate)Resources["_date_time_template"],
                bool => (DataTemplate)Resources["_bool_template"],
                galneTra.Platform.Standard.Models.Currencies.MoneyModel => (DataTemplate)Resources["_money_template"],

                _ => (DataTemplate)Resources["_string_template"]
            };

            return template;
        }

        private static void OnItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null or non-DbObjectModel new value returns early, so the previous name and values
            // stay shown.
            if (d is not PropertyView view || e.NewValue is not DbObjectModel item) return;

            try
            {
                // Any exception from Materialize falls back to the item's own Name, Value and
                // Initial, so the row still shows something.
                var materialized = item.Materialize();
                view.PropertyName = materialized.Name;
                view.Value = materialized.Value;
                view.Initial = materialized.Initial;
            }
            catch (Exception)
            {
                view.PropertyName = item.Name;
                view.Value = item.Value;
                view.Initial = item.Initial;
            }
        }
    }
}
