/*
 * Finds the entity category of a record or type by trimming its class name and parsing what is
 * left as an EntityKind, and finds the type for a category through a fixed switch. Both record
 * overloads reject null and then pass the record's runtime type to the Type overload, so all
 * name-based lookups go through one method. The reverse lookup keeps no state and does not use the
 * name parsing; it knows only the kinds listed in its switch.
 */
using System;
using System.IO;
using galneTra.Platform.Models.Admissions;
using galneTra.Platform.Models.Analytics;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Platform.Jobs;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared;

namespace galneTra.Platform.Extensions;

/// <summary>
/// Holds no state, so every method here depends only on its argument.
/// </summary>
public static class ConversionExtensions
{
    /// <summary>
    /// Works for any record that exposes an id. The category comes from the object's runtime class,
    /// not from the declared type of the variable that holds it.
    /// </summary>
    public static EntityKind Kind(this IHaveId entity)
    {
        // Checked here because calling GetType on null would fail with a NullReferenceException
        // that does not name the argument.
        ArgumentNullException.ThrowIfNull(entity);
        // GetType returns the actual runtime class, so a subclass whose name ends in Proxy still
        // resolves through the suffix trimming in the Type overload.
        return entity.GetType().Kind();
    }

    /// <summary>
    /// Gives records typed as IHaveId&lt;Id&gt; the same null check and the same runtime-type
    /// lookup as the overload above.
    /// </summary>
    public static EntityKind Kind(this IHaveId<Id> entity)
    {
        ArgumentNullException.ThrowIfNull(entity);
        return entity.GetType().Kind();
    }

    /// <summary>
    /// Uses only the simple class name, so the namespace has no effect. Both suffixes are five
    /// characters long, which is why each one is cut with [..^5].
    /// </summary>
    public static EntityKind Kind(this Type entity)
    {
        // Get the class name
        var className = entity.Name;

        // Remove either postfix if present
        if (className.EndsWith("Proxy")) className = className[..^5];
        // Proxy is tested before Model, so StudentModelProxy becomes StudentModel and then
        // Student, while StudentProxyModel loses only Model and stays StudentProxy. Each suffix is
        // removed at most once.
        if (className.EndsWith("Model")) className = className[..^5];

        // Convert the class name to its corresponding EntityKind enum value
        return className.ToEnum<EntityKind>();
    }

    /// <summary>
    /// Each category maps to one fixed type through the switch, with no lookup by name, so a new
    /// EntityKind member needs its own case here to resolve.
    /// </summary>
    public static Type Type(this EntityKind entityKind)
    {
        // Any value without a case reaches the discard arm and throws ArgumentOutOfRangeException
        // with the parameter name and the value. This includes a number cast to EntityKind that
        // matches no member.
        return entityKind switch
        {
            EntityKind.Account => typeof(Account),
            EntityKind.Student => typeof(Student),
            EntityKind.Staff => typeof(Staff),
            EntityKind.School => typeof(School),
            EntityKind.Room => typeof(Room),
            EntityKind.Building => typeof(Building),
            EntityKind.Enrollment => typeof(Enrollment),
            EntityKind.Mark => typeof(Mark),
            EntityKind.Schedule => typeof(Schedule),
            EntityKind.Assiduity => typeof(Assiduity),
            EntityKind.Dashboard => typeof(Dashboard),
            EntityKind.Widget => typeof(Widget),
            EntityKind.AuditTrail => typeof(AuditTrail),
            EntityKind.TimeRange => typeof(TimeRange),
            EntityKind.Notification => typeof(Notification),
            EntityKind.FileEntry => typeof(FileEntry),
            EntityKind.BackgroundJob => typeof(BackgroundJob),
            EntityKind.BillingPlan => typeof(BillingPlan),
            EntityKind.InvoiceItem => typeof(InvoiceItem),
            EntityKind.Payment => typeof(Payment),
            EntityKind.JobPosition => typeof(JobPosition),
            EntityKind.Paycheck => typeof(Paycheck),
            EntityKind.Salary => typeof(Salary),
            EntityKind.Campaign => typeof(Campaign),
            EntityKind.Section => typeof(Section),
            EntityKind.Term => typeof(Term),
            EntityKind.Admission => typeof(Admission),
            EntityKind.Education => typeof(Education),
            EntityKind.EduGroup => typeof(EduGroup),
            EntityKind.EduLang => typeof(EduLang),
            EntityKind.EntranceRule => typeof(EntranceRule),
            EntityKind.Submission => typeof(Submission),
            EntityKind.Examination => typeof(Examination),
            EntityKind.QuestionSet => typeof(QuestionSet),
            EntityKind.Response => typeof(Response),
            EntityKind.Course => typeof(Course),
            EntityKind.Group => typeof(Group),
            EntityKind.GroupActivity => typeof(GroupActivity),
            EntityKind.Track => typeof(Track),
            EntityKind.SchoolSetting => typeof(SchoolSetting),
            EntityKind.Chapter => typeof(Chapter),
            EntityKind.Class => typeof(Class),
            EntityKind.Lesson => typeof(Lesson),
            EntityKind.Discipline => typeof(Discipline),
            EntityKind.Availability => typeof(Availability),
            EntityKind.RRule => typeof(RRule),
            EntityKind.Privilege => typeof(Privilege),
            EntityKind.IdentityGroup => typeof(IdentityGroup),
            EntityKind.Preference => typeof(Preference),
            EntityKind.ConfigItem => typeof(ConfigItem),
            EntityKind.TransferMode => typeof(FileShare),
            EntityKind.Address => typeof(Address),
            EntityKind.Chat => typeof(Chat),
            EntityKind.Comment => typeof(Comment),
            EntityKind.Conversation => typeof(Conversation),
            EntityKind.FeedBack => typeof(FeedBack),
            EntityKind.Like => typeof(Like),
            EntityKind.Message => typeof(Message),
            EntityKind.Post => typeof(Post),
            EntityKind.Rating => typeof(Rating),
            EntityKind.Activity => typeof(Activity),
            EntityKind.Mode => typeof(Hierarchical<>),
            EntityKind.Operation => typeof(Operation),
            EntityKind.BackupPolicy => typeof(BackupPolicy),
            EntityKind.BankAccount => typeof(BankAccount),
            EntityKind.BankTransfer => typeof(BankTransfer),
            EntityKind.DeliveryItem => typeof(DeliveryItem),
            EntityKind.Delivery => typeof(Delivery),
            EntityKind.SmsProvider => typeof(SmsProvider),
            _ => throw new ArgumentOutOfRangeException(nameof(entityKind), entityKind, null)
        };
    }
}
