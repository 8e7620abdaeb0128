/*
 * Wraps a Material Design time picker whose hint and selected time are bound two-way to this
 * control's properties.
 */
using System.Windows;

namespace galneTra.UI.Desktop.Components.Inputs
{
    public partial class TimeField
    {
        public static readonly DependencyProperty HintProperty =
            DependencyProperty.Register(nameof(Hint), typeof(string), typeof(TimeField), new PropertyMetadata(default));

        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register(nameof(Time), typeof(DateTime?), typeof(TimeField), new PropertyMetadata(DateTime.Today));

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public DateTime? Time
        {
            get => (DateTime?)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        public TimeField()
        {
            InitializeComponent();
            _layout_root.DataContext = this;
        }
    }
}
