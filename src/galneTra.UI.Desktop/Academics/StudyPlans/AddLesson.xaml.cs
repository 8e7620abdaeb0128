/*
 * Builds the dialog that creates a lesson or edits one. With no lessonId, it requires a discipline
 * and a campaign, then seeds a blank form whose dates run from one year before now to one year
 * after. With a lessonId, it loads that lesson into the form. Setup runs through
 * Dispatcher.InvokeAsync, so it happens after the constructor returns. Saving is handed to the
 * base class's Save.
 */
using System.Windows;
using System.Windows.Input;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.App.Sdk.Studies;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Lessons;
using galneTra.Academics.ViewModels.Studies.Lessons.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Identifier;
using static galneTra.Platform.Standard.Lang;

namespace galneTra.UI.Desktop.Academics.StudyPlans;

public partial class AddLesson
{
    public AddLesson(Id disciplineId, Id campaignId, Id lessonId = default)
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        Title = R.Lesson;
        Description = R.Lesson_Description;

        Dispatcher.InvokeAsync(async () =>
        {
            if (lessonId.IsEmpty)
            {
                if (disciplineId.IsEmpty)
                {
                    // The form is closed before the error is awaited, so the error does not appear
                    // over a half-built dialog.
                    App.CloseForm(this);
                    await App.ShowError(R.AddLesson_Select_a_discipline);
                    return;
                }

                if (campaignId.IsEmpty)
                {
                    App.CloseForm(this);
                    await App.ShowError(R.AddLesson_Select_a_campaign);
                    return;
                }

                _form.DataContext = new LessonCreateForm
                {
                    Name = string.Empty,
                    StartOn = DateTime.Now.AddYears(-1),
                    EndsOn = DateTime.Now.AddYears(1),
                    Description = string.Empty,
                    CampaignId = campaignId,
                    DisciplineId = disciplineId
                };
            }
            else
            {
                // Editing comes from the static Lang import. In edit mode no discipline or
                // campaign check is done.
                SubTitle = Editing;
                _form.DataContext = await App.Get<LessonClient>().ByIdAsync(lessonId);
            }
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        await Save(_form);
    }
}
