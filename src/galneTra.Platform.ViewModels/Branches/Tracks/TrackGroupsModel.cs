/*
 * Display model that carries a track's name, level and study system together with its groups, so
 * one object can show the track and the groups under it.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Branches.Groups;

namespace galneTra.Platform.ViewModels.Branches.Tracks;

/// <summary>
/// Filled from Track by matching member names; Groups starts empty rather than null.
/// </summary>
public record TrackGroupsModel : Model
{
	/// <summary>
	/// Gets or sets the name of the element
	/// </summary>
	public string? Name { get; set; }
	/// <summary>
	/// Gets or sets the level of the element
	/// </summary>
	public string? Level { get; set; }
	/// <summary>
	/// Gets or sets the <see cref="Models.Groups.StudySystem"/> of the element
	/// </summary>
	public StudySystem StudySystem { get; set; }
	/// <summary>
	/// Gets or sets the <see cref="GroupModel"/> of the element
	/// </summary>
	public ObservableCollection<GroupModel> Groups { get; set; } = new();
}
