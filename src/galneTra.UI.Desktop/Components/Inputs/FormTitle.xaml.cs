/*
 * Shows a title line with a subtitle line below it, both taken from dependency properties that the
 * enclosing form can set or bind.
 */
using System.Windows;

using galneTra.Platform.Geo.Standard;

namespace galneTra.UI.Desktop.Components.Inputs
{
    public partial class FormTitle
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(FormTitle), new PropertyMetadata(default));

        public static readonly DependencyProperty SubTitleProperty =
            DependencyProperty.Register(nameof(SubTitle), typeof(string), typeof(FormTitle), new PropertyMetadata(Lang.Add));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string SubTitle
        {
            get => (string)GetValue(SubTitleProperty);
            set => SetValue(SubTitleProperty, value);
        }

        public FormTitle()
        {
            InitializeComponent();
            _layout_root.DataContext = this;
        }
    }
}
