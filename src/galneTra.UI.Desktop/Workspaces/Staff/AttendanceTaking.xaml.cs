/*
 * Code-behind for a staff attendance page. Campaigns fill a selector, and the chosen campaign sets
 * the events view's date range. The selected schedule event's id and date then go to the
 * attendants view, and the handlers here are the only wiring between these controls.
 */
using System;
using System.Windows.Controls;

using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.UI.Desktop.Workspaces.Staff
{
    /// <summary>
    /// Interaction logic for AttendanceTaking.xaml
    /// </summary>
    public partial class AttendanceTaking : Page
    {
        public AttendanceTaking(Id? staffId)
        {
            InitializeComponent();

            WpfLogger.TrackPageView(this);

            _events_view.StaffId = staffId;

            // Starts empty so the campaign responses below have a collection to add to.
            _academics.ItemsSource = [];

            _ = App.Run<CampaignModel>
            (
                request: () =>
                    App.Get<CampaignClient>().All(e =>
                    {
                        e.OrganizationId = App.Settings.Workspace.Id;
                        e.StartOn = DateTime.Now;
                    }),

                response: campaign => _academics.ItemsSource.Add(campaign, campaign.Name)
            );
        }

        private void _events_OnSessionSelectionChanged(object sender, EventArgs args)
        {
            if (sender is not ScheduleEvent e) return;

            _attendants_view.EventId = e.Id;

            _attendants_view.EventDate = e.EventDate;
        }

        private async void _campaign_OnSelectionChanged(object sender, EventArgs e)
        {
            var campaign = sender as CampaignModel;

            if (campaign == null)
            {
                _events_view.StartOn = DateTime.Now.AddMonths(-3);

                _events_view.EndsOn = DateTime.Now;

                return;
            }

            // A campaign already under way keeps its own start, and one starting later falls back
            // to three months ago. The end is capped at now, so a campaign that began two months
            // ago and ends in four gives its start through today.
            _events_view.StartOn = (campaign.StartOn.LocalDateTime() < DateTime.Now) ? campaign.StartOn.LocalDateTime() : DateTime.Now.AddMonths(-3);

            _events_view.EndsOn = (campaign.EndsOn.LocalDateTime() < DateTime.Now) ? campaign.EndsOn.LocalDateTime() : DateTime.Now;
        }
    }
}
