/*
 * Lists the marks of one scheduled assessment and handles each row's remark edits and the SMS menu
 * action. The view model is created on a visibility change and gets the EventId kept in _eventId,
 * because EventId can be set before any view model exists. Remark edits are copied into the view
 * model's Score, Description and StudentId. The SMS action loads the student, fills in a message
 * of at most 160 characters and posts it as a delivery.
 */
using System;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Humanizer;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Cms;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Requests.Filters;
using galneTra.Platform.ViewModels.Evaluations.Marks;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Portal.Standard;
using galneTra.UI.Desktop.ViewModels;
using MaterialForms;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schedules;

/// <summary>
/// Interaction logic for MarkingView.xaml
/// </summary>
public partial class MarkingView : IViewFor<MarkingViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel),
        typeof(MarkingViewModel), typeof(MarkingView), new PropertyMetadata(null));
    private bool _isReady;
    private Id _eventId;

    public MarkingView()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        // Setting DataContext in the visibility handler passes through here, so ViewModel always
        // follows DataContext, and any other DataContext type sets it to null.
        DataContextChanged += (_, _) => { ViewModel = DataContext as MarkingViewModel; };
        IsVisibleChanged += (_, _) =>
        {
            // After a change finds the control visible, _isReady stops later changes from creating
            // another view model and repeating the bindings.
            if (_isReady)
                return;
            if (IsVisible)
                _isReady = true;
            // The new view model is seeded with the EventId stored before it existed.
            DataContext = new MarkingViewModel
            {
                EventId = _eventId
            };

            // The bindings are set up only after a view model has been assigned.
            this.OneWayBind(ViewModel, e => e.Items, v => v._note_list.ItemsSource);
            this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);
        };
    }

    public Id EventId
    {
        set
        {
            // Until the first visible change ViewModel is null, so only the field keeps the value.
            if (ViewModel != null)
                ViewModel.EventId = value;
            _eventId = value;
        }
    }

    /// <summary>
    /// The TextBox binding is OneWay, so an edit never reaches the MarkModel itself. This handler
    /// copies the row's values into the view model on every keystroke and ignores edits until a
    /// grading system is loaded.
    /// </summary>
    private void Description_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        var model = (sender as FrameworkElement)?.DataContext as MarkModel;
        if (model == null || ViewModel == null || ViewModel.GradingSystem == null)
            return;

        ViewModel.Score = model.Score;
        ViewModel.Description = (sender as TextBox)?.Text;
        ViewModel.StudentId = model.StudentId;
    }

    private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this, nameof(Send_Sms_OnClick));
        // The ContextMenu is a shared resource. PlacementTarget is the row's Border that opened
        // it, and its DataContext is that row's MarkModel.
        var contextMenu = ((sender as MenuItem)?.Parent as ContextMenu);
        var model = (contextMenu?.PlacementTarget as FrameworkElement)?.DataContext as MarkModel;
        if (model == null)
            return;
        var student = await App.Get<StudentClient>().ByIdAsync(model.StudentId);
        var dialog = new MaterialDialog
        {
            Title = string.Format(Lang.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName)
        };
        var form = new MaterialForm();
        // The validation rejects an empty text and any text over 160 characters, so a
        // 161-character message fails. The prefilled text lowercases the discipline and activity
        // names and truncates each to 25 characters.
        form.Add(new StringSchema
        {
            Key = "Text",
            IconVisibility = Visibility.Collapsed,
            Validation = (value) => value.IsEmpty()
                ? Lang.Value_is_required_
                : value.Length > 160
                    ? string.Format(Lang.The_max_length_for_sms_is__0__characters, 160)
                    : null,
            IsMultiLine = true,
            Value = string.Format(Lang.Student_Marks_Send_Sms_Template, student.Account.FirstName,
                   model.Discipline.Name.ToLower().Truncate(25), model.ActivityName.ToLower().Truncate(25),
                   model.ExamDate, model.Score, ViewModel?.GradingSystem.Max,
                   App.Settings.Account.Schools.First().Name)
        });
        dialog.Form = form;
        // SEND posts one SMS delivery to this student only, with the form's first value as the
        // body. The callback below receives the outcome.
        await App.ShowForm(dialog, null, Lang.SEND,
            (form) => App.ShowProgress(async () => await (App.Get<DeliveryClient>()).Add(new CreateDeliveryForm
            {
                SmsDetails = new()
                {
                    Body = form.GetValuesList().FirstOrDefault()?.ToString()
                },
                Students = new()
                {
                    student.Id
                }
            }),
                    async (error) =>
                    {
                        // A null error means the delivery succeeded: confirm it and close the
                        // form.
                        if (error == null)
                        {
                            App.ShowSuccess(string.Format(Lang.Sms_sent_to__0__successfully_, student.Account.FullName));
                            App.CloseForm();
                            return;
                        }

                        await App.ShowError(error);
                        // When payment is required, the error is shown first and then the portal's
                        // SMS credit page opens.
                        if (error.Status == HttpStatusCode.PaymentRequired)
                            App.OpenUrl(SdkSetting.Uri.With("/portal/sms"));
                    }, null,
                    string.Format(Lang.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName),
                    false, "RootDialog"),
            Lang.CANCEL, null);
    }

    public void Refresh()
    {
        // Does nothing until a view model has been created.
        ViewModel?.Refresh();
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // A value that is not a MarkingViewModel throws an InvalidCastException.
        set => ViewModel = (MarkingViewModel)value;
    }

    public MarkingViewModel ViewModel
    {
        // The property is backed by a dependency property, so WPF can track changes to it.
        get => (MarkingViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
