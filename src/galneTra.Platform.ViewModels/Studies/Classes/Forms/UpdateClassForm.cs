/*
 * Holds the editable scheduling settings of a class in the inherited Get/Set store under their
 * property names: name, description, total time with its unit, daily cap, session length,
 * priority, time preference and a date range.
 */
using galneTra.Platform.Standard.Models.Definition.Dates;

namespace galneTra.Platform.ViewModels.Studies.Classes.Forms;

public record UpdateClassForm : Model, IHaveDescription
{
	public String? Name
	{
		get => Get<String>(nameof(Name));
		set => Set(value, nameof(Name));
	}

	public String? Description
	{
		get => Get<String>(nameof(Description));
		set => Set(value, nameof(Description));
	}

	public TimeSpan TotalTime
	{
		get => Get<TimeSpan>(nameof(TotalTime));
		set => Set(value, nameof(TotalTime));
	}

	public TimeUnit TimeUnit
	{
		// default(TimeUnit) is the enum's zero value, and TimePreference below uses the same
		// pattern.
		get => Get(nameof(TimeUnit), default(TimeUnit));
		set => Set(value, nameof(TimeUnit));
	}
	public TimeSpan MaxDaily
	{
		get => Get<TimeSpan>(nameof(MaxDaily));
		set => Set(value, nameof(MaxDaily));
	}

	public TimeSpan SessionDuration
	{
		get => Get<TimeSpan>(nameof(SessionDuration));
		set => Set(value, nameof(SessionDuration));
	}
	public Int32 Priority
	{
		get => Get(nameof(Priority), 0);
		set => Set(value, nameof(Priority));
	}

	public TimePreference TimePreference
	{
		get => Get(nameof(TimePreference), default(TimePreference));
		set => Set(value, nameof(TimePreference));
	}
	/// <summary>
	/// Both dates are nullable, so a class may have an open start or end.
	/// </summary>
	public DateTimeOffset? StartOn
	{
		get => Get<DateTimeOffset?>(nameof(StartOn));
		set => Set(value, nameof(StartOn));
	}

	public DateTimeOffset? EndsOn
	{
		get => Get<DateTimeOffset?>(nameof(EndsOn));
		set => Set(value, nameof(EndsOn));
	}
}
