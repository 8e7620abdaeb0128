/*
 * Extends the class create form with the resolved discipline and activity objects in plain fields;
 * setting them leaves DisciplineId and ActivityId unchanged.
 */
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.ViewModels.Studies.Classes.Forms;
using galneTra.Platform.ViewModels.Studies.Disciplines;

namespace galneTra.Platform.ViewModels.Studies.Classes;

public record ClassModel : CreateClassForm
{
	private DisciplineModel discipline;
	private ActivityModel activity;

	public DisciplineModel Discipline
	{
		get => discipline;
		set => discipline = value;
	}

	public ActivityModel Activity
	{
		get => activity;
		set => activity = value;
	}
}
