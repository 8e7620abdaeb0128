/*
 * Display model for an activity that adds room count text, an in-room flag and a room list to the
 * create form, all in plain fields.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.ViewModels.Campus.Rooms;
using galneTra.Platform.ViewModels.Studies.Activities.Forms;

namespace galneTra.Platform.ViewModels.Studies.Activities;

public record ActivityModel : CreateActivityForm
{
	private String? totalRooms;
	private Boolean isInRoom;
	private ObservableCollection<RoomModel> rooms;

	public String? TotalRooms
	{
		get => totalRooms;
		set => totalRooms = value;
	}

	public Boolean IsInRoom
	{
		get => isInRoom;
		set => isInRoom = value;
	}

	public ObservableCollection<RoomModel> Rooms
	{
		get => rooms;
		set => rooms = value;
	}

	/// <summary>
	/// Starts Rooms empty so it is non-null right after construction; a with-expression copies the
	/// reference, so the copies share one collection.
	/// </summary>
	public ActivityModel()
	{
		Rooms = new ();
	}
}
