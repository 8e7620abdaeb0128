/*
 * Says whose timetable a schedule is: a group's, a staff member's, a student's, or a preview.
 */
namespace galneTra.Platform.Models.Schedules;

public enum ScheduleOwner
{
    Group, Staff, Student, Preview
}
