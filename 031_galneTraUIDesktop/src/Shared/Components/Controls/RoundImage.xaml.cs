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
        }

        public ImageSource? Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set
            {
                SetValue(SourceProperty, value);
                // The radius is half of ActualWidth at the moment of setting, which is 0 before
                // the first layout. A binding or SetValue call bypasses this setter, so the radius
                // is not updated then.
                _mask_border.CornerRadius = new CornerRadius(ActualWidth / 2);
            }
        }
    }
}
