using galneTra.Academics.Scheduling;

namespace galneTra.Academics.ViewModels.Scheduling;

/// <summary>
/// The outcome of the availability checks that <see cref="SchedulesService.Generate"/> marks on each generated event.
/// </summary>
public partial record ScheduleEvent
{
	public EventStatus Status { get; set; }

	public string? Warnings { get; set; }
}
