/*
 * Shows one mark in a WPF control, lets the user edit its score and description, and saves those
 * edits on its own. Callers bind Value and GradingSystem, which are copied into Mark and Grading.
 * Once both are set, a load copies the mark's fields into the bound properties, turning the score
 * into a grading key for the Alpha representation. Debounced user edits then run a reactive save
 * command. It turns the key back into a stored value, saves a trimmed copy through MarkClient and
 * keeps the returned Id. A failed save reloads the server's copy, and a click handler sends the
 * student an SMS about the mark.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Evaluations.Marks.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Portal;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Communication.Deliveries.Details;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Portal.ViewModels.Definitions;
using MaterialForms;
using ReactiveUI;
using Humanizer;
using galneTra.Academics.Models.Deliveries;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.Academics.ViewModels.Studies.Disciplines.Forms;
using galneTra.Academics.ViewModels.Branches.GradingSystems.Forms;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Disciplines;

#endregion

#pragma warning disable MVVMTK0045

namespace galneTra.UI.Desktop.Academics.Schedules;

[ObservableObject]
public partial class MarkingItem : UserControl, IViewFor
{
    #region Fields

    [ObservableProperty] private string? _color;
    [ObservableProperty] private string? _description;
    [ObservableProperty] private string? _fullName;
    [ObservableProperty] private GradingSystemModel? _grading;
    [ObservableProperty] private MarkModel? _mark;
    [ObservableProperty] private Id? _photoId;
    /// <summary>
    /// For the Alpha representation this holds a key of GradingSystem.Values rather than the stored
    /// score.
    /// </summary>
    [ObservableProperty] private double _score;
    /// <summary>
    /// This is cleared only at the end of a load, so a control whose Mark and Grading are never
    /// both set never saves.
    /// </summary>
    private bool _updating = true;
    /// <summary>
    /// This counts loads. Each edit is paired with it, so an edit equal to the last pair sent
    /// before a reload still counts as new and is saved.
    /// </summary>
    private int _loads;

    #endregion

    #region Ctor

    public MarkingItem()
    {
        InitializeComponent();

        // Only _view gets this control as DataContext; the control's own DataContext is not set
        // here.
        _view.DataContext = this;

        // This reruns whenever Mark or Grading changes while both are non-null; only the mark half
        // of the tuple is used.
        this.WhenAnyValue(e => e.Mark, e => e.Grading)
            .Where(e => e is { Item1: not null, Item2: not null })
            .Select(e => e)
            .Subscribe(e =>
            {
                _updating = true;
                _loads++;

                var (mark, _) = e;

                PhotoId = mark.PhotoId;
                FullName = mark.FullName;
                Color = mark.Color;
                Description = mark.Description;

                // The check reads the GradingSystem dependency property; for any other
                // representation the stored score is shown unchanged.
                if (GradingSystem is { Representation: GradeRepresentation.Alpha })
                {
                    // This takes the key of the first entry whose value lies within Precision of
                    // the score. For example, with Precision 0.01, an entry keyed 4 holding 14.0
                    // matches 14.004 and gives Score 4. If nothing matches, the default pair gives
                    // 0.
                    Score = GradingSystem.Values.FirstOrDefault(v =>
                        Math.Abs(v.Value.Value - mark.Score) < GradingSystem.Precision).Key;
                }
                else
                {
                    Score = mark.Score;
                }

                _mark.Reset();
                _updating = false;
            });

        // The command writes the current Score and Description onto the same mark instance the
        // control holds, then saves. It can run only while Mark is set.
        var command = ReactiveCommand.CreateFromTask(async () =>
            {
                var score = _score;

                // An exact key lookup turns an Alpha key back into its stored value, so key 4
                // becomes 14.0. A score that is not a key is saved as it is.
                if (_grading.Representation == GradeRepresentation.Alpha
                    && _grading.Values.TryGetValue(score, out var result))
                {
                    score = result.Value;
                }

                _mark.Score = score;
                _mark.Description = _description;

                // The record copy sent to the server has GradingSystem and Discipline cleared,
                // while the mark the control keeps still has them.
                var model = await App.Get<MarkClient>().SaveAsync(_mark with
                {
                    GradingSystem = null,
                    Discipline = null,
                });

                // The returned Id lets the error handler reload this mark; while the Id is still
                // empty, a failed save reloads nothing.
                _mark.Id = model.Id;
                _mark.Reset();
            },
            this.WhenAnyValue(e => e.Mark).Select(e => e is not null));

        // Errors are handled on the main thread because recovery writes Mark, which drives bound
        // properties.
        command
            .ThrownExceptions
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(async _ =>
            {
                // A mark that was never saved keeps the values as typed.
                if (!_mark.Id.IsEmpty)
                {
                    var model = await App.GetOrDefault<MarkClient>().ByIdAsync(_mark.Id).NoThrow();

                    // If the fetch gives no model, the values that failed to save stay on screen.
                    if (model is not null)
                    {
                        _mark.Score = model.Score;
                        _mark.Description = model.Description;

                        // Reassigning the mark reruns the load, so the bound fields show the
                        // server's values without starting a save.
                        var mark = _mark;
                        Mark = null;
                        Mark = mark;
                    }
                }
            });

        // Only user edits reach the save: while _updating is true (set at construction and while a
        // mark is being loaded) changes to Score and Description are dropped. After a 500 ms pause
        // the latest pair is compared with the last pair sent since the mark was loaded, so a repeat
        // is not saved again.
        this.WhenAnyValue(e => e.Score, e => e.Description)
            .Where(_ => !_updating)
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.TaskpoolScheduler)
            .Select(pair => (pair, _loads))
            .DistinctUntilChanged()
            .Select(_ => Unit.Default)
            .InvokeCommand(command);
    }

    #endregion

    #region Methods

    #region Event Delegates

    /// <summary>
    /// This is an async void WPF click handler: it opens a dialog prefilled with a message about
    /// this mark and sends it to the mark's student as a delivery batch.
    /// </summary>
    private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        // If the student lookup gives nothing, the click ends with no dialog.
        if (await App.Get<StudentClient>().ByIdAsync(Mark.StudentId).NoThrow() is not { } student)
        {
            return;
        }

        var dialog = new MaterialDialog { Title = string.Format(R.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName) };

        // The single text field starts from a template with the first name, the lower-cased
        // discipline and activity names cut to 25 characters by Humanizer, the exam date, the
        // stored score against GradingSystem.Max and the organization name.
        dialog.Form = new MaterialForm
        {
            new StringSchema
            {
                Key = "Text",
                IconVisibility = Visibility.Collapsed,
                Validation = value =>
                {
                    if (value.IsEmpty())
                    {
                        return R.Value_is_required_;
                    }

                    // An empty value fails first with the required message; a value of 161
                    // characters then fails the length check, while one of 160 passes.
                    const int maxSmsLength = 160;

                    if (value.Length > maxSmsLength)
                    {
                        return string.Format(R.The_max_length_for_sms_is__0__characters, maxSmsLength);
                    }

                    // A null result means the value is valid.
                    return null;
                },
                IsMultiLine = true,
                Value = string.Format(R.Student_Marks_Send_Sms_Template,
                    student.Account.FirstName,
                    Mark.Discipline.Name.ToLower().Truncate(25),
                    Mark.Schedule.Activity.Name.ToLower().Truncate(25), Mark.ExamDate,
                    Mark.Score, GradingSystem.Max, App.Settings.Workspace.Account.Organization.Name)
            }
        };

        // App.CloseForm is called only after a successful send, so after an error the dialog is
        // not closed by this code.
        await App.ShowForm(dialog,
            null, R.SEND,
            form =>
            {
                // The batch targets only this student; the body is the first form value as text,
                // or null when the form has none.
                App.ShowProgress(() => App.Get<DeliveryBatchClient>().Add(new DeliveryBatchCreateForm
                {
                    SmsDetails = new SmsDeliveryDetails { Body = form.GetValuesList().FirstOrDefault()?.ToString() },
                    Students = [student.Id]
                }), async error =>
                {
                    if (error is null)
                    {
                        App.ShowSuccess(string.Format(R.Sms_sent_to__0__successfully_, student.Account.FullName));
                        App.CloseForm();
                    }
                    else
                    {
                        await App.ShowError(error);

                        // A Payment Required reply opens the SMS page after the error has been
                        // shown.
                        if (error.Status == HttpStatusCode.PaymentRequired)
                        {
                            App.OpenUrl(SdkSetting.SmsPage);
                        }
                    }
                }, null, string.Format(R.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName));
            },
            R.CANCEL);
    }

    #endregion

    #endregion

    #region Properties

    #region Value

    /// <summary>
    /// A value bound here is forwarded to Mark, which starts a load once Grading is also set. A
    /// null value is ignored, so clearing Value leaves the last mark in place.
    /// </summary>
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value),
        typeof(MarkModel),
        typeof(MarkingItem),
        new PropertyMetadata(null, (o, args) =>
        {
            var sender = (MarkingItem)o;

            if (args.NewValue is MarkModel mark)
            {
                sender.Mark = mark;
            }
        }));

    public MarkModel Value
    {
        get => (MarkModel)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    #endregion

    #region GradingSystem

    /// <summary>
    /// This works like Value: a non-null grading system is copied into Grading, and null leaves
    /// Grading unchanged.
    /// </summary>
    public static readonly DependencyProperty GradingSystemProperty = DependencyProperty.Register(nameof(GradingSystem),
        typeof(GradingSystemModel),
        typeof(MarkingItem),
        new PropertyMetadata(null, (o, args) =>
        {
            var sender = (MarkingItem)o;

            if (args.NewValue is GradingSystemModel grading)
            {
                sender.Grading = grading;
            }
        }));

    public GradingSystemModel GradingSystem
    {
        get => (GradingSystemModel)GetValue(GradingSystemProperty);
        set => SetValue(GradingSystemProperty, value);
    }

    #endregion

    #region ViewModel

    /// <summary>
    /// The control acts as its own view model, and any value assigned here is discarded.
    /// </summary>
    public object ViewModel {
        get => this;
        // ReSharper disable once ValueParameterNotUsed
        set { }
    }

    #endregion

    #endregion
}

#pragma warning restore MVVMTK0045
