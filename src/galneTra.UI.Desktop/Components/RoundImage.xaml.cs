/*
 * Shows an image inside a mask border whose corner radius is set from the control's width whenever
 * Source is assigned or the control's size changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace galneTra.UI.Desktop.Components
{
    public partial class RoundImage
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source),
            typeof(ImageSource),
            typeof(RoundImage),
            new PropertyMetadata(null));

        public RoundImage()
        {
            InitializeComponent();
            _layout_root.DataContext = this;
            SizeChanged += (sender, e) => _mask_border.CornerRadius = new CornerRadius(ActualWidth / 2);
        }

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set
            {
                SetValue(SourceProperty, value);
                // Radius is half the current ActualWidth: a width of 80 gives 40, rounding a
                // square control into a circle.
                _mask_border.CornerRadius = new CornerRadius(ActualWidth / 2);
            }
        }
    }
}
