/*
 * Design-time study data: settable lists of day schedules, track groups, lessons, classes,
 * buildings and activities, all left unset here for designers or previews to fill.
 */
using System.ComponentModel;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Campus.Buildings;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Classes;
using galneTra.Academics.ViewModels.Studies.Lessons;

namespace galneTra.UI.Desktop.DesignData;

[Localizable(false)]
internal class StudyData
{
    public List<DaySchedule> Schedules { get; set; }
    public List<TrackGroupsModel> Tracks { get; set; }
    public List<LessonModel> Lessons { get; set; }
    public List<ClassModel> Classes { get; set; }
    public List<BuildingModel> Buildings { get; set; }
    public List<ActivityModel> Activities { get; set; }
}
