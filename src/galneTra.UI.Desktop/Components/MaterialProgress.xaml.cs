/*
 * Provides a busy indicator whose busy flag, brush and loading text are dependency properties, so
 * callers can set or bind them and the control's XAML binds to them in turn. The constructor makes
 * the control itself the data context of its inner layout root, which is how those inner bindings
 * find the values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using galneTra.Platform.Geo.Standard;

namespace galneTra.UI.Desktop.Components
{
    /// <summary>
    /// Interaction logic for MaterialProgress.xaml
    /// </summary>
    public partial class MaterialProgress
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            nameof(IsBusy),
            typeof(bool),
            typeof(MaterialProgress),
            new PropertyMetadata(false));

        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            nameof(Color),
            typeof(Brush),
            typeof(MaterialProgress),
            new PropertyMetadata(Brushes.White));

        public static readonly DependencyProperty LoadingTextProperty = DependencyProperty.Register(
            nameof(LoadingText),
            typeof(string),
            typeof(MaterialProgress),
            new PropertyMetadata(Lang.Loading____));

        public MaterialProgress()
        {
            InitializeComponent();
            // Set on the inner root, not on the control, so the control keeps the data context it
            // inherits and outside bindings on IsBusy or LoadingText still resolve against the
            // parent's data.
            _layout_root.DataContext = this;
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public string LoadingText
        {
            get => (string)GetValue(LoadingTextProperty);
            set => SetValue(LoadingTextProperty, value);
        }

        public Brush Color
        {
            get => (Brush)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }
}
