/*
 * A WPF control for picking a school group, with the choices shown in sections by their
 * Description. The list starts with an all-groups entry and a not-enrolled entry. The constructor
 * then asks the group client, through App.Run, for the groups of the workspace's school. It adds
 * each returned group to the list and afterwards moves the view to the first entry. When the
 * selection changes, the control raises OnSelectionChanged with the current group, or with null
 * for the all-groups entry.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

[ObservableObject]
public partial class GroupSelector : UserControl
{
    public static readonly DependencyProperty GroupProperty = DependencyProperty.Register("Group", typeof(GroupModel), typeof(GroupSelector), new(null));

    public static readonly DependencyProperty IsOutlinedProperty = DependencyProperty.Register("IsOutlined", typeof(bool), typeof(GroupSelector), new(false));

    [ObservableProperty]
    CollectionViewSource _groups = new CollectionViewSource()
    {
        Source = new ObservableCollection<GroupModel>()
        {
            new()
            {
                // These entries keep an empty Description, so they form their own section ahead of
                // the fetched groups.
                Name = R.All_groups,
                Description = string.Empty,
                Id = Id.Empty
            },
            new()
            {
                Name = R.Not_enrolled,
                Description = string.Empty,
                Id = NotEnrolledId
            }
        },
        GroupDescriptions =
        {
            new PropertyGroupDescription($"Description")
        },
    };

    /// <summary>
    /// The Id is built from its own name, so it is not empty. Choosing this entry is reported as a
    /// group, not as null.
    /// </summary>
    public static readonly Id NotEnrolledId = new Id(nameof(NotEnrolledId));

    public GroupModel Group {
        get => (GroupModel)GetValue(GroupProperty);
        set => SetValue(GroupProperty, value);
    }

    public bool IsOutlined
    {
        get => (bool)GetValue(IsOutlinedProperty);
        set => SetValue(IsOutlinedProperty, value);
    }

    public event EventHandler<GroupModel>? OnSelectionChanged;

    public GroupSelector()
    {
        InitializeComponent();

        // Bindings inside _view read Groups, Group and IsOutlined from this control.
        _view.DataContext = this;

        App.Run(() => App.Get<galneTra.App.Sdk.Branches.GroupClient>().GroupThree(e => e.SchoolId = App.Settings.Workspace.SchoolId), item =>
        {
            // Each group is copied with its Description set to the parent's Name, so the group
            // description places it under that parent.
            foreach (GroupModel group in item.Groups)
                ((IList)Groups.Source).Add(group with { Description = item.Name });
        }, () =>
        {
            Groups.View.MoveCurrentToFirst();

        }, null, null);
    }

    void _OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (Groups.View.CurrentItem is not GroupModel group) return;

        // Only the all-groups entry has an empty Id, so choosing it reports null.
        OnSelectionChanged?.Invoke(this, group.Id.IsEmpty ? null : group);
    }
}
