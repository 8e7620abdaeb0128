/*
 * Draws a view header from a title, an icon, an elevation, a UxState and a menu object, all
 * dependency properties that the XAML reads through the layout root's data context. Both a left
 * double-click in OnMouseDown and the OnDoubleClick_OnClick routed handler raise the plain
 * OnDoubleClick event, which callers subscribe to from code.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using galneTra.Platform.Models.Shared.Enums;

namespace galneTra.UI.Desktop.Components
{
    public partial class ViewTitle
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title),
            typeof(string),
            typeof(ViewTitle),
            new PropertyMetadata((object)null));

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            nameof(Icon),
            typeof(PackIconKind),
            typeof(ViewTitle),
            new PropertyMetadata(PackIconKind.School));

        public static readonly DependencyProperty ElevationProperty = DependencyProperty.Register(
            nameof(Elevation),
            typeof(Elevation),
            typeof(ViewTitle),
            new PropertyMetadata(MaterialDesignThemes.Wpf.Elevation.Dp0));

        public static readonly DependencyProperty UxStateProperty = DependencyProperty.Register(
            nameof(UxState),
            typeof(UxState),
            typeof(ViewTitle),
            new PropertyMetadata(UxState.Main));

        public static readonly DependencyProperty MenuProperty = DependencyProperty.Register(
            nameof(Menu),
            typeof(object),
            typeof(ViewTitle));

        public static readonly RoutedEvent DoubleClickEvent = EventManager.RegisterRoutedEvent(
            "DoubleClick",
            RoutingStrategy.Bubble,
            typeof(Action),
            typeof(ViewTitle));

        public ViewTitle()
        {
            InitializeComponent();
            _layout_root.DataContext = this;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public PackIconKind Icon
        {
            get => (PackIconKind)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Elevation Elevation
        {
            get => (Elevation)GetValue(ElevationProperty);
            set => SetValue(ElevationProperty, value);
        }

        public UxState UxState
        {
            get => (UxState)GetValue(UxStateProperty);
            set => SetValue(UxStateProperty, value);
        }

        public object Menu
        {
            get => GetValue(MenuProperty);
            set => SetValue(MenuProperty, value);
        }

        /// <summary>
        /// Raised with no arguments, so subscribers learn neither which element was clicked nor
        /// how; with no subscribers the handlers below only mark the event handled.
        /// </summary>
        public event Action OnDoubleClick;

        protected virtual void OnDoubleClick_OnClick(object sender, RoutedEventArgs e)
        {
            // Marking the routed event handled stops it bubbling further, so enclosing elements
            // don't react to the same click as well.
            e.Handled = true;
            OnDoubleClick?.Invoke();
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount reaches 2 on the second press of a double-click; a third quick press
            // reports 3 and doesn't raise again, and right or middle double-clicks pass through
            // unhandled.
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
            {
                e.Handled = true;
                OnDoubleClick?.Invoke();
            }
        }
    }
}
