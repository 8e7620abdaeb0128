/*
 * Adds the owning school's id to the activity edit fields.
 */
namespace galneTra.Platform.ViewModels.Studies.Activities.Forms;

public record CreateActivityForm : UpdateActivityForm
{
	private Id schoolId;

	public Id SchoolId
	{
		get => schoolId;
		set => schoolId = value;
	}
}
