/*
 * Shows one class group's timetable and the actions on its events. Choosing a group in the tree
 * makes it the owner of the schedule control. The add-lesson, add-exam and auto-generate buttons
 * each open a modal form and reload the schedule only when that form is not cancelled. Event
 * actions either open an attendance or marking page in the inner frame, delete the event, or pick
 * a staff member to be its grader or supervisor. Rooms and activities are not loaded until the
 * rooms list is scrolled into view; after that, each rooms refresh also refreshes activities.
 */
using galneTra.App.Sdk.Campus;
using galneTra.App.Sdk.Configurations;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Security;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.WPF.Models.Menus;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.Extensions.Middlewares;
using galneTra.UI.Desktop.Extensions.Standard;
using galneTra.UI.Desktop.Localization;
using galneTra.UI.Desktop.Services;
using galneTra.UI.Desktop.Services.Shared.Permissions;
using galneTra.UI.Desktop.ViewModels.Enums;
using galneTra.UI.Desktop.Views.Pedagogy.GroupEvaluations;
using galneTra.UI.Desktop.Views.Pedagogy.Groups;
using galneTra.UI.Desktop.Views.Staffs;
using MahApps.Metro.SimpleChildWindow;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Page = System.Windows.Controls.Page;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schedules
{
    public partial class SchedulesView : Page, IRefresh
    {
        public SchedulesView()
        {
            InitializeComponent();

            Tracky.TrackPageView(this);

            // The schedule is set to the group owner kind and made editable before any owner id
            // exists; OnGroupSelectionChanged supplies the id later.
            _schedule.For(ScheduleOwner.Group);
            _schedule.IsReadOnly = false;

            _groups_tree.Refresh();
            // Activities are refreshed only after the rooms have finished refreshing, so every
            // rooms reload also reloads the activity list.
            _rooms.OnRefreshed += (_, _) =>
            {
                _activities.Refresh();
            };

            _viewer.ScrollChanged += (sender, _) =>
            {
                // This handler runs on every scroll. It loads nothing while the rooms list is
                // hidden, already has a view model, or is outside the visible area of the scrolled
                // viewer.
                if (!_rooms.IsVisible || _rooms.ViewModel != null || !_rooms.IsUserVisible(sender as FrameworkElement))
                {
                    return;
                }
                // Both clients are attached before Refresh, because the refreshed handler above
                // refreshes activities through the client set here.
                _rooms.Client = App.Get<RoomClient>();
                _activities.Client = App.Get<ActivityClient>();
                _rooms.Refresh();
            };
        }

        private void OnGroupSelectionChanged(object sender, GroupModel group)
        {
            Tracky.TrackClick(this);

            // A null group, such as a cleared selection, leaves the previous OwnerId in place, so
            // the last group's timetable stays on screen.
            if (group == null)
            {
                return;
            }

            // This only assigns the owner; no explicit Refresh is called here.
            _schedule.OwnerId = group.Id;
        }

        private async void OnAddScheduleClick(object sender, EventArgs<Platform.Standard.Models.Indentifier.Id> eventArgs)
        {
            Tracky.TrackClick(this);

            // An empty id means no group is chosen, so no form is opened.
            if (eventArgs.Result.IsEmpty)
            {
                return;
            }

            // The callback runs when the form closes, and the schedule reloads only if the form
            // was not cancelled. The exam and auto-generate handlers below follow the same
            // pattern.
            await App.ShowForm(new AddSchedule(@group: eventArgs.Result), args =>
            {
                if (args.IsCancelled)
                {
                    return;
                }
                _schedule.Refresh();
            });
        }

        private async void OnAddEvaluationClick(object sender, EventArgs<Platform.Standard.Models.Indentifier.Id> eventArgs)
        {
            Tracky.TrackClick(this);

            if (eventArgs.Result.IsEmpty)
            {
                return;
            }

            await App.ShowForm(new AddEvaluation(eventArgs.Result), args =>
            {
                if (args.IsCancelled)
                {
                    return;
                }
                _schedule.Refresh();
            });
        }

        private async void AutoGenerate_OnClick(object sender, EventArgs<Platform.Standard.Models.Indentifier.Id> eventArgs)
        {
            Tracky.TrackClick(this);

            if (eventArgs.Result.IsEmpty)
            {
                return;
            }

            await App.ShowForm(new PlanningGenView(group: eventArgs.Result), args =>
            {
                if (args.IsCancelled)
                {
                    return;
                }
                _schedule.Refresh();
            }, false);
        }

        private void OnEventDoubleClick(object sender, EventArgs<ScheduleEvent> eventArgs)
        {
            Tracky.TrackClick(this);

            if (eventArgs.Result == null)
            {
                return;
            }

            _schedule_frame.NavigationService.Navigate(new AttendantsView
            {
                EventDate = eventArgs.Result.EventDate,
                EventId = eventArgs.Result.Id
            });
        }

        private async void OnDeleteEventClick(object sender, EventArgs<ScheduleEvent> eventArgs)
        {
            Tracky.TrackClick(this);

            if (eventArgs.Result == null)
            {
                return;
            }
            // Delete is given both the event id and its date, the same pair the attendance page
            // receives. The schedule is reloaded once the call completes, whether or not it
            // succeeded.
            await App.Get<ScheduleClient>().Delete(eventArgs.Result.Id, eventArgs.Result.EventDate).ShowConfirmation(Lang.Schedule_deleted_successfully_);
            _schedule.Refresh();
        }

        private async void On_event_edit(object sender, EventArgs<object> e)
        {
            Tracky.TrackClick(this);

            if (e.Result == null)
            {
                return;
            }

            // The argument has no static type, so OwnerId, EventId and CanGraded are resolved at
            // run time. An object lacking any of these members throws a RuntimeBinderException.
            dynamic item = e.Result;
            if (string.IsNullOrWhiteSpace(item.OwnerId))
            {
                return;
            }

            UserControl window;

            // CanGraded chooses the edit form: gradable events open in AddEvaluation and all
            // others in AddSchedule, and both forms receive the owner id and the event id.
            if (!item.CanGraded)
            {
                window = new AddSchedule(item.OwnerId, item.EventId);
            }
            else
            {
                window = new AddEvaluation(item.OwnerId, item.EventId);
            }

            await App.ShowForm(window, args =>
            {
                if (args.IsCancelled)
                {
                    return;
                }
                _schedule.Refresh();
            });
        }

        private void OnTakeAttendanceClick(object sender, EventArgs<ScheduleEvent> eventArgs)
        {
            Tracky.TrackClick(this);

            if (eventArgs.Result == null)
            {
                return;
            }

            _schedule_frame.NavigationService.Navigate(new AttendantsView
            {
                EventDate = eventArgs.Result.EventDate,
                EventId = eventArgs.Result.Id
            });
        }

        private void OnTakeCorrectionClick(object sender, EventArgs<ScheduleEvent> eventArgs)
        {
            Tracky.TrackClick(this);

            if (eventArgs.Result == null)
            {
                return;
            }

            // The marking page takes only the event id, while the attendance page also takes the
            // event date.
            _schedule_frame.NavigationService.Navigate(new MarkingView
            {
                EventId = eventArgs.Result.Id
            });
        }

        private async void OnChangeCorrectorClick(object sender, EventArgs<ScheduleEvent> eventArgs)
        {
            Tracky.TrackClick(this);

            if (eventArgs.Result == null)
            {
                return;
            }
            // The picker returns the chosen staff id in e.Parameter. The as-cast gives null when
            // the parameter is not an Id, and the IsEmpty check that follows then stops the flow.
            App.ShowForm(new StaffPicker(Lang.Choose_The_Corrector), async (e) =>
            {
                if (e.IsCancelled)
                {
                    return;
                }

                var staffId = e.Parameter as Platform.Standard.Models.Indentifier.Id?;

                if (staffId.IsEmpty())
                {
                    return;
                }

                // When AnyAsync returns false, the account is treated as disabled. The user is
                // then asked whether to continue, and the grader is assigned only from
                // continueIntent.
                var result = await App.Get<AccountClient>().AnyAsync(staffId);

                if (!result)
                {
                    App.Ask(Lang.SchedulesView_The_account_of_this_staff_is_disabled_are_you_sure_to_continue__, continueAnyWay: Lang.Continue.ToUpper(),
                        continueIntent: async () =>
                        {
                            var res = await App.Get<MarkClient>().AddGrader(eventArgs.Result.Id, staffId);
                            App.ShowAlert(res ? Lang.SchedulesView_Assigned_Successful : Lang.Utils_There_is_an_error__please_retry_later_);
                            _schedule.Refresh();
                        });
                    // Returning here keeps AddGrader from running a second time below. If the user
                    // declines, nothing is assigned and the schedule is not reloaded.
                    return;
                }

                // A true result shows the success alert and a false one shows the retry message.
                // The schedule is reloaded in both cases.
                var response = await App.Get<MarkClient>().AddGrader(eventArgs.Result.Id, staffId);
                App.ShowAlert(response ? Lang.SchedulesView_Assigned_Successful : Lang.Utils_There_is_an_error__please_retry_later_);
                _schedule.Refresh();
            });
        }

        private async void OnChangeSupervisorClick(object sender, EventArgs<ScheduleEvent> eventArgs)
        {
            Tracky.TrackClick(this);

            if (eventArgs.Result == null)
            {
                return;
            }

            // This follows the same account check and confirm flow as the grader assignment, but
            // calls AssiduityClient.AddSupervisor. Success and failure use separate success and
            // error dialogs instead of one alert.
            App.ShowForm(new StaffPicker(Lang.Choose_supervisors), async (e) =>
            {
                if (e.IsCancelled)
                {
                    return;
                }

                var staffId = e.Parameter as Platform.Standard.Models.Indentifier.Id?;

                if (staffId.IsEmpty())
                {
                    return;
                }

                var result = await App.Get<AccountClient>().AnyAsync(staffId);

                if (!result)
                {
                    App.Ask(Lang.SchedulesView_The_account_of_this_staff_is_disabled_are_you_sure_to_continue__, continueAnyWay: Lang.Continue.ToUpper(),
                        continueIntent: async () =>
                        {
                            var res = await App.Get<AssiduityClient>().AddSupervisor(eventArgs.Result.Id, staffId);
                            if (res)
                            {
                                App.ShowSuccess(Lang.SchedulesView_Assigned_Successful);
                                _schedule.Refresh();
                            }
                            else
                            {
                                await App.ShowError(Lang.Utils_There_is_an_error__please_retry_later_);
                            }

                            _schedule.Refresh();
                        });
                    return;
                }

                var response = await App.Get<AssiduityClient>().AddSupervisor(eventArgs.Result.Id, staffId);
                if (response)
                {
                    App.ShowSuccess(Lang.SchedulesView_Assigned_Successful);
                }
                else
                {
                    await App.ShowError(Lang.Utils_There_is_an_error__please_retry_later_);
                }

                _schedule.Refresh();
            });
        }

        /// <summary>
        /// This implements IRefresh and reloads nothing itself; the handlers above reload the
        /// schedule through _schedule.Refresh.
        /// </summary>
        public void Refresh()
        {
        }
    }
}
