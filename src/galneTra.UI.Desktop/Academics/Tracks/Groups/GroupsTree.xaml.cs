/*
 * A WPF user control that loads a tree of groups into _main_three, either for the workspace's
 * school or, when StaffId is set, for that staff member, filtered by CampaignId. Refresh shows a
 * loading state, fetches through GroupClient with App.Run, then shows an empty or success state
 * and expands the first item. Selecting a tree item raises GroupSelectionChanged. Context-menu
 * items delete a group after confirmation, or open an edit form chosen by the group's study
 * system, and both reload the tree afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Branches;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions;
using MaterialDesignThemes.Wpf;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups
{
    /// <summary>
    /// Interaction logic for GroupsTree.xaml
    /// </summary>
    public partial class GroupsTree : UserControl
    {
        public GroupsTree()
        {
            InitializeComponent();

            WpfLogger.TrackPageView<GroupsTree>(this);

            // Sets the text _state shows, ahead of any load.
            _state.TitleText = R.It_s_a_bit_empty_here___;
        }

        /// <summary>
        /// While this is empty, Refresh requests the school-wide tree instead of a staff member's
        /// groups.
        /// </summary>
        public Id StaffId { get; set; }
        /// <summary>
        /// A null value is passed to the request filter as is.
        /// </summary>
        public Id? CampaignId { get; set; }
        
        public new void Refresh()
        {
            _state.UxState = UxState.Loading;

            // The first lambda chooses which request fills _main_three, and fetched runs once the
            // items are in place.
            App.Run<TrackGroupsModel>(_main_three,
                () =>
                {
                    if(StaffId.IsEmpty)
                        return App.Get<GroupClient>().GroupThree(
                            e => e.SchoolId = App.Settings.Workspace.SchoolId,
                            e => e.CampaignId = CampaignId);
                    else
                        return App.Get<GroupClient>().StaffGroupThree(
                            e => e.StaffId = StaffId,
                            e => e.CampaignId = CampaignId);
                },
                fetched: _ =>
                {
                    // Counted after the fetch: zero items gives Empty, for example a staff member
                    // with no groups in the campaign.
                    _state.UxState = _main_three.Items.Count == 0 ? UxState.Empty : UxState.Success;
                    TreeViewHelper.OpenFirstItem(_main_three);
                }
            );
        }

        public event EventHandler<GroupModel>? GroupSelectionChanged;
        
        private void _OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> a)
        {
            // SelectedItem is null when the selection is cleared, and no event is raised then.
            if (_main_three.SelectedItem is null)
                return;

            // Items that are not GroupModel, such as track nodes, raise the event with a null
            // group.
            GroupSelectionChanged?.Invoke(_main_three, _main_three.SelectedItem as GroupModel);
        }
         
        void GroupDelete_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<GroupsTree>(this);

            // The row's data comes from the element the context menu opened on; a menu item
            // outside a ContextMenu yields null and the handler returns.
            var data = ((MenuItem)sender).Parent is ContextMenu { PlacementTarget: FrameworkElement target }
                ? target.DataContext
                : null;

            if (data is not GroupModel group) return;

            // Nothing is deleted until the user confirms; the group's name is placed in the
            // question.
            App.Ask(string.Format(R.TracksView_Are_you_sure_to_delete__0__definitely__, group.Name),
            yesLabel: galneTra.Platform.Standard.Lang.Delete.ToUpper(),
            onYes: async () =>
                        {
                            try
                            {
                                // Refresh runs only after a successful delete; a failure shows the
                                // error and leaves the tree as it was.
                                await App.Get<GroupClient>().DeleteByIdAsync(group.Id);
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
            WpfLogger.TrackClick<GroupsTree>(this);
            
            // Unlike the delete handler, these casts are unchecked, so the source must be a
            // FrameworkElement whose parent is a ContextMenu.
            var menuItem = (FrameworkElement)e.Source;
            var contextMenu = (ContextMenu)menuItem.Parent;
            var target = (FrameworkElement)contextMenu.PlacementTarget;
            if (target?.DataContext is null)
                return;

            // Rows whose DataContext is not a GroupModel, such as track rows, are ignored.
            if (target.DataContext is not GroupModel group)
                return;

            // The study system of the track's education system picks the form: PerClass opens
            // AddGroup and PerModule opens AddGroupMld, both with the same track and group ids.
            // Any other value throws.
            switch (group.Track.EducationSystem.StudySystem)
            {
                case StudySystem.PerClass:
                    await App.ShowForm(new AddGroup(trackId: group.TrackId, id: group.Id),
                        args =>
                        {
                            if (args.IsCancelled)
                                return;

                            Refresh();
                        });
                    break;
                case StudySystem.PerModule:
                    await App.ShowForm(new AddGroupMld(trackId: group.TrackId, id: group.Id),
                        args =>
                        {
                            if (args.IsCancelled)
                                return;

                            Refresh();
                        });
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
