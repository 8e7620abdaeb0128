/*
 * Wraps a drop-down style input as a user control that exposes its hint, item source, path
 * settings and selection as dependency properties for callers to bind. The constructor points the
 * inner root element's DataContext at the control itself, so the control's markup binds to these
 * properties while the control's own DataContext still comes from its parent. None of the
 * properties has a default value or a change callback, so each starts as null and the class adds
 * no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace galneTra.UI.Desktop.Shared.Components.Controls.Inputs;

public partial class DropField : UserControl, IComponentConnector
{
    public static readonly DependencyProperty HintProperty =
        DependencyProperty.Register(nameof(Hint), typeof(string), typeof(DropField));

    public static readonly DependencyProperty ItemsProperty =
        DependencyProperty.Register(nameof(Items), typeof(System.Collections.IEnumerable), typeof(DropField));

    public static readonly DependencyProperty PathProperty =
        DependencyProperty.Register(nameof(Path), typeof(string), typeof(DropField));

    public static readonly DependencyProperty DisplayMemberPathProperty =
        DependencyProperty.Register(nameof(DisplayMemberPath), typeof(string), typeof(DropField));

    public static readonly DependencyProperty SelectedValuePathProperty =
        DependencyProperty.Register(nameof(SelectedValuePath), typeof(string), typeof(DropField));

    /// <summary>
    /// These are registered without FrameworkPropertyMetadata, so SelectedValue and SelectedItem do
    /// not bind two-way by default; a caller that needs the selection written back must set
    /// Mode=TwoWay on its binding.
    /// </summary>
    public static readonly DependencyProperty SelectedValueProperty =
        DependencyProperty.Register(nameof(SelectedValue), typeof(object), typeof(DropField));

    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(DropField));

    public DropField()
    {
        InitializeComponent();
        _layout_root.DataContext = this;
    }

    public string Hint
    {
        get => (string)GetValue(HintProperty);
        set => SetValue(HintProperty, value);
    }

    public System.Collections.IEnumerable Items
    {
        get => (System.Collections.IEnumerable)GetValue(ItemsProperty);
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
