/*
 * Edits one subject as seen from a single group. The constructor defers its loading to the
 * dispatcher and builds either a blank create form or the stored subject. Either way, the
 * requirement and coefficient controls are bound to the one course entry that belongs to this
 * group. When any mark exists, those two controls are locked. Executed then sends that course back
 * with the subject, through a create or a patch.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Admissions.Enums;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Request;
using galneTra.Platform.ViewModels.Studies.Courses.Forms;
using galneTra.Platform.ViewModels.Studies.Disciplines;
using galneTra.Platform.ViewModels.Studies.Disciplines.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.Extensions;

namespace galneTra.UI.Desktop.Views.Pedagogy.Disciplines;

/// <summary>
///     Logique d'interaction pour AddDiscipline.xaml
/// </summary>
public partial class AddDiscipline
{
    private readonly Id _groupId;
    /// <summary>
    /// Assigned only inside the deferred load, so until that runs it holds nothing; both
    /// requirement and coefficient controls edit this object directly.
    /// </summary>
    private CreateCourseForm _course = null!;

    /// <summary>
    /// An empty id means a new subject; any other id loads that subject for editing.
    /// </summary>
    public AddDiscipline(Id groupId, Id id = new())
    {
        _groupId = groupId;
        InitializeComponent();

        //Event
        Tracky.TrackPageView(this);

        Dispatcher.InvokeAsync(async () =>
        {
            Title = Lang.Discipline;

            _exigence.ItemsSource = Wpf.GetAllValuesAndDescriptions<Requirement>();

            if (id.IsEmpty)
            {
                // New subjects start with one course for this group, requirement Oblique and
                // coefficient 1.
                _course = new CreateCourseForm { GroupId = groupId, Requirement = Requirement.Oblique, Coefficient = 1 };

                _form.DataContext = new CreateDisciplineForm { GroupId = groupId, Courses = [_course] };

                _exigence.DataContext = _coefficient.DataContext = _course;
            }
            else
            {
                SubTitle = Lang.Editing;

                DisciplineModel discipline = await App.Get<DisciplineClient>().ByIdAsync(id);

                _form.DataContext = discipline;

                // First throws if the loaded subject has no course for this group, which ends the
                // deferred load before the controls are bound.
                _course = discipline.Courses.First(e => e.GroupId == groupId);

                _exigence.DataContext = _coefficient.DataContext = _course;

                //Note: Si une composante de la matiere a une note, alors on ne pourrait plus changer l'exigence
                if (await App.Get<MarkClient>().AnyMark(discipline.Id))
                {
                    // Only these two controls are locked; name and number stay editable even when
                    // marks exist.
                    _exigence.IsEnabled = _coefficient.IsEnabled = false;

                    _exigence.ToolTip = _coefficient.ToolTip =
                        string.Format(Lang.Cannot_edit_requirement_or_coefficient_because_there_are_marks_for_this_discipline__0_You_can_delete_the_discipline_and_create_a_new_one_with_the_new_requirement_or_coefficient_instead_, Environment.NewLine);
                }
            }
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        // The group and course are reassigned before saving so the create form carries the latest
        // edits made through the course controls.
        if ((_form.DataContext as CreateDisciplineForm) is { } createSessionForm)
        {
            createSessionForm.GroupId = _groupId;
            createSessionForm.Courses = [_course];
        }

        if (_form.DataContext is DisciplineModel discipline)
        {
            await App.ShowResult(async () => await App.GetOrDefault<DisciplineClient>().PatchAsync(discipline.Id, model =>
            {
                model.Replace(e => e.Name, discipline.Name);
                model.Replace(e => e.Number, discipline.Number);
                // The patch replaces the course list with a list holding only this group's course.
                model.Replace(e => e.Courses, [_course]);
            }));
        }
        else
        {
            await Save<DisciplineClient, DisciplineModel, CreateDisciplineForm, UpdateDisciplineForm>(_form);
        }
    }
}
