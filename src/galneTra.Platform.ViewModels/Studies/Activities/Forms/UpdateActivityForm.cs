/*
 * Holds the editable fields of an activity in the inherited Get/Set store: name, color,
 * description and four flags for grading, attendance, staff and room needs.
 */
namespace galneTra.Platform.ViewModels.Studies.Activities.Forms;

public record UpdateActivityForm : Model, IHaveDescription
{
	public String? Name
	{
		get => Get<String>(nameof(Name));
		set => Set(value, nameof(Name));
	}

	public String? Color
	{
		get => Get<String>(nameof(Color));
		set => Set(value, nameof(Color));
	}

	public String? Description
	{
		get => Get<String>(nameof(Description));
		set => Set(value, nameof(Description));
	}

	/// <summary>
	/// Each flag passes false to Get as its fallback, unlike Color, which passes none.
	/// </summary>
	public Boolean IsGraded
	{
		get => Get(nameof(IsGraded), false);
		set => Set(value, nameof(IsGraded));
	}

	public Boolean IsAttendanceTaken
	{
		get => Get(nameof(IsAttendanceTaken), false);
		set => Set(value, nameof(IsAttendanceTaken));
	}

	public Boolean IsStaffRequired
	{
		get => Get(nameof(IsStaffRequired), false);
		set => Set(value, nameof(IsStaffRequired));
	}

	public Boolean IsRoomRequired
	{
		get => Get(nameof(IsRoomRequired), false);
		set => Set(value, nameof(IsRoomRequired));
	}
}
