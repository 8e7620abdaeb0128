/*
 * Displays one audited property as its name, current value and initial value, each value rendered
 * with a template chosen by its runtime type. Setting Item materializes the DbObjectModel and
 * copies its name, value and initial into their own dependency properties, which the XAML reads
 * through the data context set in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Security.Auditing;

namespace galneTra.UI.Desktop.Components
{
    public partial class PropertyView
    {
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register(
            nameof(PropertyName),
            typeof(string),
            typeof(PropertyView),
            new PropertyMetadata(null));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value),
            typeof(object),
            typeof(PropertyView),
            new PropertyMetadata(null));

        public static readonly DependencyProperty InitialProperty = DependencyProperty.Register(
            nameof(Initial),
            typeof(object),
            typeof(PropertyView),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CancelledProperty = DependencyProperty.Register(
            nameof(Cancelled),
            typeof(bool),
            typeof(PropertyView),
            new PropertyMetadata(false));

        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register(
            nameof(Item),
            typeof(DbObjectModel),
            typeof(PropertyView),
            new PropertyMetadata(null, (o, args) =>
            {
                var view = (PropertyView)o;
                // The three properties take what Materialize returns each time Item changes;
                // setting PropertyName, Value or Initial directly afterwards overrides them until
                // Item changes again.
                var item = ((DbObjectModel)args.NewValue).Materialize();
                view.PropertyName = item.Name;
                view.Value = item.Value;
                view.Initial = item.Initial;
            }));

        public PropertyView()
        {
            InitializeComponent();
            _view.DataContext = this;
        }

        public string PropertyName
        {
            get => (string)GetValue(PropertyNameProperty);
            set => SetValue(PropertyNameProperty, value);
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public object Initial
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
        /// Matches the boxed runtime type of Value from top to bottom, so 12.5 as a double or as a
        /// decimal both get the float template, a DateTime the date-time one, a MoneyModel the
        /// money one, and null, an int or a string fall through to the string template. Lookups
        /// read this control's own Resources, so the keys must be defined there.
        /// </summary>
        public DataTemplate ValueContentTemplate =>
            Value switch
            {
                double => (DataTemplate)Resources["_float_template"],
                decimal => (DataTemplate)Resources["_float_template"],
                System.DateTime => (DataTemplate)Resources["_date_time_template"],
                bool => (DataTemplate)Resources["_bool_template"],
                Platform.Models.Shared.MoneyModel => (DataTemplate)Resources["_money_template"],
                _ => (DataTemplate)Resources["_string_template"],
            };

        /// <summary>
        /// Uses the same type mapping for Initial, so the old and new values of a change render
        /// alike; a case added to one switch belongs in the other.
        /// </summary>
        public DataTemplate InitialContentTemplate =>
            Initial switch
            {
                double => (DataTemplate)Resources["_float_template"],
                decimal => (DataTemplate)Resources["_float_template"],
                System.DateTime => (DataTemplate)Resources["_date_time_template"],
                bool => (DataTemplate)Resources["_bool_template"],
                Platform.Models.Shared.MoneyModel => (DataTemplate)Resources["_money_template"],
                _ => (DataTemplate)Resources["_string_template"],
            };
    }
}
