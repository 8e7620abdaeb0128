/*
 * A WPF control that wraps _choice_chip_list and passes the list's selection changes up as its own
 * bubbling SelectionChanged routed event. A change to ItemsSource or DisplayMemberPath moves the
 * selection back to index 0. If ItemsSource is never set, the list holds a single "All" entry
 * whose Value is null.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public partial class ItemsSelector: UserControl
{
    /// <summary>
    /// The default collection is created once when the property is registered, so every selector
    /// that does not set ItemsSource shares this one instance.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ItemsSelector), new(new ObservableCollection<NamedValue<string>>() { new() { Name = R.All , Value= null } }, OnItemsSourceChanged));

    public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(nameof(DisplayMemberPath), typeof(string), typeof(ItemsSelector), new(null, OnItemsSourceChanged));

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public string DisplayMemberPath
    {
        get => (string)GetValue(DisplayMemberPathProperty);
        set => SetValue(DisplayMemberPathProperty, value);
    }

    public ItemsSelector()
    {
        InitializeComponent();
    }

    /// <summary>
    /// This handler serves both properties. Changing either one always selects the first item
    /// again, for example the default "All" entry.
    /// </summary>
    private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ItemsSelector selector)
            selector._choice_chip_list.SelectedIndex = 0;
    }

    public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(ItemsSelector));

    public event SelectionChangedEventHandler SelectionChanged { add => AddHandler(SelectionChangedEvent, value); remove => RemoveHandler(SelectionChangedEvent, value); }

    /// <summary>
    /// The new arguments carry this control's routed event and the original removed and added
    /// items. Handlers above it in the tree see the change as coming from the ItemsSelector.
    /// </summary>
    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) => RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, e.RemovedItems, e.AddedItems));
}
