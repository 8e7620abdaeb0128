/*
 * Shows a badge whose SSL icon takes its foreground from BadgeColor, copied to the icon by a
 * change callback whenever a different brush is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace galneTra.UI.Desktop.Shared.Components.Controls
{
    public partial class TrustBadges : UserControl
    {
        /// <summary>
        /// The default brush is one instance shared by every TrustBadges, and the default never
        /// runs the change callback, so the icon only changes after BadgeColor is set to a
        /// different value.
        /// </summary>
        public static readonly DependencyProperty BadgeColorProperty =
            DependencyProperty.Register(nameof(BadgeColor), typeof(Brush), typeof(TrustBadges),
                new PropertyMetadata(new SolidColorBrush(Color.FromRgb(45, 90, 61)), OnBadgeColorChanged));

        public TrustBadges()
        {
            InitializeComponent();
        }

        public Brush BadgeColor
        {
            get => (Brush)GetValue(BadgeColorProperty);
            set => SetValue(BadgeColorProperty, value);
        }

        private static void OnBadgeColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null or a non-Brush value is ignored, and the icon keeps its previous brush.
            if (d is not TrustBadges badges || e.NewValue is not Brush brush) return;
            badges._ssl_icon.Foreground = brush;
        }
    }
}
