/*
 * Code-behind for a staff grading page that works like the attendance page but limits the events
 * view to exams and hands only the selected schedule event's id to the marking view. Campaigns
 * fill a selector, and the chosen campaign sets the events view's date range.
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
    /// Interaction logic for Grading.xaml
    /// </summary>
    public partial class Grading : Page
    {
        public Grading(Id? staffId)
        {
            InitializeComponent();

            WpfLogger.TrackPageView(this);

            _events_view.StaffId = staffId;

            // Set before the events view's queued view model is created, so the flag is copied
            // into it from the backing field.
            _events_view.ShowExamsOnly = true;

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

        private void _events_OnSessionSelectionChanged(object sender, EventArgs e)
        {
            if (sender is not ScheduleEvent scheduleEvent) return;

            _marking_view.EventId = scheduleEvent.Id;
        }

        private async void _ACADEMICS_OnOnSelectionChanged(object sender, EventArgs e)
        {
            var campaign = sender as CampaignModel;

            if (campaign == null)
            {
                _events_view.StartOn = DateTime.Now.AddMonths(-3);

                _events_view.EndsOn = DateTime.Now;

                return;
            }

            // Same clamping as on the attendance page: a start in the past is kept, otherwise
            // three months back, and an end in the past is kept, otherwise now.
            _events_view.StartOn = (campaign.StartOn.LocalDateTime() < DateTime.Now) ? campaign.StartOn.LocalDateTime() : DateTime.Now.AddMonths(-3);

            _events_view.EndsOn = (campaign.EndsOn.LocalDateTime() < DateTime.Now) ? campaign.EndsOn.LocalDateTime() : DateTime.Now;
        }
    }
}
