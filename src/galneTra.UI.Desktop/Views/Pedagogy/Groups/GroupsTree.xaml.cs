/*
 * Loads a tree of tracks and their class groups, for the whole school or for one staff member, and
 * reports the chosen group through GroupSelectionChanged. When Refresh finishes it raises the
 * event for a default group, so a host gets a group without any click. Each group node's context
 * menu leads to the delete and edit handlers, which call Refresh after a change so the tree is
 * rebuilt from the server.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Branches;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components;
using galneTra.UI.Desktop.Extensions;

namespace galneTra.UI.Desktop.Views.Pedagogy.Groups
{
    /// <summary>
    /// Логика взаимодействия для GroupsTree.xaml
    /// </summary>
    partial class GroupsTree
    {
        /// <summary>
        /// Raised from Refresh's default pick or from a tree selection; for a selection the value
        /// is null when a track node rather than a group node is selected.
        /// </summary>
        public event EventHandler<GroupModel> GroupSelectionChanged;
        /// <summary>
        /// When this Id is empty, Refresh asks for the school's whole tree by the account's
        /// SchoolId; otherwise it asks only for this staff member's groups.
        /// </summary>
        public Platform.Standard.Models.Indentifier.Id StaffId { get; set; }
        /// <summary>
        /// Passed to both tree queries as their campaign filter and read at each Refresh, so set it
        /// before calling.
        /// </summary>
        public Platform.Standard.Models.Indentifier.Id? CampaignId { get; set; }

        public GroupsTree()
        {
            InitializeComponent();

            this.TrackPageView();
            _state.TitleText = Platform.Geo.Standard.Lang.It_s_a_bit_empty_here___;
        }

        public void Refresh()
        {
            _state.UxState = UxState.Loading;
            // The query lambda reads StaffId and CampaignId when it runs, so changes to either
            // take effect on the next Refresh.
            App.Run<TrackGroupsModel>(_main_three,
                () => StaffId.IsEmpty
                    ? App.Get<GroupClient>().GroupThree(App.Settings.Account.SchoolId,
                        e => { e.CampaignId = CampaignId; })
                    : App.Get<GroupClient>().StaffGroupThree(StaffId, e => { e.CampaignId = CampaignId; }),
                null, null, null, () =>
                {
                    // This callback reads the tree's items, so it relies on being called after the
                    // tree is filled.
                    _state.UxState = _main_three.Items.Count == 0 ? UxState.Empty : UxState.Show;
                    var receptionTrack = _main_three?.Items.CurrentItem as TrackGroupsModel;
                    // Prefers the first group of the current track. With track A having no groups
                    // and track B having g1 and g2, a current A gives null, and the fallback over
                    // all tracks yields g1.
                    var group = receptionTrack?.Groups.FirstOrDefault()
                                ?? _main_three?.Items.Cast<TrackGroupsModel>().SelectMany(e => e.Groups)
                                    .FirstOrDefault();
                    if (group != null)
                        GroupSelectionChanged?.Invoke(this, group);
                });
        }

        void _OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> a)
        {
            if (_main_three.SelectedItem == null)
                return;

            GroupSelectionChanged?.Invoke(_main_three, _main_three.SelectedItem as GroupModel);
        }

        void _OnLoaded(object sender, RoutedEventArgs a)
        {
            // Only the first item container found is expanded when the tree loads.
            var firstTrack = _main_three.FindVisualChildren<TreeViewItem>().FirstOrDefault();
            if (firstTrack != null)
                firstTrack.IsExpanded = true;
        }

        void _OnExpanded(object sender, RoutedEventArgs a)
        {
            // Collapses every item container whose data is not the selected item, leaving open
            // the just-expanded node, its ancestors and the selected node's container.
            var expanded = (DependencyObject)a.OriginalSource;
            foreach (var entry in ((TreeView)sender).FindVisualChildren<TreeViewItem>()
                         .Where(entry => entry != expanded && !entry.IsAncestorOf(expanded)
                                         && entry.DataContext != ((TreeView)sender)?.SelectedItem))
                entry.IsExpanded = false;
        }

        private void GroupDelete_OnClick(object sender, RoutedEventArgs a)
        {
            this.TrackClick();

            // The menu is a shared resource, so the group is reached by going from the clicked
            // item to its ContextMenu, then to the node's TextBlock it opened on, whose
            // DataContext is the bound group.
            var group = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;

            if (group is not GroupModel found)
                return;

            // The delete runs only inside the confirmation callback; a failed delete shows the
            // error and skips Refresh.
            App.Ask(
                string.Format(Platform.Geo.Standard.Lang.TracksView_Are_you_sure_to_delete__0__definitely__,
                    found.Name),
                null, Platform.Geo.Standard.Lang.Delete.ToUpper(), async () =>
                {
                    try
                    {
                        await App.Get<GroupClient>().DeleteByIdAsync(found.Id);

                        Refresh();
                    }
                    catch (Exception e)
                    {
                        await App.ShowError(e);
                    }
                });
        }

        private async void GroupEdit_OnClick(object sender, RoutedEventArgs e)
        {
            this.TrackClick();

            var item = (FrameworkElement)e.Source;
            var menu = (ContextMenu)item.Parent;
            var target = (FrameworkElement)menu.PlacementTarget;

            if (target?.DataContext == null)
                return;

            var group = (GroupModel)target.DataContext;

            // The form is chosen by the group's study system; any system other than QC or MLD
            // throws.
            switch (group.Track.EducationSystem.StudySystem)
            {
                case StudySystem.QC:
                    await App.ShowForm(new AddGroup(group.TrackId, group.Id), args =>
                    {
                        // A cancelled form leaves the tree untouched; only a completed edit
                        // reloads it.
                        if (args.IsCancelled)
                            return;
                        this.Refresh();
                    }, true, false);
                    break;
                case StudySystem.MLD:
                    await App.ShowForm(new AddGroupMld(group.TrackId, group.Id), args =>
                    {
                        if (args.IsCancelled)
                            return;
                        this.Refresh();
                    }, true, false);
                    break;
                default: throw new ArgumentOutOfRangeException();
            }
        }
    }
}
