/*
 * Shows one owner's week of lessons as a row of day columns. Most clicks become events for the
 * hosting screen; printing and grade SMS are handled here. For must run first: it sets a new
 * ScheduleViewModel as DataContext, whose change handler stores it as ViewModel and stamps the
 * school id. Only after that can OwnerId, StartOn and EndsOn, which all forward to the view model,
 * be used. Changing the date picker, directly or with the arrow buttons, recomputes a
 * Monday-to-Sunday range. Context-menu handlers find the clicked lesson through the menu's
 * placement target and raise the matching event with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using ReactiveUI;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Cms;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.WPF.Export.Pdf.Economat;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Portal.Standard;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.Models;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.Views.Documents;
using MaterialForms;

namespace galneTra.UI.Desktop.Views.Shared.Obsolete;

public partial class ScheduleView : UserControl, IViewFor<ScheduleViewModel>, IRefresh
{
    /// <summary>
    /// The view does not change lessons itself; each of these events hands the selected lesson or
    /// the owner id to whoever subscribed, and nothing happens when no one has.
    /// </summary>
    public event EventHandler<EventArgs<ScheduleEvent>>? OnEventChanged;
    public event EventHandler<EventArgs<ScheduleEvent>>? OnEventDoubleClick;
    public event EventHandler<EventArgs<ScheduleEvent>>? OnEventDelete;
    public event EventHandler<EventArgs<object>>? OnEventEdit;
    public event EventHandler<EventArgs<Id>>? OnAddStudyClick;
    public event EventHandler<EventArgs<Id>>? OnAddEvaluationClick;
    public event EventHandler<EventArgs<Id>>? OnAutoGenerateClick;
    public event EventHandler<EventArgs<ScheduleEvent>>? OnTakeAttendance;
    public event EventHandler<EventArgs<ScheduleEvent>>? OnTakeGrade;
    public event EventHandler<EventArgs<ScheduleEvent>>? OnChangeSupervisors;
    public event EventHandler<EventArgs<ScheduleEvent>>? OnChangeCorrectors;

    /// <summary>
    /// Write-only switch: true hides the add popup and the auto-generate button, false shows them
    /// again; printing, week navigation and the context menus stay available either way.
    /// </summary>
    public bool IsReadOnly
    {
        set
        {
            if (value)
            {
                _add_button.Visibility = Visibility.Collapsed;
                _auto_generate_button.Visibility = Visibility.Collapsed;

                return;
            }

            _add_button.Visibility = Visibility.Visible;
            _auto_generate_button.Visibility = Visibility.Visible;
        }
    }

    /// <summary>
    /// Forwards to the view model, so reading or writing it before For or a DataContext has
    /// supplied one dereferences a null ViewModel.
    /// </summary>
    public Id OwnerId
    {
        get => ViewModel.OwnerId;

        set => ViewModel.OwnerId = value;
    }

    /// <summary>
    /// Setting StartOn and EndsOn changes the view model's range; the date picker handler in For
    /// writes both together so they stay one week apart.
    /// </summary>
    public DateTime StartOn
    {
        get => ViewModel.StartOn;

        set => ViewModel.StartOn = value;
    }

    public DateTime EndsOn
    {
        get => ViewModel.EndsOn;

        set => ViewModel.EndsOn = value;
    }

    public ScheduleView()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        // Whenever DataContext changes, ViewModel follows it; a DataContext that is not a
        // ScheduleViewModel leaves ViewModel null. A new view model also gets the signed-in
        // account's school id here, which is why For only has to assign DataContext.
        DataContextChanged += (_, _) =>
        {
            if ((ViewModel = DataContext as ScheduleViewModel) != null) ViewModel.SchoolId = ((CreateAccountForm)App.Settings.Account).SchoolId;
        };
    }


    private void AutoGenerate_OnClick(object sender, RoutedEventArgs e)
    {
        OnAutoGenerateClick?.Invoke(sender, new EventArgs<Id>(OwnerId));
    }

    /// <summary>
    /// Builds a weekly timetable PDF from the days currently loaded in the view model. Group,
    /// campaigns, school and logo are fetched by four separate calls, and their results arrive
    /// together as one tuple in the final callback.
    /// </summary>
    private async void Print_OnClick(object sender, RoutedEventArgs a)
    {
        try
        {
            Tracky.TrackClick(this);

            // The days are copied to a list before any fetch starts, so the PDF shows the week as
            // it was when the button was clicked; with no view model or no days nothing is
            // printed.
            if (ViewModel?.Days.ToList() is not { } items || items.IsEmpty())
            {
                return;
            }


            // Campaigns are queried for the account's school with a start date of now. The logo is
            // looked up in the account's school list by the same school id, and First throws if
            // that school is not in the list.
            App.Run(() => App.Get<GroupClient>().ByIdAsync(OwnerId).NoThrow(),
                    () => App.Get<CampaignClient>().All(
                        e => e.SchoolId = ((CreateAccountForm)App.Settings.Account).SchoolId,
                        e => e.StartOn = DateTime.Now).ToListAsync().NoThrow(),
                    () => App.Get<SchoolClient>().ByIdAsync(((CreateAccountForm)App.Settings.Account).SchoolId)
                                   .NoThrow(),
                    () => App.Get<FileClient>().Download(App.Settings.Account.Schools
                                                             .First(v => v.Id == ((CreateAccountForm)App.Settings.Account).SchoolId).LogoId)
                                   .NoThrow(),
                    async result =>
                    {
                        var (group, campaigns, school, logo) = result;

                        // Of the returned campaigns, the one with the latest EndsOn is passed to
                        // the builder, or null when none came back; the viewer opens as a form
                        // with the export title.
                        await App.ShowForm(() => new PdfViewer(App.Get<TimetablePdfBuilder>()
                                                                  .With(group)
                                                                  .With(campaigns.OrderByDescending(e => e.EndsOn)
                                                                                 .FirstOrDefault())
                                                                  .With(items)
                                                                  .With(school)
                                                                  .With(logo),
                            Lang.Export_to_PDF,
                            Lang.Weekly_Timetable), null, true);
                    });
        }
        catch (Exception e)
        {
            await App.ShowError(e, true);
        }
    }

    /// <summary>
    /// Steps the picker back one week; the SelectedDateChanged handler attached in For then
    /// recomputes StartOn and EndsOn for that week.
    /// </summary>
    private void _YESTERDAY_BUTTON_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        _date_picker.SelectedDate = _date_picker.SelectedDate.GetValueOrDefault().AddDays(-7);
    }

    /// <summary>
    /// Steps the picker forward one week, which refreshes the range through the same handler as the
    /// back button.
    /// </summary>
    private void _TOMORROW_BUTTON_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        _date_picker.SelectedDate = _date_picker.SelectedDate.GetValueOrDefault().AddDays(7);
    }

    private void AddEvaluation_OnClick(object sender, RoutedEventArgs a)
    {
        OnAddEvaluationClick?.Invoke(sender, new EventArgs<Id>(OwnerId));
    }

    private void AddStudy_OnClick(object sender, RoutedEventArgs a)
    {
        OnAddStudyClick?.Invoke(sender, new EventArgs<Id>(OwnerId));
    }

    private void Event_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Raises with a null lesson when the selection is cleared or the item is not a
        // ScheduleEvent, so subscribers must accept null.
        OnEventChanged?.Invoke(sender, new EventArgs<ScheduleEvent>((sender as ListBox)?.SelectedItem as ScheduleEvent));
    }

    private void Event_MouseDoubleClick(object sender, MouseButtonEventArgs a)
    {
        // Double-click only acts on lessons whose CanTakenAttendance is true; other items are
        // ignored without any message.
        if (((ListBox)sender).SelectedItem is not ScheduleEvent scheduleEvent || !scheduleEvent.CanTakenAttendance) return;
        OnEventDoubleClick?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void TakeAttendance_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        // The menu is shared by every lesson row through the item container style, so the clicked
        // lesson is the DataContext of the element the menu was opened on. If any step of that
        // chain does not match, the click is dropped silently.
        if (((MenuItem)sender).Parent is not ContextMenu contextMenu || contextMenu.PlacementTarget is not FrameworkElement frameworkElement
           || frameworkElement.DataContext is not ScheduleEvent scheduleEvent)
            return;

        OnTakeAttendance?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void TakeGrade_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        if (((MenuItem)sender).Parent is not ContextMenu contextMenu || contextMenu.PlacementTarget is not FrameworkElement frameworkElement
           || frameworkElement.DataContext is not ScheduleEvent scheduleEvent) return;

        OnTakeGrade?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void ChangeSupervisor_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        if (((MenuItem)sender).Parent is not ContextMenu contextMenu || contextMenu.PlacementTarget is not FrameworkElement frameworkElement
           || frameworkElement.DataContext is not ScheduleEvent scheduleEvent) return;

        OnChangeSupervisors?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void ChangeGrader_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        if (((MenuItem)sender).Parent is not ContextMenu contextMenu || contextMenu.PlacementTarget is not FrameworkElement frameworkElement
           || frameworkElement.DataContext is not ScheduleEvent scheduleEvent) return;

        OnChangeCorrectors?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void EventContextDel_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        if (((MenuItem)sender).Parent is not ContextMenu contextMenu || contextMenu.PlacementTarget is not FrameworkElement frameworkElement
           || frameworkElement.DataContext is not ScheduleEvent scheduleEvent) return;

        OnEventDelete?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void Event_On_Edit(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        if (((MenuItem)sender).Parent is not ContextMenu contextMenu || contextMenu.PlacementTarget is not FrameworkElement frameworkElement
           || frameworkElement.DataContext is not ScheduleEvent scheduleEvent) return;

        // Edit passes an anonymous object holding the lesson Id, the current OwnerId and the
        // lesson's CanGraded flag rather than the lesson itself.
        OnEventEdit?.Invoke(sender, new EventArgs<object>(new { scheduleEvent.Id, OwnerId, scheduleEvent.CanGraded }));
    }

    private void EventContext_OnOpened(object sender, RoutedEventArgs a)
    {
    }

    /// <summary>
    /// Sends results for the single lesson under the menu.
    /// </summary>
    private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        if (((MenuItem)sender).Parent is not ContextMenu contextMenu || contextMenu.PlacementTarget is not FrameworkElement frameworkElement
           || frameworkElement.DataContext is not ScheduleEvent scheduleEvent)
        {
            return;
        }

        try
        {
            await Send_Sms(scheduleEvent);
        }
        catch (Exception e)
        {
            await App.ShowError(e, true);
        }
    }



    /// <summary>
    /// Sends results for every grade in the school that has not been notified yet, because no
    /// lesson id is passed.
    /// </summary>
    private async void Send_Sms_All_OnClick(object? sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);

        try
        {
            await Send_Sms();
        }
        catch (Exception ex)
        {
            await App.ShowError(ex, true);
        }
    }

    /// <summary>
    /// Loads the not-yet-notified marks as key and count pairs: for the school only, or narrowed to
    /// one lesson when scheduleEvent is given. The sum of the counts is the number of SMS that will
    /// be sent, for example three lessons with 4, 0 and 2 give 6. It then asks for a message and
    /// posts one delivery covering all keys.
    /// </summary>
    private async Task Send_Sms(ScheduleEvent? scheduleEvent = null)
    {
        var schedules = await App.Get<MarkClient>().NotNotified(((CreateAccountForm) App.Settings.Account).SchoolId, scheduleEvent?.Id)
                                       .ToListAsync();

        // A total of zero or less stops here with an error that names the lesson's activity when
        // there is one, so no dialog opens for an empty send.
        if (schedules.Sum(e => e.Value) <= 0)
        {
            if (scheduleEvent != null)
            {
                await App.ShowError(string.Format(Lang.This__0__has_no_grade_to_send__1_Please_take_grades_first_and_then_send_SMS_to_students_parents_,
                                                  scheduleEvent.Activity.ToLower(), Environment.NewLine));
            }
            else
            {
                await App.ShowError(Lang.There_is_no_grade_to_send__Please_take_grades_first_and_then_send_SMS_to_students_parents_);
            }

            return;
        }

        var title = scheduleEvent != null
            ? string.Format(Lang.Send_Sms_OnClick_Send__0__of__1__results_via_SMS, scheduleEvent.Activity.ToLower(), scheduleEvent.Discipline.ToLower())
            : Lang.Send_grades_results_via_SMS;

        MaterialDialog materialDialog = new MaterialDialog
        {
            Title = title,
            Message =
                string.Format(Lang.This_will_send__0__SMS_to_students_parents_who_have_not_been_notified_yet__1_You_can_edit_the_message_below_to_customize_it_,
                              schedules.Sum(e => e.Value), Environment.NewLine),
            Form = new MaterialForm
            {
                new StringSchema
                {
                    // The only field in the form, so its value is the first entry read back by
                    // GetValuesList when sending. Validation requires text and caps it at 160
                    // characters, the length of a single standard SMS.
                    Key = nameof(SendSmsResult.Text),
                    IconVisibility = Visibility.Collapsed,
                    Validation = value =>
                    {
                        if (!value.IsEmpty()) return value.Length <= 160 ? null : string.Format(Lang.The_max_length_for_sms_is__0__characters, 160);

                        return Lang.Value_is_required_;
                    },
                    IsMultiLine = true,
                    Value = string.Format(Lang.Student_Marks_Send_Sms_Template,
                                          $"{Lang.DoubleOpenBrakets}{Lang.FirstName.ToLower()}{Lang.DoubleClosedBrakets}",
                                          $"{Lang.DoubleOpenBrakets}{Lang.Discipline.ToLower()}{Lang.DoubleClosedBrakets}",
                                          $"{Lang.DoubleOpenBrakets}{Lang.Activity.ToLower()}{Lang.DoubleClosedBrakets}",
                                          $"{Lang.DoubleOpenBrakets}{Lang.Date.ToLower()}{Lang.DoubleClosedBrakets}",
                                          $"{Lang.DoubleOpenBrakets}{Lang.Score.ToLower()}{Lang.DoubleClosedBrakets}",
                                          $"{Lang.DoubleOpenBrakets}{Lang.Max_Grade.ToLower()}{Lang.DoubleClosedBrakets}",
                                          $"{Lang.DoubleOpenBrakets}{Lang.School_Name.ToLower()}{Lang.DoubleClosedBrakets}",
                                          (App.Settings.Account.Schools.FirstOrDefault(v => v.Id == ((CreateAccountForm)App.Settings.Account).SchoolId)
                                           ?? App.Settings.Account.Schools.First()).Name)
                }
            },
        };

        // On SEND the body comes from the form's first value and Schedules from the loaded keys,
        // with duplicates removed by the set. The call runs behind a progress indicator in the
        // RootDialog host.
        await App.ShowForm(materialDialog,
                           null,
                           Lang.SEND,
                           form =>
                                   App.ShowProgress(() => App.Get<DeliveryClient>().Add(new CreateDeliveryForm
                                                                                        {
                                                                                            SmsDetails =
                                                                                                new SmsDeliveryDetails
                                                                                                {
                                                                                                    Body = form
                                                                                                       .GetValuesList().FirstOrDefault()
                                                                                                       ?.ToString()
                                                                                                },
                                                                                            Schedules = schedules.Select(e => e.Key).ToHashSet()

                                                                                        }),
                                                              async error =>
                                                              {
                                                                  // A null error means the delivery was accepted, so
                                                                  // the dialog is closed; on failure it stays open so
                                                                  // the text can be resent.
                                                                  if (error == null)
                                                                  {
                                                                      App.ShowSuccess(Lang.Request_sent_successfully_);

                                                                      App.CloseForm();
                                                                  }
                                                                  else
                                                                  {
                                                                      await App.ShowError(error, false);

                                                                      // A 402 Payment Required response opens the portal's
                                                                      // SMS page in addition to showing the error.
                                                                      if (error.Status == System.Net.HttpStatusCode.PaymentRequired)
                                                                      {
                                                                          App.OpenUrl(SdkSetting.Uri.With("/portal/sms"));
                                                                      }
                                                                  }
                                                              },
                                                              null,
                                                              title,
                                                              false,
                                                              "RootDialog"),
                           Lang.CANCEL,
                           null);
    }


    public async void Refresh()
    {
        // Subscribing is what makes the ReactiveUI command run; without a view model nothing
        // happens.
        ViewModel?.RefreshDays.Execute().Subscribe();
    }

    /// <summary>
    /// Creates a fresh view model for the owner, optionally with a generation form. Assigning
    /// DataContext triggers the constructor's handler, which sets ViewModel, so this must come
    /// before StartOn and EndsOn below, which write through to it.
    /// </summary>
    public void For(ScheduleOwner owner, GenerateScheduleForm? generateScheduleForm = null)
    {
        DataContext = new ScheduleViewModel(App.Get<ScheduleClient>(), App.Get<StudentClient>(),
            App.Get<StaffClient>(), App.Get<GroupClient>(),
            owner, generateScheduleForm);

        _date_picker.SelectedDateChanged += (_, _) =>
        {
            // Converts the picked date to the Monday of its week, because DayOfWeek counts Sunday
            // as 0. For example, a Wednesday (3) moves back 3 - 1 = 2 days, while a Sunday moves
            // back 6 days to the previous Monday. EndsOn is then the following Sunday.
            StartOn = DateTimeExtensions.LocalDateTime(_date_picker.SelectedDate).DayOfWeek != DayOfWeek.Sunday
                ? DateTimeExtensions.LocalDateTime(_date_picker.SelectedDate).AddDays(-((int)DateTimeExtensions.LocalDateTime(_date_picker.SelectedDate).DayOfWeek - 1))
                : DateTimeExtensions.LocalDateTime(_date_picker.SelectedDate).AddDays(-6);
            EndsOn = StartOn.AddDays(6).EndOfDay();
        };


        // The first range is the current week computed the same way, from midnight on Monday to
        // the end of Sunday. It is set without changing the picker, so the picker's handler does
        // not fire for it.
        StartOn = (DateTime.Now.DayOfWeek != DayOfWeek.Sunday
            ? DateTime.Now.AddDays(-((int)DateTime.Now.DayOfWeek - 1))
            : DateTime.Now.AddDays(-6))
           .StartOfDay();

        EndsOn = StartOn.AddDays(6).EndOfDay();
    }

    #region IViewFor

    /// <summary>
    /// ReactiveUI reads and writes the view model through this untyped member; a value that is not
    /// a ScheduleViewModel makes the cast throw.
    /// </summary>
    object? IViewFor.ViewModel
    {
        get => ViewModel;

        set => ViewModel = (ScheduleViewModel?)value;
    }

    public ScheduleViewModel? ViewModel
    {
        get => (ScheduleViewModel?)GetValue(ViewModelProperty);

        set => SetValue(ViewModelProperty, value);
    }

    /// <summary>
    /// The dependency property behind ViewModel, so the view model can also be bound or set through
    /// WPF property metadata; it defaults to null.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(ScheduleViewModel), typeof(ScheduleView), new PropertyMetadata(null));
    #endregion

}
