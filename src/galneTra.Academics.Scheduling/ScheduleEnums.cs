namespace galneTra.Academics.Scheduling;

/// <summary>
/// The outcome of the availability checks for one generated schedule event.
/// </summary>
public enum EventStatus
{
    OK,
    Pending,
    Warning,
    Conflict
}

/// <summary>
/// The kind of schedule a form plans: lessons, evaluations, attendance, corrections or timesheets.
/// </summary>
public enum ScheduleCategory
{
    Plan,
    Evaluation,
    Attendance,
    Correction,
    Timesheet
}
