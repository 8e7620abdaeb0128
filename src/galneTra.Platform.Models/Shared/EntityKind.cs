/*
 * Names every kind of record, space and service the platform handles, and attaches metadata to
 * each through attributes. A Privilege attribute either gives Read and Write right texts or an
 * Alias naming another member. A Display attribute has a Name or Description that is a property
 * name on Lang, so the label is a localized resource. No member has an explicit value; each takes
 * the next integer after the one above it.
 */
using galneTra.Platform.Models.Security.Authorization.Definition;
using System;
using System.Linq;
using System.Text.Json.Serialization;
using Lang = galneTra.Platform.Geo.Standard.Lang;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;


namespace galneTra.Platform.Models.Shared;

[Flags]
public enum EntityKind
{
    /// <summary>
    /// Default is 0 and each later member counts up by one, so Account is 1, Student 2, Staff 3 and
    /// School 4; inserting or moving a member renumbers every member below it and changes what any
    /// saved number means.
    /// </summary>
    Default,
    /// <summary>
    /// Read and Write texts are kept exactly as written, some as sentences and some as underscore
    /// keys such as View_accounts here and Plan_academics_lessons_courses on Lesson.
    /// </summary>
    [Privilege(Read = "View_accounts", Write = "Activate accounts or delete accounts")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Account))] Account,
    [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Student))] Student,
    [Privilege(Read = "View_staffs", Write = "View, add or delete a staff")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Staff))] Staff,
    [Privilege(Read = "View school", Write = "Update school")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.School))] School,
    /// <summary>
    /// DateSpan has no label and names Schedule as its Alias; a member may name one declared
    /// further down, as Schedule is here.
    /// </summary>
    [Privilege(Alias = Schedule)] DateSpan,
    [Privilege(Alias = Building)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Room))] Room,
    [Privilege(Read = "View buildings/rooms", Write = "View, add or delete a building/rooms")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Building))] Building,
    [Privilege(Read = "View enrollments", Write = "Enroll or cancel students enrollment")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Enrollment))] Enrollment,
    [Privilege(Read = "View student scores", Write = "Score and modify student scores")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Mark))] Mark,
    /// <summary>
    /// An empty Privilege sets neither Read nor Write text; Schedule is still the Alias target of
    /// DateSpan.
    /// </summary>
    [Privilege][Display(ResourceType = typeof(Lang), Name = nameof(Lang.Schedule))] Schedule,
    [Privilege(Read = "View attendances", Write = "Take or delete/justify attendance")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Assiduity))] Assiduity,
    /// <summary>
    /// Members with no attributes, such as Dashboard and Widget, have no Privilege and no label;
    /// only their name and number identify them.
    /// </summary>
    Dashboard,
    Widget,
    [Privilege][Display(ResourceType = typeof(Lang), Name = nameof(Lang.AuditTrail))] AuditTrail,
    TimeRange,
    Notification,
    NotificationReport,
    NotificationSetting,
    [Privilege][Display(ResourceType = typeof(Lang), Name = nameof(Lang.FileEntry))] FileEntry,
    [Display(ResourceType = typeof(Lang), Name = nameof(Lang.BackgroundJob))] BackgroundJob,
    [Display(ResourceType = typeof(Lang), Name = nameof(Lang.TaskJob))] TaskJob,
    [Privilege(Read = "View class billings", Write = "Plan class billings")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.BillingPlan))] BillingPlan,
    [Privilege(Alias = BillingPlan)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.InvoiceItem))] InvoiceItem,
    [Privilege(Read = "View payments", Write = "Receive and manage payments")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Payment))] Payment,
    [Privilege(Read = "View school fee payments", Write = "Receive school fee payments")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.SchoolFee))] SchoolFee,
    /// <summary>
    /// Transaction names Payment as its Alias, just as InvoiceItem names BillingPlan and Job and
    /// JobPosition name Staff.
    /// </summary>
    [Privilege(Alias = Payment)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Transaction))] Transaction,
    [Privilege(Alias = Staff)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Job))] Job,
    [Privilege(Alias = Staff)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.JobPosition))] JobPosition,
    [Privilege(Read = "View paychecks", Write = "Plan paychecks and manage paychecks")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Paycheck))] Paycheck,
    PaycheckItem,
    [Privilege(Alias = Paycheck)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Salary))] Salary,
    ServiceProvider,
    [Privilege(Read = "View campaigns", Write = "Plan campaigns")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Campaign))] Campaign,
    [Privilege(Alias = Campaign)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Section))] Section,
    [Privilege(Alias = Campaign)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Term))] Term,
    Admission,
    Education,
    EduGroup,
    EduLang,
    EntranceRule,
    Submission,
    Examination,
    Question,
    QuestionSet,
    Response,
    NewsletterSubscriber,
    /// <summary>
    /// Course, Chapter and Class name Lesson as Alias, and Group and Activity name Track; both
    /// targets are declared after some of the members that point at them.
    /// </summary>
    [Privilege(Alias = Lesson)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Course))] Course,
    [Privilege(Alias = Track)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Group))] Group,
    GroupActivity,
    [Privilege(Read = "View tracks/groups", Write = "Plan tracks and groups")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Track))] Track,
    Assistant,
    SchoolSetting,
    [Privilege(Alias = Lesson)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Chapter))] Chapter,
    [Privilege(Alias = Lesson)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Class))] Class,
    [Privilege(Read = "View lessons/courses", Write = "Plan_academics_lessons_courses")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Lesson))] Lesson,
    [Privilege(Read = "View disciplines", Write = "Manage disciplines")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Discipline))] Discipline,
    Availability,

    RRule,

    [Privilege(Read = "View staffs privileges", Write = "Manage staffs privileges")] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Privilege))] Privilege,
    IdentityGroup,
    Preference,
    UserAuthSetting,
    ConfigItem,
    CultureSetting,
    FileShare,
    Address,
    Chat,
    Comment,
    Conversation,
    FeedBack,
    Like,
    Message,
    Notify,
    Post,
    Rating,
    EmailSubscription,
    LicensePlan,
    Teaching,
    [Privilege(Alias = Track)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Activity))] Activity,
    Department,
    Entity,
    Search,
    Hierarchical,

    Operation,
    /// <summary>
    /// Obsolete makes each use of Invoice a compiler warning, but it keeps its number, its Alias to
    /// BillingPlan and its label.
    /// </summary>
    [Obsolete]
    [Privilege(Alias = BillingPlan)]
    [Display(ResourceType = typeof(Lang), Name = nameof(Lang.Invoice))] Invoice,

    /// <summary>
    /// BackupPolicy gives only a Write text and sets System; it has no Read text.
    /// </summary>
    [Privilege(Write = "Create, restore backups", System = true)] [Display(ResourceType = typeof(Lang), Name = nameof(Lang.BackupPolicy))] BackupPolicy,

    /// <summary>
    /// These labels are set through Description, not Name, so DisplayAttribute.GetName returns null
    /// for them and GetDescription must be used to get the localized text.
    /// </summary>
    [Privilege][Display(Description = nameof(Lang.BankAccount), ResourceType = typeof(Lang))] BankAccount,
    [Privilege][Display(Description = nameof(Lang.BankTransfer), ResourceType = typeof(Lang))] BankTransfer,

    [Privilege(Alias = Track)] [Display(Description = nameof(Lang.EducationSystem), ResourceType = typeof(Lang))] EducationSystem,
    [Privilege(Alias = Track)] [Display(Description = nameof(Lang.GradingSystem), ResourceType = typeof(Lang))] GradingSystem,
    [Privilege(Alias = Track)] [Display(Description = nameof(Lang.GradeScale), ResourceType = typeof(Lang))] GradeScale,
 
    [JsonIgnore] PortalUser,
    /// <summary>
    /// Admin sets System with no Read or Write text; LocalServer below names it as Alias.
    /// </summary>
    [Privilege(System = true)][Display(Description = nameof(Lang.Admin), ResourceType = typeof(Lang))] Admin,
    [JsonIgnore][Privilege(Alias = Admin)] LocalServer,
    [JsonIgnore][Display(ResourceType = typeof(Lang), Name = nameof(Lang.Order))] Order,
    OrderItem,
    PortalPayment,

    //galneTra-Store
    Inventory,
    /// <summary>
    /// Like Inventory above, the members through PortalPartner carry no attributes.
    /// </summary>
    Stock,
    Organization,
    Product,
    Reseller,
    OrganizationAccount,
    CustomerInvoice,
    QuoteRequest,
    ServerLicense,
    ServerSeat,
    PortalPartner,

    //Communication..
    [Privilege(Alias = Delivery)]
    [Display(Name = nameof(Lang.DeliveryItem), Description = "Sms___Emails", ResourceType = typeof(Lang))] DeliveryItem,

    /// <summary>
    /// DeliveryItem above and DeliveryOrder below point here by Alias; the Description keys such as
    /// Sms___Emails are string literals rather than nameof, so renaming the Lang property would not
    /// be caught when compiling.
    /// </summary>
    [Privilege(Read = "View sms & emails", Write = "Send sms & emails")]
    [Display(Name = nameof(Lang.Delivery), Description = "Sms___Emails", ResourceType = typeof(Lang))] Delivery,

    /// <summary>
    /// SmsDelivery and EmailDelivery have labels but no Privilege; SmsProvider and EmailProvider
    /// have neither.
    /// </summary>
    [Display(Name = nameof(Lang.Sms), Description = "Sms_Delivery", ResourceType = typeof(Lang))] SmsDelivery,
    SmsProvider,

    [Display(Name = nameof(Lang.Email), Description = "Email_Delivery", ResourceType = typeof(Lang))] EmailDelivery,
    EmailProvider,

    /// <summary>
    /// Its Obsolete message sends callers to Delivery, and it already shares Delivery's Alias and
    /// label.
    /// </summary>
    [Obsolete("Use Delivery instead")]
    [Privilege(Alias = Delivery)] [Display(Name = nameof(Lang.Delivery), Description = "Sms___Emails", ResourceType = typeof(Lang))] DeliveryOrder,

    //Ui-Ux
    [Display(Description =nameof(Lang.Home_Space), ResourceType = typeof(Lang))] HomeUx,
    /// <summary>
    /// Each space member has at most a Read text plus a Description label; HomeUx, StudentUx,
    /// GuardianUx and AssistantUx have the label only.
    /// </summary>
    [Privilege(Read = "Access admin space")] [Display(Description =nameof(Lang.Admin_Space), ResourceType = typeof(Lang))] AdminUx,
    [Privilege(Read = "Access staff space")] [Display(Description =nameof(Lang.Teacher_Space), ResourceType = typeof(Lang))] StaffUx,
    [Privilege(Read = "Access study space")] [Display(Description =nameof(Lang.Study_Space), ResourceType = typeof(Lang))] StudyUx,
    [Privilege(Read = "Access accounting space")][Display(Description =nameof(Lang.Accountant_Space), ResourceType = typeof(Lang))] AccountingUx,
    [Privilege(Read = "Access secretary space")][Display(Description =nameof(Lang.Secretary_Space), ResourceType = typeof(Lang))] SecretaryUx,
    [Privilege(Read = "Access paycheck space")][Display(Description =nameof(Lang.Salary_Space), ResourceType = typeof(Lang))] SalaryUx,
    [Display(Description =nameof(Lang.Student_Space), ResourceType = typeof(Lang))] StudentUx,
    [Display(Description =nameof(Lang.Guardian_Space), ResourceType = typeof(Lang))] GuardianUx,
    [Display(Description =nameof(Lang.Assistant_Space), ResourceType = typeof(Lang))] AssistantUx,
    /// <summary>
    /// Unlike the other spaces, the Read text here comes from nameof(Lang.System_Space), so it is
    /// the string System_Space, the same key its Description uses.
    /// </summary>
    [Privilege(Read = nameof(Lang.System_Space))][Display(Description =nameof(Lang.System_Space), ResourceType = typeof(Lang))] SystemUx,
}
