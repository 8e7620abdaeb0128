/*
 * Loads one student's marks for a date window into the list, and reloads them whenever the student
 * or either date changes, and after a mark is added or deleted. Refresh drives the shared loading,
 * empty and data states of _state. The context-menu handlers take the clicked MarkModel from the
 * menu's placement target. Delete asks for confirmation first. The SMS handler prefills a message
 * from the mark, the student and the grading maximum, then posts a delivery. StudentId must be set
 * before anything loads.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Cms;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Evaluations.Disciplines;
using galneTra.Platform.ViewModels.Evaluations.Disciplines.Forms;
using galneTra.Platform.ViewModels.Evaluations.Marks;
using galneTra.Platform.ViewModels.Evaluations.Marks.Forms;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Shared;
using galneTra.UI.Desktop.Extensions.Middlewares;
using galneTra.UI.Desktop.ViewModels.Evaluations.Marks;
using galneTra.UI.Desktop.ViewModels.Evaluations.Marks.Validators;
using galneTra.Portal.Standard;
using Humanizer;
using MaterialForms;
using System;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Models.Definition.Shared;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Students
{
    [ObservableObject]
    public partial class StudentMarks : IRefresh
    {
        /// <summary>
        /// Empty by default, and the reload pipeline skips empty ids, so nothing loads until a
        /// student is assigned.
        /// </summary>
        [ObservableProperty] private Id _studentId;
        /// <summary>
        /// The default window runs from one month before today to the end of today; on 15 March it
        /// covers 15 February 00:00 through the end of 15 March.
        /// </summary>
        [ObservableProperty] private DateTime _startOn = DateTime.Today.AddMonths(-1);
        [ObservableProperty] private DateTime _endsOn = DateTime.Today.EndOfDay();

        public StudentMarks()
        {
            InitializeComponent();
            Telemetry.Tracky.TrackPageView(this);

            // The three values become one tuple, and DistinctUntilChanged drops repeated tuples.
            // Throttle waits for 500 ms of quiet on the UI scheduler, so setting all three values
            // in quick succession triggers a single Refresh.
            this.WhenAnyValue(e => e.StudentId, e => e.StartOn, e => e.EndsOn)
                .Where(e => !e.Item1.IsEmpty)
                .DistinctUntilChanged()
                .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
                .Subscribe(_ => Refresh());
        }

        private void Delete_OnClick(object sender, RoutedEventArgs args)
        {
            Telemetry.Tracky.TrackClick(this);

            // The menu item's Parent is the ContextMenu, and its PlacementTarget is the template's
            // Border, whose DataContext is the mark that row shows; any other shape is ignored.
            if (sender is not MenuItem {Parent: ContextMenu {PlacementTarget: FrameworkElement
                    {
                        DataContext: MarkModel note
                    }}}) return;

            // Refresh runs only after the delete awaited through ShowConfirmation finishes, so the
            // reloaded list no longer holds the mark.
            App.Ask(Lang.Are_you_sure_you_want_to_delete_this_mark_, null, Lang.Continue.ToUpper(), async void () =>
            {
                await MessagingHandler.ShowConfirmation(App.Get<MarkClient>().DeleteByIdAsync(note.Id), Lang.Deleted_successfully);
                Refresh();
            });
        }

        public void Refresh()
        {
            // The query filters by the backing fields for student and date range. The first
            // callback shows the loading state and clears the old items, and the last picks Data
            // or Empty depending on whether the list received items.
            App.Run(_notes_list, () => App.Get<MarkClient>().All(e =>
            {
                e.StudentId = _studentId;
            }, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn), default, () =>
            {
                _state.UxState = Platform.Models.Shared.Enums.UxState.Loading;
                _notes_list.ItemsSource = default;
            }, default, () =>
            {
                _state.UxState = _notes_list.HasItems ? Platform.Models.Shared.Enums.UxState.Data : Platform.Models.Shared.Enums.UxState.Empty;
            }); 
        }

        private async void Add_OnClick(object sender, RoutedEventArgs e)
        {
            await App.ShowForm(new AddMark(_studentId), async args =>
            {
                // A cancelled form leaves the list unchanged; any other close, including null
                // args, reloads it.
                if (args?.IsCancelled == true) return;
                Refresh();
            });
        }

        private async void Send_Sms_OnClick(object sender, RoutedEventArgs args)
        {
            Telemetry.Tracky.TrackClick(this);

            if (sender is not MenuItem {Parent: ContextMenu {PlacementTarget: FrameworkElement
                    {
                        DataContext: MarkModel mark
                    }}}) return;
            
            var client = App.Get<GradingSystemClient>();
            // The student record supplies the names for the title and message and the id the
            // delivery is sent to.
            var student = await App.Get<StudentClient>().ByIdAsync(mark.StudentId);

            // The grading system for the mark's track supplies the maximum score shown after the
            // mark's score.
            var grading = await client.Get(e => e.TrackId = mark.TrackId);
     
            var form = new MaterialDialog
            {
                Title = string.Format(Lang.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName),
                Form = new MaterialForm
                {
                    new StringSchema
                    {
                        // Text over 160 characters is rejected. The template lowercases the
                        // discipline and activity names and cuts each to 25 characters, and it
                        // names the first school in the account's list.
                        Key = "Text",
                        IconVisibility = Visibility.Collapsed,
                        Validation = value => value.IsEmpty()
                            ? Lang.Value_is_required_ : value.Length > 160
                                ? string.Format(Lang.The_max_length_for_sms_is__0__characters, 160)
                                : null,
                        IsMultiLine = true,
                        Value = string.Format(Lang.Student_Marks_Send_Sms_Template,
                            student.Account.FirstName,
                            mark.Discipline.Name.ToLower().Truncate(25),
                            mark.ActivityName.ToLower().Truncate(25),
                            mark.ExamDate,
                            mark.Score,
                            grading.Max,
                            App.Settings.Account.Schools.First().Name),
                    }
                }
            };

            await App.ShowForm(form, default, Lang.SEND, form =>
            {
                // The body is the form's first value, which is its only field, and the delivery
                // targets just this student.
                App.ShowProgress(async () => await App.Get<DeliveryClient>().Add(new CreateDeliveryForm
                {
                    SmsDetails = new SmsDeliveryDetails
                    {
                        Body = form.GetValuesList().FirstOrDefault()?.ToString()
                    },
                    Students = [student.Id]
                }), async error =>
                {
                    switch (error)
                    {
                        // A null error means the send succeeded, so the dialog closes.
                        case null:
                            App.ShowSuccess(string.Format(Lang.Sms_sent_to__0__successfully_, student.Account.FullName));
                            App.CloseForm();
                            break;
                        default:
                            await App.ShowError(error, false);

                            // After the error is shown, a 402 response opens the portal's SMS
                            // page, and the dialog stays open so the send can be retried.
                            if (error.Status is HttpStatusCode.PaymentRequired)
                            {
                                App.OpenUrl(SdkSetting.Uri.With("/portal/sms"));
                            }
                            break;
                    }
                }, default, string.Format(Lang.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName));
            }, Lang.CANCEL);
        }
    }
}
