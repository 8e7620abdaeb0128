/*
 * Describes an achievement in admissions: a track name, a description and the groups it relates
 * to. Groups holds SearchModel entries in an ObservableCollection, so bound views are notified
 * when items are added or removed.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;

using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Admissions;

public record AchievementModel : Model
{
    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Track))]
    public string Track { get; set; }

    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Description))]
    public string Description { get; set; }


    [Display(ResourceType = typeof(Resources.Resources), Name = nameof(Resources.Resources.Group))]
    public ObservableCollection<SearchModel> Groups { get; set; }
}
