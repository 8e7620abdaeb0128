using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace galneTra.UI.Desktop.Shared.Components.Controls
{
    /// <summary>
    /// Interaction logic for RoundImage.xaml
    /// </summary>
    public partial class RoundImage : UserControl
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(ImageSource), typeof(RoundImage), null!);

        public RoundImage()
        {
            InitializeComponent();

            _layout_root.DataContext = this;
            SizeChanged += (_, _) => _mask_border.CornerRadius = new CornerRadius(ActualWidth / 2);
        }

        public ImageSource? Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set
            {
                SetValue(SourceProperty, value);
                // The radius is half of ActualWidth, set again whenever the size changes, so a
                // binding that bypasses this setter still gets a round mask after layout.
                _mask_border.CornerRadius = new CornerRadius(ActualWidth / 2);
            }
        }
    }
}
