/*
 * Defines permission codes and the UI spaces a user can enter. Permission sorts rights into
 * numbered blocks: students from 10, staff from 20, school-wide actions from 30 and privileges
 * from 40, each with Display text written inline. UxSpace instead takes its labels from Lang keys.
 */
using System.ComponentModel.DataAnnotations;


namespace galneTra.Platform.Models.Security.Authorization.Enums;

/// <summary>
/// Backed by short, so each value fits in two bytes and converts to and from short without loss.
/// </summary>
public enum Permission : short
{
    /// <summary>
    /// None is 0, the default of the type, so a field that is never assigned reads as None.
    /// </summary>
    None = 0,
    /// <summary>
    /// Neither None nor Deny has a Display attribute, so they have no group, name or description to
    /// show.
    /// </summary>
    Deny = 1,
    /// <summary>
    /// Student is pinned to 10 and the members after it count up by one, from StudentAdd at 11 to
    /// StudentList at 15.
    /// </summary>
    [Display(GroupName = "Student", Name = "Is a student", Description = "Is a student at this school.")]
    Student = 10,
    [Display(GroupName = "Student", Name = "Add new", Description = "Can add a new student.")]
    StudentAdd,
    [Display(GroupName = "Student", Name = "Read", Description = "Can read a student informations.")]
    StudentRead,
    [Display(GroupName = "Student", Name = "Edit", Description = "Can edit a students informations.")]
    StudentEdit,
    [Display(GroupName = "Student", Name = "Delete", Description = "Can delete a student informations.")]
    StudentDelete,
    [Display(GroupName = "Student", Name = "List", Description = "Can search and see list of all students.")]
    StudentList,
    /// <summary>
    /// Staff restarts the count at 20, so StaffAdd is 21 and StaffList is 25.
    /// </summary>
    [Display(GroupName = "Staff", Name = "Is a staff", Description = "Is a staff/teach at this school.")]
    Staff = 20,
    [Display(GroupName = "Staff", Name = "Add new", Description = "Can add a new staff.")]
    StaffAdd,
    [Display(GroupName = "Staff", Name = "Read", Description = "Can read a staff informations.")]
    StaffRead,
    [Display(GroupName = "Staff", Name = "Edit", Description = "Can edit a staff informations.")]
    StaffEdit,
    [Display(GroupName = "Staff", Name = "Delete", Description = "Can delete a staff informations.")]
    StaffDelete,
    [Display(GroupName = "Staff", Name = "List", Description = "Can search and see list of all staffs.")]
    StaffList,
    /// <summary>
    /// PrivilegeAdd is pinned to 40, so PrivilegeList (44) stays apart from SchoolSeed.
    /// </summary>
    [Display(GroupName = "Privilege", Name = "Add", Description = "Can add new privileges.")]
    PrivilegeAdd = 40,
    [Display(GroupName = "Privilege", Name = "Read", Description = "Can read privileges.")]
    PrivilegeRead,
    [Display(GroupName = "Privilege", Name = "Edit", Description = "Can edit privileges.")]
    PrivilegeEdit,
    [Display(GroupName = "Privilege", Name = "Delete", Description = "Can delete privileges.")]
    PrivilegeDelete,
    [Display(GroupName = "Privilege", Name = "List", Description = "Can search and see list of all privileges.")]
    PrivilegeList,
    /// <summary>
    /// SchoolSeed is pinned to 30, and SchoolDelete follows at 31.
    /// </summary>
    [Display(GroupName = "School", Name = "Seed", Description = "Can add new test data.")]
    SchoolSeed = 30,
    [Display(GroupName = "School", Name = "Delete", Description = "Can delete all data.")]
    SchoolDelete
}

/// <summary>
/// Numbered from HomeUx at 0 to SystemUx at 10. StaffUx is labelled through the Teacher_Space key.
/// </summary>
public enum UxSpace
{
    [Display(Description = "Home_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    HomeUx,
    [Display(Description = "Admin_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    AdminUx,
    [Display(Description = "Teacher_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    StaffUx,
    [Display(Description = "Study_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    StudyUx,
    [Display(Description = "Accountant_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    AccountingUx,
    [Display(Description = "Secretary_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    SecretaryUx,
    [Display(Description = "Salary_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    SalaryUx,
    [Display(Description = "Student_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    StudentUx,
    [Display(Description = "Guardian_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    GuardianUx,
    [Display(Description = "Assistant_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    AssistantUx,
    [Display(Description = "System_Space", ResourceType = typeof(global::galneTra.Platform.Geo.Standard.Lang))]
    SystemUx
}
