/*
 * Wraps a drop-down selector with a hint, an item list, a path and display, value and selection
 * properties, all dependency properties that the XAML reads through the layout root's data
 * context. No code here ties SelectedValue and SelectedItem together or checks that either comes
 * from Items.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Models.Shared;

namespace galneTra.UI.Desktop.Components.Inputs
{
    public partial class DropField
    {
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register(
            nameof(Hint),
            typeof(string),
            typeof(DropField),
            new PropertyMetadata((object)null));

        /// <summary>
        /// Holds the IEnumerable reference it is given, defaulting to null.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            nameof(Items),
            typeof(IEnumerable),
            typeof(DropField),
            new PropertyMetadata((object)null));

        public static readonly DependencyProperty PathProperty = DependencyProperty.Register(
            nameof(Path),
            typeof(string),
            typeof(DropField),
            new PropertyMetadata((object)null));

        /// <summary>
        /// DisplayMemberPath and SelectedValuePath are plain strings with no check that the named
        /// members exist on the items.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(
            nameof(DisplayMemberPath),
            typeof(string),
            typeof(DropField),
            new PropertyMetadata((object)null));

        public static readonly DependencyProperty SelectedValuePathProperty = DependencyProperty.Register(
            nameof(SelectedValuePath),
            typeof(string),
            typeof(DropField),
            new PropertyMetadata((object)null));

        /// <summary>
        /// Registered with plain PropertyMetadata, so SelectedValue and SelectedItem bind one-way
        /// by default; a caller that wants the selection written back to its own data must ask for
        /// Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register(
            nameof(SelectedValue),
            typeof(object),
            typeof(DropField),
            new PropertyMetadata((object)null));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem),
            typeof(object),
            typeof(DropField),
            new PropertyMetadata((object)null));

        public DropField()
        {
            InitializeComponent();
            // Pointing the inner root at this control lets the XAML bind to its properties while
            // the control itself keeps the data context inherited from its parent, which outside
            // bindings such as the selection rely on.
            _layout_root.DataContext = this;
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public IEnumerable Items
        {
            get => (IEnumerable)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public string Path
        {
            get => (string)GetValue(PathProperty);
            set => SetValue(PathProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public string SelectedValuePath
        {
            get => (string)GetValue(SelectedValuePathProperty);
            set => SetValue(SelectedValuePathProperty, value);
        }

        public object SelectedValue
        {
            get => GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }
    }
}
