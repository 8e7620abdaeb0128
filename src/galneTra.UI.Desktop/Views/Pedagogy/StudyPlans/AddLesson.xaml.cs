/*
 * Shows the lesson form in create or edit mode. With no lesson id, it builds a blank
 * CreateLessonForm for the given discipline and campaign. Otherwise it loads the stored
 * LessonModel through LessonClient. Whichever object ends up as _form's DataContext is what the
 * base Save receives when the form's command executes.
 */
#region

using System.Windows;
using System.Windows.Input;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.ViewModels.Studies.Lessons;
using galneTra.Platform.ViewModels.Studies.Lessons.Forms;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Platform.Geo.Standard;
using galneTra.UI.Desktop.Components.Base;

#endregion

namespace galneTra.UI.Desktop.Views.Pedagogy.StudyPlans;

public partial class AddLesson : FormBase<AddLesson>
{
    public AddLesson(Id disciplineId, Id campaignId, Id lessonId = default)
    {
        InitializeComponent();
        this.TrackPageView();
        
        // Queued on the dispatcher, so this runs after the constructor returns and the awaited
        // load or error happens on the UI thread.
        Dispatcher.InvokeAsync(async () =>
        {
            Title = Lang.Lesson;
            
            if (lessonId.IsEmpty)
            {
                if (disciplineId.IsEmpty)
                {
                    // Create mode needs both ids. The form is closed before the error is shown,
                    // and returning here skips the campaign check.
                    App.CloseForm(this);
                    await App.ShowError(Lang.AddLesson_Select_a_discipline);
                    
                    return;
                }
                
                if (campaignId.IsEmpty)
                    {
                        App.CloseForm(this);
                        await App.ShowError(Lang.AddLesson_Select_a_campaign);
                        
                        return;
                    }
                
                // The dates default to a window from one year before to one year after the moment
                // the form opens, two years in total.
                _form.DataContext = new CreateLessonForm
                {
                    Name = string.Empty,
                    StartOn = DateTime.Now.AddYears(-1),
                    EndsOn = DateTime.Now.AddYears(1),
                    Description = string.Empty,
                    CampaignId = campaignId,
                    DisciplineId = disciplineId
                };
                
                return;
            }
            
            SubTitle = Lang.Editing;
                    _form.DataContext = await App.Get<LessonClient>().ByIdAsync(lessonId);
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
        => await Save<LessonClient, LessonModel, CreateLessonForm, UpdateLessonForm>(_form);
}
