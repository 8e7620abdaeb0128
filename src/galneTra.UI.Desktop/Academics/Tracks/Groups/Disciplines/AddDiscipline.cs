/*
 * Provides a form window that creates a discipline for one group or edits an existing one, with
 * the group's course carrying its requirement and weight. The constructor queues loading on the
 * dispatcher. An empty id builds a new create form around a single new course. Any other id loads
 * the discipline, picks out this group's course, and locks requirement and weight once marks
 * exist. The shared _course field links loading to Executed, which either saves the create form or
 * sends a JSON patch for the loaded model.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Academics.ViewModels.Studies.Disciplines.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using Microsoft.AspNetCore.JsonPatch;
namespace galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines;

public partial class AddDiscipline : FormBase<AddDiscipline,DisciplineClient,DisciplineModel,DisciplineCreateForm,DisciplineUpdateForm>
{
    /// <summary>
    /// Selects this group's course when editing, and is reapplied to the create form just before
    /// saving.
    /// </summary>
    private readonly Id _groupId;
    /// <summary>
    /// Course entry for this group, bound to the requirement and weight controls; in create mode it
    /// is the only entry in the form's course list.
    /// </summary>
    private CourseCreateForm _course;

    public AddDiscipline(Id groupId, Id id = default)
    {
        _groupId = groupId;
        InitializeComponent();
        this.TrackPageView();

        Title = R.Discipline;
        Description = R.Discipline_Description;

        // Runs after the constructor returns, so the form has no data context until this queued
        // work has run.
        Dispatcher.InvokeAsync(async () =>
        {
            // An empty id selects create mode; any other id loads an existing discipline for
            // editing.
            if (id.IsEmpty)
            {
                _course = new CourseCreateForm
                {
                    GroupId = groupId,
                    Weight = 1,
                    Requirement = Requirement.Optional
                };
                var form = new DisciplineCreateForm
                {
                    GroupId = groupId,
                    Courses = [_course]
                };
                _form.DataContext = form;
                _exigence.DataContext = _weight.DataContext = _course;
            }
            else
            {
                SubTitle = Lang.Editing;
                _form.DataContext = await App.Get<DisciplineClient>().ByIdAsync(id);
                // First throws InvalidOperationException if the loaded discipline has no course
                // for this group.
                _course = ((DisciplineModel)_form.DataContext).Courses.First(e => e.GroupId == groupId);
                _exigence.DataContext = _weight.DataContext = _course;
                // Requirement and weight are locked whenever any mark exists for the discipline;
                // the tooltip's placeholder is filled with a line break.
                var hasMarks = await App.Get<MarkClient>().AnyMark(((DisciplineModel)_form.DataContext).Id);
                if (hasMarks)
                {
                    _exigence.IsEnabled = _weight.IsEnabled = false;
                    _exigence.ToolTip = _weight.ToolTip=
                        string.Format(R.Cannot_edit_requirement_or_weight_because_there_are_marks_for_this_discipline__0_You_can_delete_the_discipline_and_create_a_new_one_with_the_new_requirement_or_weight_instead_,
                            Environment.NewLine);
                }
            }
        });
    }

    /// <summary>
    /// Chooses create or update by the runtime type of the form's data context set during loading.
    /// </summary>
    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        if (_form.DataContext is DisciplineCreateForm create)
        {
            // Reassigns group and course list right before saving, so the saved form always
            // carries this group's course.
            create.GroupId = _groupId;
            create.Courses = [_course];
        }
        if (_form.DataContext is DisciplineModel update)
        {
   
            // Only name, number and course list are written into the patch document.
            await App.ShowResult(() => App.GetOrDefault<DisciplineClient>()
                .PatchAsync(update.Id, model =>
                {
                    model.Replace(e => e.Name, update.Name);
                    model.Replace(e => e.Number, update.Number);
                    // The patch replaces the whole course list, including this group's edited course.
                    model.Replace(e => e.Courses, [.. update.Courses]);
                }));
        }
        else
            await Save(_form);
    }
}
