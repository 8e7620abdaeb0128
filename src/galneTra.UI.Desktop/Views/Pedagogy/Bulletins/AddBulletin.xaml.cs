/*
 * Previews and prints report cards for a list of enrolments. The first enrolment drives the
 * on-screen preview, and all of them are printed at export. The constructor streams the campaign's
 * terms and keeps only the started ones. It then fills the subject and activity lists and loads
 * campaign, group, grading system, student, logo and school in one batch to configure a shared
 * BulletinBuilder. Marks for the chosen term are cached in _marks; when the term, subject or
 * activity selection changes, they are filtered by the two selected-id sets, given to the builder
 * with a fresh rank, and rendered, while Executed adds every enrolment before a single export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Shared;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Terms;
using galneTra.Platform.ViewModels.Evaluations.Marks;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.ViewModels.Studies.Courses;
using galneTra.Platform.WPF.Export.Pdf.Study;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using Humanizer;
using Humanizer.Localisation;
using MaterialForms.Tasks;

namespace galneTra.UI.Desktop.Views.Pedagogy.Bulletins;

public partial class AddBulletin : FormBase<AddBulletin>
{
    /// <summary>
    /// Drives the preview: its student, group, campaign and marks are what the screen shows.
    /// </summary>
    private readonly EnrollmentModel _enrollment;
    /// <summary>
    /// Every enrolment printed by Executed; when the list passed in is null or empty, the
    /// constructor closes the form and leaves both fields null.
    /// </summary>
    private readonly List<EnrollmentModel> _enrollments;

    /// <summary>
    /// Shared by preview and export, and null until the batch load completes, which is why most
    /// callers reach it through ?.
    /// </summary>
    private BulletinBuilder  _bulletinBuilder;
    private CampaignModel    _campaign;
    /// <summary>
    /// Marks of _enrollment within _term's dates, unfiltered; FilterMarks reapplies the selections
    /// to this cache instead of fetching again.
    /// </summary>
    private List<MarkModel>  _marks;
    private StudentModel     _student;
    /// <summary>
    /// Collects every term while they stream in, then is replaced by only the started terms sorted
    /// by EndsOn ascending.
    /// </summary>
    private List<TermModel>  _allTerms       = new();
    /// <summary>
    /// Kept in step with the activity list's selection; a mark is shown only if its ActivityId is
    /// here and its DisciplineId is in _selectedDisciplines.
    /// </summary>
    private readonly HashSet<Id> _selectedActivities  = new();
    private readonly HashSet<Id> _selectedDisciplines = new();

    /// <summary>
    /// Bounds every mark and rank request by its dates; stays null until the first term is chosen
    /// or loaded.
    /// </summary>
    private TermModel _term;
    
    public AddBulletin(List<EnrollmentModel> enrollments)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        if (enrollments == null || enrollments.Count == 0)
        {
            App.ShowAlert(Lang.No_student_found);
            App.CloseForm(this);

            return;
        }

        _enrollment  = enrollments.First();
        _enrollments = enrollments;

        Title = Lang.Student_Report_Card;

        _state.UxState = UxState.Loading;

        App.Run(
            () => App.Get<CampaignClient>()
                     .Terms(_enrollment.CampaignId),
            term =>
            {
                // Called once per streamed term, so the started-term check has to wait for the
                // completion callback below.
                _allTerms.Add(term);
            },
            () =>
            {
                // With no started term there is nothing to show, so it names the earliest upcoming
                // term, or asks for terms when there are none, and closes the form.
                if (!_allTerms.Where(e => e.StartOn <= DateTime.Now).Any())
                {
                    var nextTerm = _allTerms.OrderBy(e => e.StartOn).FirstOrDefault();

                    var text1 = string.Format(Lang.There_isn_t_any__0__term_that_is_started_, _campaign?.Name);
                    var text2 = nextTerm == null ? string.Format(Lang.Please_add_terms_to__0__first_, _campaign?.Name) : $"{Environment.NewLine}{string.Format(Lang.The_term__0__starts__1__, nextTerm.Name, nextTerm.StartOn.GetValueOrDefault().Humanize())}";

                    App.ShowError(text1 + text2);
                    App.CloseForm(this);

                    return;
                }

                // Example: terms ending in December, March and June, with June's not yet started,
                // leave December then March.
                _allTerms = _allTerms.Where(e => e.StartOn <= DateTime.Now)
                                     .OrderBy(e => e.EndsOn)
                                     .ToList();

                _terms.ItemsSource = _allTerms.ToObservableDictionary(e => (object) e.Id, e => e.Name);

                App.Run(_activities,
                        () => App.Get<ActivityClient>()
                                 .All(App.Settings.Account.SchoolId),
                        null,
                        null,
                        null,
                        () =>
                        {
                            // SelectAll raises Activities_OnSelectionChanged with every item
                            // added, so the filter starts out including all activities.
                            _activities.SelectAll();
                        },
                        null);

                App.Run(_subjects,
                        () => App.Get<CourseClient>()
                                 .Query(_enrollment.GroupId),
                        null,
                        null,
                        null,
                        () =>
                        {
                            _subjects.SelectAll();
                        },
                        null);

                // The six results arrive together and are deconstructed in the same order as these
                // lambdas, so the two lists must be reordered together.
                App.Run(() => App.Get<CampaignClient>()
                                 .ByIdAsync(_enrollment.CampaignId),
                        () => App.Get<GroupClient>()
                                 .ByIdAsync(_enrollment.GroupId),
                        () => App.Get<GradingSystemClient>()
                                 .Get(e => { e.GroupId = _enrollment.GroupId; }),
                        () => App.Get<StudentClient>()
                                 .ByIdAsync(_enrollment.StudentId),
                        () => App.Get<FileClient>()
                                 .Download(App.Settings.Account.Schools.First(e => e.Id == App.Settings.Account.SchoolId)
                                              .LogoId),
                        () => App.Get<SchoolClient>()
                                 .ByIdAsync(App.Settings.Account.SchoolId),
                        async result =>
                        {
                            (_campaign, var group, var gradingSystem, _student, var logo, var school) = result;

                            SubTitle = _student.Account.FullName;

                            // Each With adds one piece of context; LoadMarks adds the term, and
                            // FilterMarks and Executed add students, marks and ranks.
                            _bulletinBuilder = App.Get<BulletinBuilder>()
                                                  .With(school)
                                                  .With(group)
                                                  .With(gradingSystem)
                                                  .With(logo);

                            // _term is chosen in Terms_OnSelectionChanged; if no selection event
                            // has fired yet, the term ending last is loaded.
                            await LoadMarks(_term ?? _allTerms.OrderByDescending(e => e.EndsOn).FirstOrDefault());
                        });
            },
            onError: null);
    }

    /// <summary>
    /// Builds the preview image on the thread pool, then swaps it into _bulletin_image on the
    /// dispatcher; being async void, it cannot be awaited, so each toggle starts its own render.
    /// </summary>
    private async void Render()
    {
        await Task.Run(() =>
                       {
                           var imageBytes = _bulletinBuilder?.GetImage();

                           Dispatcher.InvokeAsync(() =>
                           {
                               try
                               {
                                   // A missing builder and an empty image both end here with the
                                   // No data text.
                                   if (imageBytes == null || imageBytes.Length == 0)
                                   {
                                       _bulletin_image.Source = null;
                                       _state.TitleText       = Lang.No_data;
                                       _state.UxState         = UxState.Error;

                                       return;
                                   }

                                   var bitmap = new System.Windows.Media.Imaging.BitmapImage();

                                   bitmap.BeginInit();
                                   bitmap.StreamSource = new MemoryStream(imageBytes);
                                   bitmap.EndInit();

                                   _bulletin_image.Source = bitmap;
                                   _state.TitleText       = string.Empty;
                                   _state.UxState         = UxState.None;
                               }
                               catch (Exception e)
                               {
                                   // Decoding failures show the exception message and use the
                                   // Empty state instead of Error.
                                   Loggy.Log(e);

                                   _bulletin_image.Source = null;
                                   _state.TitleText       = e.Message;
                                   _state.UxState         = UxState.Empty;
                               }
                           });
                       });
    }

    /// <summary>
    /// For each enrolment it requests the rank and the term's marks, keeps marks in the selected
    /// subjects and activities, and adds the student to the builder; one Export then covers all of
    /// them. The dialog title spells the count with Humanizer, so 3 becomes "three".
    /// </summary>
    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        App.ShowProgress(async controller =>
        {
            try
            {
                foreach (var enrollment in _enrollments)
                {
                    // The maximum passed below is the enrolment count, so three enrolments step
                    // the bar 1, 2, 3.
                    controller.Progress++;

                    await CalculateRank(enrollment.Id);

                    // Marks are fetched per enrolment here because _marks only holds the first
                    // enrolment's marks.
                    _bulletinBuilder.Add(await App.Get<StudentClient>()
                                                  .ByIdAsync(enrollment.StudentId),
                                         (await App.Get<MarkClient>()
                                                   .All(enrollment.Id, e =>
                                                   {
                                                       e.StartOn = _term.StartOn.GetValueOrDefault();
                                                   }, e =>
                                                   {
                                                       e.EndsOn = _term.EndsOn.GetValueOrDefault();
                                                   })
                                                   .ToListAsync())
                                         .Where(v => _selectedDisciplines.Contains(v.DisciplineId) && _selectedActivities.Contains(v.ActivityId))
                                         .ToList());
                }

                _bulletinBuilder?.Export();

                App.ShowToast(Lang.Marks_exported_successfully_);
            }
            catch (Platform.Standard.Models.Error error)
            {
                await App.ShowError(error);
            }
            catch (Exception e)
            {
                Loggy.Log(e);

                await App.ShowError(e.Message);
            }

            // Reached after success and after either error branch, so the form closes in every
            // case.
            App.CloseForm(this);
        }, null, string.Format(Lang.Printing__0__report_cards____, _enrollments.Count()
                                                                                 .ToWords()), null, null, false, _enrollments.Count(), "_form_dialog");
    }

    /// <summary>
    /// The first call picks a default term, the one ending last; every call looks up the selected
    /// id in _allTerms and reloads, falling back to _term with no selection, and an unmatched id
    /// sends null to LoadMarks, which sets Error.
    /// </summary>
    private async void Terms_OnSelectionChanged(object sender, EventArgs arg)
    {
        Tracky.TrackClick(this);

        if (_term == null)
            _term = _allTerms.OrderByDescending(e => e.EndsOn)
                             .FirstOrDefault();

        await LoadMarks(_terms.SelectedValue == null ? _term : _allTerms.FirstOrDefault(v => v.Id == (Id) _terms.SelectedValue.ToString()));
    }

    /// <summary>
    /// All four checkbox handlers pass the box's state to the builder and re-render; IsChecked ==
    /// true turns an indeterminate null into false.
    /// </summary>
    private void Show_Background_Graphics_OnChecked(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        _bulletinBuilder?.ShowBackgroundGraphics(((CheckBox) sender).IsChecked == true);
        Render();
    }

    private void Show_School_Logo_OnChecked(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        _bulletinBuilder?.ShowSchoolLogo(((CheckBox) sender).IsChecked == true);
        Render();
    }

    private void Show_Footer_OnChecked(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        _bulletinBuilder?.ShowFooter(((CheckBox) sender).IsChecked == true);
        Render();
    }

    private void Show_QrCode_OnChecked(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        _bulletinBuilder?.ShowQrCode(((CheckBox) sender).IsChecked == true);
        Render();
    }

    /// <summary>
    /// Selections are stored as discipline ids, because marks are matched on DisciplineId, and are
    /// updated from the event's added and removed items, not rebuilt from the list.
    /// </summary>
    private async void Subjects_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        Tracky.TrackClick(this);

        // Stops the routed event from bubbling to handlers on parent elements.
        e.Handled = true;

        foreach (var c in e.AddedItems.OfType<CourseModel>())
            _selectedDisciplines.Add(c.DisciplineId);

        foreach (var c in e.RemovedItems.OfType<CourseModel>())
            _selectedDisciplines.Remove(c.DisciplineId);

        await FilterMarks();
    }

    /// <summary>
    /// Works like the subject handler but keys on the activity's own Id.
    /// </summary>
    private async void Activities_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        Tracky.TrackClick(this);

        e.Handled = true;

        foreach (var a in e.AddedItems.OfType<ActivityModel>())
            _selectedActivities.Add(a.Id);

        foreach (var a in e.RemovedItems.OfType<ActivityModel>())
            _selectedActivities.Remove(a.Id);

        await FilterMarks();
    }

    /// <summary>
    /// Does nothing until the batch load has set student and builder, so selection events raised
    /// while the lists fill only update the id sets. When _marks is still null the builder receives
    /// a null list.
    /// </summary>
    private async Task FilterMarks()
    {
        if (_student != null && _bulletinBuilder != null && _enrollment != null)
        {
            _bulletinBuilder.Add(_student, _marks?.Where(e => _selectedDisciplines.Contains(e.DisciplineId) && _selectedActivities.Contains(e.ActivityId))
                                                 .ToList());

            // Rank is recomputed because it depends on the same subject and activity selections.
            await CalculateRank(_enrollment.Id);

            Render();
        }
    }

    private async Task LoadMarks(TermModel term)
    {
        try
        {
            if (term == null)
            {
                Dispatcher.InvokeAsync(() => _state.UxState = UxState.Error);

                return;
            }

            // State changes go through the dispatcher because, after the ConfigureAwait(false)
            // await below, this method continues off the UI thread.
            Dispatcher.InvokeAsync(() => _state.UxState = UxState.Loading);

            _term = term;

            // The term object is changed in place, so the matching entry in _allTerms carries the
            // campaign too.
            _term.Campaign = _campaign;

            _bulletinBuilder?.With(_term);

            _marks = await App.Get<MarkClient>()
                              .All(_enrollment.Id, e =>
                              {
                                  // A term with no start or end date sends DateTime.MinValue for
                                  // that bound.
                                  e.StartOn = _term.StartOn.GetValueOrDefault();
                              }, e =>
                              {
                                  e.EndsOn = _term.EndsOn.GetValueOrDefault();
                              })
                              .ToListAsync()
                              .ConfigureAwait(false);

            await Dispatcher.InvokeAsync(() => FilterMarks()).Task.Unwrap();
        }
        catch (Exception e)
        {
            // Failures are logged and shown with the Error state.
            Loggy.Log(e);

            Dispatcher.InvokeAsync(() =>
            {
                _state.TitleText = e.Message;
                _state.UxState   = UxState.Error;
            });
        }
    }

    /// <summary>
    /// Adds the enrolment's rank over the selected disciplines and activities within the term's
    /// dates, and does nothing without a term. The sets are copied to arrays at call time; errors
    /// are logged and swallowed, so a failed rank never stops the export loop.
    /// </summary>
    private async Task CalculateRank(Id enrollmentId)
    {
        try
        {
            if (_term != null)
                _bulletinBuilder?.Add(await App.Get<MarkClient>()
                                               .Rank(enrollmentId, _selectedDisciplines.ToArray(), _selectedActivities.ToArray(), e =>
                                               {
                                                   e.StartOn = _term.StartOn.GetValueOrDefault();
                                               }, e =>
                                               {
                                                   e.EndsOn = _term.EndsOn.GetValueOrDefault();
                                               })
                                               .ConfigureAwait(false));
        }
        catch (Exception e)
        {
            Loggy.Log(e);
        }
    }
}
