/*
 * Shows one group's title, a school-year selector and three panels for enrolments, courses and
 * fees. The constructor stores only the group Id and calls Refresh. Refresh links the panels to
 * their clients and the group Id, then loads the group, its track and its campaigns in a
 * background task. Picking a year passes the campaign to the enrolment and fee panels, and adding
 * a campaign reloads the whole view.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Pedagogy.Groups
{
    /// <summary>
    /// Логика взаимодействия для GroupView.xaml
    /// </summary>
    public partial class GroupView : Page, IRefresh
    {
        /// <summary>
        /// Created empty so the constructor can set its Id before Refresh replaces it with the
        /// server copy.
        /// </summary>
        private GroupModel _group = new();

        public GroupView(Id groupId)
        {
            _group.Id = groupId;

            InitializeComponent();
            this.TrackPageView();
            Refresh();
        }

        public async void Refresh()
        {
            await Dispatcher.InvokeAsync(() =>
            {
                _group_enrolls.LoadServices();
                _group_disciplines.Client = App.Get<CourseClient>();
                _group_fees.Client = App.Get<BillingPlanClient>();
                // The chained assignment gives all three panels the same group Id.
                _group_enrolls.GroupId = _group_disciplines.GroupId = _group_fees.GroupId = _group.Id;

                new Task(async () =>
                {
                    try
                    {
                        var groupFound = await App.Get<GroupClient>().ByIdAsync(_group.Id);
                        // When the group is not found, the title and year selector stay as they
                        // were.
                        if (groupFound == null)
                            return;
                        _group = groupFound;
                        var name = _group?.Name;
                        var trackFound = await App.Get<TrackClient>().ByIdAsync(_group?.TrackId);
                        // For example, group "3A" in track "Sciences" gives "3A - Sciences", and a
                        // missing track gives "3A - ".
                        var title = name + " - " + trackFound?.Name;

                        await Dispatcher.InvokeAsync(() =>
                        {
                        _year_selector.ItemsSource = new ObservableDictionary<object, string>();

                        App.Run<Platform.ViewModels.Campaigns.Campaigns.CampaignModel>(
                            () => App.Get<GroupClient>().Campaigns(_group.Id),
                            item => { _year_selector.ItemsSource?.Add(item.Id, item.Name); },
                            () =>
                            {
                                // Assigns the filled dictionary to the property again after all
                                // campaigns have been added.
                                _year_selector.ItemsSource = _year_selector.ItemsSource;
                                _title_text.Text = title;
                            });
                        });
                    }
                    catch (Exception e)
                    {
                        // Failures are only logged and are not shown to the user.
                        e.Log();
                    }
                }).Start();
            });
        }

        private void AcademicSelector_OnOnSelectionChanged(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            // The sender's text is read as the chosen campaign's Id; the courses panel is not
            // given it.
            var groupId = new Id(sender.ToString());

            _group_enrolls.CampaignId = _group_fees.CampaignId = groupId;
        }

        private void _group_enrolls_OnCampaignAdd(object sender, EventArgs e)
        {
            Refresh();
        }
    }
}
