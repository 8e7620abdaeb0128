/*
 * Holds the editable fields of a course. Every value except DisciplineId goes through the
 * inherited Get/Set store, keyed by property name. Fallbacks are passed to Get for color ("Gray"),
 * weekly hours (0), requirement (Regular) and coefficient (1).
 */
using galneTra.Platform.Models.Admissions.Enums;

namespace galneTra.Platform.ViewModels.Studies.Courses.Forms;

public record UpdateCourseForm : Model, IHaveDescription
{
	/// <summary>
	/// Kept in a plain field, so assigning it bypasses Set, yet record equality still compares it.
	/// </summary>
	private Id disciplineId;
	
	public Id DisciplineId
	{
		get => disciplineId;
		set => disciplineId = value;
	}

	public String? Name
	{
		get => Get<String>(nameof(Name));
		set => Set(value, nameof(Name));
	}

	public String? Color
	{
		get => Get(nameof(Color), "Gray");
		set => Set(value, nameof(Color));
	}

	public Int32 HoursPerWeek
	{
		get => Get(nameof(HoursPerWeek), 0);
		set => Set(value, nameof(HoursPerWeek));
	}

	public TimeSpan SessionDuration
	{
		get => Get<TimeSpan>(nameof(SessionDuration));
		set => Set(value, nameof(SessionDuration));
	}

	public String? Description
	{
		get => Get<String>(nameof(Description));
		set => Set(value, nameof(Description));
	}

	public Requirement Requirement
	{
		get => Get(nameof(Requirement), Requirement.Regular);
		set => Set(value, nameof(Requirement));
	}

	public Int32 Coefficient
	{
		get => Get(nameof(Coefficient), 1);
		set => Set(value, nameof(Coefficient));
	}
}
