/*
 * Display model for a study track: it builds on the creation form and adds staff, student, group
 * and subject counts, the resolved education system, groups and entrance rules.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Models.Schedules.PlanEvents;
using galneTra.Platform.ViewModels.Admissions.EntranceRules;
using galneTra.Platform.ViewModels.Branches.EducationSystems;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.Tracks.Forms;

namespace galneTra.Platform.ViewModels.Branches.Tracks;

/// <summary>
/// EducationSystem and Groups hide the form's properties with new, so code holding a
/// CreateTrackForm reference reads the form-typed values, not these.
/// </summary>
public record TrackModel : CreateTrackForm
{
   
    public int StaffsCount { get; set; }
    
    /// <summary>
    /// Количество студентов на поток.
    /// </summary>
    public int StudentsCount { get; set; }
    /// <summary>
    /// Количество групп на поток.
    /// </summary>
    public int GroupsCount { get; set; }
    /// <summary>
    /// Количество дисциплин на поток.
    /// </summary>
    public int DisciplinesCount { get; set; }

    /// <summary>
    /// Учебная Система.
    /// </summary>

    public new EducationSystemModel? EducationSystem { get; set; }

    /// <summary>
    /// Группы.
    /// </summary>

    public new ObservableCollection<GroupModel> Groups { get; set; }

    public ObservableCollection<EntranceRuleModel> Rules { get; set; }

    

    public TrackModel()
    {
        // Runs after the base constructor, which fills the hidden form Groups, so both group lists
        // and Rules start empty, not null.
        Groups = [];
        Rules = [];
    }
}
