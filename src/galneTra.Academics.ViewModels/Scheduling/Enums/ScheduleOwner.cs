/*
 * Declares schedule owners and whether a schedule spans a week or a day.
 */
namespace galneTra.Academics.ViewModels.Scheduling.Enums;

public enum ScheduleOwner
{
    Group,
    Staff,
    Student,
    Preview
};

public enum ScheduleType
{
    Weekly,
    Daily
};
