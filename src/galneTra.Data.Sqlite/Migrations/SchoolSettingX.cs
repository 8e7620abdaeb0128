/*
 * Moves the SQLite schema forward one step. It removes every foreign key on the existing tables,
 * adds a nullable AcademicId column to SchoolSetting, creates an AcademicPreference table with
 * audit links to Accounts, turns the CultureId index on SchoolSetting into a unique one, and then
 * puts every foreign key back with an explicit delete rule. The order inside Up matters: a key to
 * AcademicPreference can only be added once that table exists, and an index name must be freed
 * before it is reused. The attributes bind the class to the SqliteDb context and name the step in
 * that context's migration history.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;



#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20230713193310_SchoolSettingX")]
    /// <inheritdoc />
    public partial class SchoolSettingX : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every outgoing relationship of every table is removed before any other change. Each
            // one comes back further down under the same name, now with a stated delete rule.
            // SQLite cannot alter a constraint in place, so the EF Core SQLite provider carries
            // out these drops and the later adds by rebuilding the tables involved and copying
            // their rows into the new definition. CreatedBy, DeletedBy and EditedBy on Accounts
            // point at Accounts itself, so even the table every audit column refers to carries the
            // audit trio.
            migrationBuilder.DropForeignKey(
                name: "FK_Accounts_Accounts_CreatedBy",
                table: "Accounts");

            migrationBuilder.DropForeignKey(
                name: "FK_Accounts_Accounts_DeletedBy",
                table: "Accounts");

            migrationBuilder.DropForeignKey(
                name: "FK_Accounts_Accounts_EditedBy",
                table: "Accounts");

            // ParentId is the one self-reference on Accounts outside the audit trio. It links an
            // account to another account row rather than recording who touched the row.
            migrationBuilder.DropForeignKey(
                name: "FK_Accounts_Accounts_ParentId",
                table: "Accounts");

            // Accounts points into Addresses, Files and Preferences here. Each of those tables
            // points back at Accounts through its own audit columns, so these tables reference
            // each other in both directions. All such keys are off together before any of them is
            // restored.
            migrationBuilder.DropForeignKey(
                name: "FK_Accounts_Addresses_AddressId",
                table: "Accounts");

            migrationBuilder.DropForeignKey(
                name: "FK_Accounts_Files_PhotoId",
                table: "Accounts");

            migrationBuilder.DropForeignKey(
                name: "FK_Accounts_Preferences_PreferenceId",
                table: "Accounts");

            // Activities has a single owning link besides the audit trio, and that link is the
            // only one of its keys that comes back as Cascade.
            migrationBuilder.DropForeignKey(
                name: "FK_Activities_Accounts_CreatedBy",
                table: "Activities");

            migrationBuilder.DropForeignKey(
                name: "FK_Activities_Accounts_DeletedBy",
                table: "Activities");

            migrationBuilder.DropForeignKey(
                name: "FK_Activities_Accounts_EditedBy",
                table: "Activities");

            migrationBuilder.DropForeignKey(
                name: "FK_Activities_Schools_SchoolId",
                table: "Activities");

            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Accounts_CreatedBy",
                table: "Addresses");

            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Accounts_DeletedBy",
                table: "Addresses");

            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Accounts_EditedBy",
                table: "Addresses");

            // Admissions has the widest spread of outgoing links among these tables. Besides the
            // audit trio it points at an approval, a campaign, an education record, two Files
            // rows, a group and a student. Three of those, campaign, group and student, are
            // restored as Cascade, so an admission can be removed through any of three parents.
            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Accounts_CreatedBy",
                table: "Admissions");

            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Accounts_DeletedBy",
                table: "Admissions");

            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Accounts_EditedBy",
                table: "Admissions");

            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Approvations_ApprovalId",
                table: "Admissions");

            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Campaigns_CampaignId",
                table: "Admissions");

            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Education_EducationId",
                table: "Admissions");

            // CvId and PhotoId both reference Files but are separate constraints, so each column
            // is cleared on its own when the file it names is removed. An admission whose CV and
            // photo are the same Files row has both columns emptied by one delete.
            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Files_CvId",
                table: "Admissions");

            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Files_PhotoId",
                table: "Admissions");

            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Groups_GroupId",
                table: "Admissions");

            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Students_StudentId",
                table: "Admissions");

            // Approvations links to an Operation and to its school. Six other tables point at
            // Approvations through an ApprovalId column, and all six of those links come back as
            // SetNull.
            migrationBuilder.DropForeignKey(
                name: "FK_Approvations_Accounts_CreatedBy",
                table: "Approvations");

            migrationBuilder.DropForeignKey(
                name: "FK_Approvations_Accounts_DeletedBy",
                table: "Approvations");

            migrationBuilder.DropForeignKey(
                name: "FK_Approvations_Accounts_EditedBy",
                table: "Approvations");

            migrationBuilder.DropForeignKey(
                name: "FK_Approvations_Operation_OperationId",
                table: "Approvations");

            migrationBuilder.DropForeignKey(
                name: "FK_Approvations_Schools_SchoolId",
                table: "Approvations");

            // Assiduities points at Accounts in two roles. AccountId names whose record it is,
            // while the audit trio records who touched it. Only AccountId, together with the
            // schedule and staff links, returns as Cascade.
            migrationBuilder.DropForeignKey(
                name: "FK_Assiduities_Accounts_AccountId",
                table: "Assiduities");

            migrationBuilder.DropForeignKey(
                name: "FK_Assiduities_Accounts_CreatedBy",
                table: "Assiduities");

            migrationBuilder.DropForeignKey(
                name: "FK_Assiduities_Accounts_DeletedBy",
                table: "Assiduities");

            migrationBuilder.DropForeignKey(
                name: "FK_Assiduities_Accounts_EditedBy",
                table: "Assiduities");

            migrationBuilder.DropForeignKey(
                name: "FK_Assiduities_Schedules_ScheduleId",
                table: "Assiduities");

            migrationBuilder.DropForeignKey(
                name: "FK_Assiduities_Staffs_StaffId",
                table: "Assiduities");

            // Audits also has an AccountId next to its audit trio. Unlike the same-named column on
            // Assiduities, it is restored as SetNull.
            migrationBuilder.DropForeignKey(
                name: "FK_Audits_Accounts_AccountId",
                table: "Audits");

            migrationBuilder.DropForeignKey(
                name: "FK_Audits_Accounts_CreatedBy",
                table: "Audits");

            migrationBuilder.DropForeignKey(
                name: "FK_Audits_Accounts_DeletedBy",
                table: "Audits");

            migrationBuilder.DropForeignKey(
                name: "FK_Audits_Accounts_EditedBy",
                table: "Audits");

            migrationBuilder.DropForeignKey(
                name: "FK_Audits_Schools_SchoolId",
                table: "Audits");

            migrationBuilder.DropForeignKey(
                name: "FK_AuthPreference_Accounts_CreatedBy",
                table: "AuthPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_AuthPreference_Accounts_DeletedBy",
                table: "AuthPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_AuthPreference_Accounts_EditedBy",
                table: "AuthPreference");

            // Availabilities points at a campaign and at a student. Both links come back as
            // SetNull, the same rule as every key that other tables hold on Availabilities.
            migrationBuilder.DropForeignKey(
                name: "FK_Availabilities_Accounts_CreatedBy",
                table: "Availabilities");

            migrationBuilder.DropForeignKey(
                name: "FK_Availabilities_Accounts_DeletedBy",
                table: "Availabilities");

            migrationBuilder.DropForeignKey(
                name: "FK_Availabilities_Accounts_EditedBy",
                table: "Availabilities");

            migrationBuilder.DropForeignKey(
                name: "FK_Availabilities_Campaigns_CampaignId",
                table: "Availabilities");

            migrationBuilder.DropForeignKey(
                name: "FK_Availabilities_Students_StudentId",
                table: "Availabilities");

            migrationBuilder.DropForeignKey(
                name: "FK_BackgroundJobs_Accounts_CreatedBy",
                table: "BackgroundJobs");

            migrationBuilder.DropForeignKey(
                name: "FK_BackgroundJobs_Accounts_DeletedBy",
                table: "BackgroundJobs");

            migrationBuilder.DropForeignKey(
                name: "FK_BackgroundJobs_Accounts_EditedBy",
                table: "BackgroundJobs");

            // PreviousBackgroundJobId makes BackgroundJobs a chain in which each job can name
            // another row of the same table.
            migrationBuilder.DropForeignKey(
                name: "FK_BackgroundJobs_BackgroundJobs_PreviousBackgroundJobId",
                table: "BackgroundJobs");

            migrationBuilder.DropForeignKey(
                name: "FK_BackgroundJobs_BackupPolicy_BackupPolicyId",
                table: "BackgroundJobs");

            migrationBuilder.DropForeignKey(
                name: "FK_BackupPolicy_Accounts_CreatedBy",
                table: "BackupPolicy");

            migrationBuilder.DropForeignKey(
                name: "FK_BackupPolicy_Accounts_DeletedBy",
                table: "BackupPolicy");

            migrationBuilder.DropForeignKey(
                name: "FK_BackupPolicy_Accounts_EditedBy",
                table: "BackupPolicy");

            migrationBuilder.DropForeignKey(
                name: "FK_BillingPreference_Accounts_CreatedBy",
                table: "BillingPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_BillingPreference_Accounts_DeletedBy",
                table: "BillingPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_BillingPreference_Accounts_EditedBy",
                table: "BillingPreference");

            // Building has two non-audit links, an availability and its owning school. Rooms in
            // turn hang from Building.
            migrationBuilder.DropForeignKey(
                name: "FK_Building_Accounts_CreatedBy",
                table: "Building");

            migrationBuilder.DropForeignKey(
                name: "FK_Building_Accounts_DeletedBy",
                table: "Building");

            migrationBuilder.DropForeignKey(
                name: "FK_Building_Accounts_EditedBy",
                table: "Building");

            migrationBuilder.DropForeignKey(
                name: "FK_Building_Availabilities_AvailabilityId",
                table: "Building");

            migrationBuilder.DropForeignKey(
                name: "FK_Building_Schools_SchoolId",
                table: "Building");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaigns_Accounts_CreatedBy",
                table: "Campaigns");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaigns_Accounts_DeletedBy",
                table: "Campaigns");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaigns_Accounts_EditedBy",
                table: "Campaigns");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaigns_Schools_SchoolId",
                table: "Campaigns");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaigns_Sections_SectionId",
                table: "Campaigns");

            migrationBuilder.DropForeignKey(
                name: "FK_Chapter_Accounts_CreatedBy",
                table: "Chapter");

            migrationBuilder.DropForeignKey(
                name: "FK_Chapter_Accounts_DeletedBy",
                table: "Chapter");

            migrationBuilder.DropForeignKey(
                name: "FK_Chapter_Accounts_EditedBy",
                table: "Chapter");

            migrationBuilder.DropForeignKey(
                name: "FK_Chapter_Lessons_LessonId",
                table: "Chapter");

            migrationBuilder.DropForeignKey(
                name: "FK_Chats_Accounts_CreatedBy",
                table: "Chats");

            migrationBuilder.DropForeignKey(
                name: "FK_Chats_Accounts_DeletedBy",
                table: "Chats");

            migrationBuilder.DropForeignKey(
                name: "FK_Chats_Accounts_EditedBy",
                table: "Chats");

            migrationBuilder.DropForeignKey(
                name: "FK_Chats_Schools_SchoolId",
                table: "Chats");

            // Classes depend on three parents: an activity, a campaign and a discipline. Each link
            // is dropped here and restored separately below.
            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Accounts_CreatedBy",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Accounts_DeletedBy",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Accounts_EditedBy",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Activities_ActivityId",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Campaigns_CampaignId",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Disciplines_DisciplineId",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Comments_Accounts_AccountId",
                table: "Comments");

            migrationBuilder.DropForeignKey(
                name: "FK_Comments_Accounts_CreatedBy",
                table: "Comments");

            migrationBuilder.DropForeignKey(
                name: "FK_Comments_Accounts_DeletedBy",
                table: "Comments");

            migrationBuilder.DropForeignKey(
                name: "FK_Comments_Accounts_EditedBy",
                table: "Comments");

            migrationBuilder.DropForeignKey(
                name: "FK_Comments_Posts_PostId",
                table: "Comments");

            migrationBuilder.DropForeignKey(
                name: "FK_Configs_Accounts_CreatedBy",
                table: "Configs");

            migrationBuilder.DropForeignKey(
                name: "FK_Configs_Accounts_DeletedBy",
                table: "Configs");

            migrationBuilder.DropForeignKey(
                name: "FK_Configs_Accounts_EditedBy",
                table: "Configs");

            // Conversations references Accounts through five columns, the audit trio plus
            // RecipientId and SenderId. All five come back as SetNull, so a conversation row stays
            // when either party's account is removed.
            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Accounts_CreatedBy",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Accounts_DeletedBy",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Accounts_EditedBy",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Accounts_RecipientId",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Accounts_SenderId",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Files_AttachementId",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Courses_Accounts_CreatedBy",
                table: "Courses");

            migrationBuilder.DropForeignKey(
                name: "FK_Courses_Accounts_DeletedBy",
                table: "Courses");

            migrationBuilder.DropForeignKey(
                name: "FK_Courses_Accounts_EditedBy",
                table: "Courses");

            migrationBuilder.DropForeignKey(
                name: "FK_Courses_Disciplines_DisciplineId",
                table: "Courses");

            migrationBuilder.DropForeignKey(
                name: "FK_Courses_Groups_GroupId",
                table: "Courses");

            migrationBuilder.DropForeignKey(
                name: "FK_CulturePreference_Accounts_CreatedBy",
                table: "CulturePreference");

            migrationBuilder.DropForeignKey(
                name: "FK_CulturePreference_Accounts_DeletedBy",
                table: "CulturePreference");

            migrationBuilder.DropForeignKey(
                name: "FK_CulturePreference_Accounts_EditedBy",
                table: "CulturePreference");

            migrationBuilder.DropForeignKey(
                name: "FK_CulturePreference_BackgroundJobs_BackgroundJobId",
                table: "CulturePreference");

            // Deliveries links to an account, a background job, a delivery order and a school.
            // Once restored, none of these links can remove a delivery row.
            migrationBuilder.DropForeignKey(
                name: "FK_Deliveries_Accounts_AccountId",
                table: "Deliveries");

            migrationBuilder.DropForeignKey(
                name: "FK_Deliveries_Accounts_CreatedBy",
                table: "Deliveries");

            migrationBuilder.DropForeignKey(
                name: "FK_Deliveries_Accounts_DeletedBy",
                table: "Deliveries");

            migrationBuilder.DropForeignKey(
                name: "FK_Deliveries_Accounts_EditedBy",
                table: "Deliveries");

            migrationBuilder.DropForeignKey(
                name: "FK_Deliveries_BackgroundJobs_BackgroundJobId",
                table: "Deliveries");

            // DeliveryId on Deliveries refers to DeliveryOrder, not to Deliveries itself.
            // Notification has a column of the same name that also points at DeliveryOrder.
            migrationBuilder.DropForeignKey(
                name: "FK_Deliveries_DeliveryOrder_DeliveryId",
                table: "Deliveries");

            migrationBuilder.DropForeignKey(
                name: "FK_Deliveries_Schools_SchoolId",
                table: "Deliveries");

            migrationBuilder.DropForeignKey(
                name: "FK_DeliveryOrder_Accounts_CreatedBy",
                table: "DeliveryOrder");

            migrationBuilder.DropForeignKey(
                name: "FK_DeliveryOrder_Accounts_DeletedBy",
                table: "DeliveryOrder");

            migrationBuilder.DropForeignKey(
                name: "FK_DeliveryOrder_Accounts_EditedBy",
                table: "DeliveryOrder");

            migrationBuilder.DropForeignKey(
                name: "FK_DeliveryOrder_Accounts_OwnerId",
                table: "DeliveryOrder");

            migrationBuilder.DropForeignKey(
                name: "FK_DeliveryOrder_Error_ErrorId",
                table: "DeliveryOrder");

            migrationBuilder.DropForeignKey(
                name: "FK_Disciplines_Accounts_CreatedBy",
                table: "Disciplines");

            migrationBuilder.DropForeignKey(
                name: "FK_Disciplines_Accounts_DeletedBy",
                table: "Disciplines");

            migrationBuilder.DropForeignKey(
                name: "FK_Disciplines_Accounts_EditedBy",
                table: "Disciplines");

            // ScheduleOptionId on Disciplines refers to Availabilities, and HourlyRateId refers to
            // a row in Money. Both are restored as SetNull, so removing either row leaves the
            // discipline without that option or rate.
            migrationBuilder.DropForeignKey(
                name: "FK_Disciplines_Availabilities_ScheduleOptionId",
                table: "Disciplines");

            migrationBuilder.DropForeignKey(
                name: "FK_Disciplines_Money_HourlyRateId",
                table: "Disciplines");

            migrationBuilder.DropForeignKey(
                name: "FK_Education_Accounts_AccountId",
                table: "Education");

            migrationBuilder.DropForeignKey(
                name: "FK_Education_Accounts_CreatedBy",
                table: "Education");

            migrationBuilder.DropForeignKey(
                name: "FK_Education_Accounts_DeletedBy",
                table: "Education");

            migrationBuilder.DropForeignKey(
                name: "FK_Education_Accounts_EditedBy",
                table: "Education");

            migrationBuilder.DropForeignKey(
                name: "FK_Education_Approvations_ApprovalId",
                table: "Education");

            migrationBuilder.DropForeignKey(
                name: "FK_EduGroup_Accounts_CreatedBy",
                table: "EduGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_EduGroup_Accounts_DeletedBy",
                table: "EduGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_EduGroup_Accounts_EditedBy",
                table: "EduGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_EduGroup_Education_EducationId",
                table: "EduGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_EduLang_Accounts_CreatedBy",
                table: "EduLang");

            migrationBuilder.DropForeignKey(
                name: "FK_EduLang_Accounts_DeletedBy",
                table: "EduLang");

            migrationBuilder.DropForeignKey(
                name: "FK_EduLang_Accounts_EditedBy",
                table: "EduLang");

            migrationBuilder.DropForeignKey(
                name: "FK_EduLang_Admissions_AdmissionId",
                table: "EduLang");

            migrationBuilder.DropForeignKey(
                name: "FK_EduLang_Approvations_ApprovalId",
                table: "EduLang");

            migrationBuilder.DropForeignKey(
                name: "FK_EmailPreference_Accounts_CreatedBy",
                table: "EmailPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_EmailPreference_Accounts_DeletedBy",
                table: "EmailPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_EmailPreference_Accounts_EditedBy",
                table: "EmailPreference");

            // Enrollments carries five non-audit links: approval, campaign, billing plan, group
            // and student. Three of them return as Cascade.
            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_Accounts_CreatedBy",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_Accounts_DeletedBy",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_Accounts_EditedBy",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_Approvations_ApprovalId",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_Campaigns_CampaignId",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_GroupBillingPlan_BillingPlanId",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_Groups_GroupId",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_Students_StudentId",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_EntranceRule_Accounts_CreatedBy",
                table: "EntranceRule");

            migrationBuilder.DropForeignKey(
                name: "FK_EntranceRule_Accounts_DeletedBy",
                table: "EntranceRule");

            migrationBuilder.DropForeignKey(
                name: "FK_EntranceRule_Accounts_EditedBy",
                table: "EntranceRule");

            migrationBuilder.DropForeignKey(
                name: "FK_EntranceRule_Groups_GroupId",
                table: "EntranceRule");

            migrationBuilder.DropForeignKey(
                name: "FK_FeedBacks_Accounts_AccountId",
                table: "FeedBacks");

            migrationBuilder.DropForeignKey(
                name: "FK_FeedBacks_Accounts_CreatedBy",
                table: "FeedBacks");

            migrationBuilder.DropForeignKey(
                name: "FK_FeedBacks_Accounts_DeletedBy",
                table: "FeedBacks");

            migrationBuilder.DropForeignKey(
                name: "FK_FeedBacks_Accounts_EditedBy",
                table: "FeedBacks");

            // Files points outward to seven tables: an owning account through the column named
            // AccountFiles, a conversation, an EduGroup, an education record, a lesson, a
            // QuestionSet through QuestionSetIllustration, and a student. Every one of these
            // returns as SetNull, so deleting any of those parents leaves the file row in place.
            migrationBuilder.DropForeignKey(
                name: "FK_Files_Accounts_AccountFiles",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_Accounts_CreatedBy",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_Accounts_DeletedBy",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_Accounts_EditedBy",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_Conversations_ConversationId",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_EduGroup_EduGroupId",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_Education_EducationId",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_Lessons_LessonId",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_QuestionSet_QuestionSetIllustration",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_Students_StudentId",
                table: "Files");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupActivities_Accounts_CreatedBy",
                table: "GroupActivities");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupActivities_Accounts_DeletedBy",
                table: "GroupActivities");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupActivities_Accounts_EditedBy",
                table: "GroupActivities");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupActivities_Activities_ActivityId",
                table: "GroupActivities");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupActivities_Groups_GroupId",
                table: "GroupActivities");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Accounts_CreatedBy",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Accounts_DeletedBy",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Accounts_EditedBy",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Groups_GroupId",
                table: "GroupBillingPlan");

            // PlanId on GroupBillingPlan refers to Invoices. InvoiceItems also has a PlanId that
            // refers to Invoices, and the two are restored with different rules: Cascade here and
            // SetNull on InvoiceItems.
            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Invoices_PlanId",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_Groups_Accounts_CreatedBy",
                table: "Groups");

            migrationBuilder.DropForeignKey(
                name: "FK_Groups_Accounts_DeletedBy",
                table: "Groups");

            migrationBuilder.DropForeignKey(
                name: "FK_Groups_Accounts_EditedBy",
                table: "Groups");

            migrationBuilder.DropForeignKey(
                name: "FK_Groups_Availabilities_AvailabilityId",
                table: "Groups");

            // PreviewGroupId makes Groups refer to another row of Groups.
            migrationBuilder.DropForeignKey(
                name: "FK_Groups_Groups_PreviewGroupId",
                table: "Groups");

            migrationBuilder.DropForeignKey(
                name: "FK_Groups_Sections_SectionId",
                table: "Groups");

            migrationBuilder.DropForeignKey(
                name: "FK_Groups_Tracks_TrackId",
                table: "Groups");

            migrationBuilder.DropForeignKey(
                name: "FK_IdentityGroup_Accounts_AccountId",
                table: "IdentityGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_IdentityGroup_Accounts_CreatedBy",
                table: "IdentityGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_IdentityGroup_Accounts_DeletedBy",
                table: "IdentityGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_IdentityGroup_Accounts_EditedBy",
                table: "IdentityGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_IdentityGroup_Groups_GroupId",
                table: "IdentityGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_IdentityGroup_IdentityGroup_IdentityGroupId",
                table: "IdentityGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_IdentityGroup_Schools_SchoolId",
                table: "IdentityGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_IdentityGroup_Tracks_TrackId",
                table: "IdentityGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Accounts_CreatedBy",
                table: "InvoiceItems");

            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Accounts_DeletedBy",
                table: "InvoiceItems");

            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Accounts_EditedBy",
                table: "InvoiceItems");

            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Invoices_PlanId",
                table: "InvoiceItems");

            // InvoiceItems points at Money three times, through AmountId, DiscountId and
            // UnitCostId. One item can therefore hold three separate Money rows, and each link is
            // dropped and restored on its own.
            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Money_AmountId",
                table: "InvoiceItems");

            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Money_DiscountId",
                table: "InvoiceItems");

            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Money_UnitCostId",
                table: "InvoiceItems");

            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Students_StudentId",
                table: "InvoiceItems");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoices_Accounts_CreatedBy",
                table: "Invoices");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoices_Accounts_DeletedBy",
                table: "Invoices");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoices_Accounts_EditedBy",
                table: "Invoices");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoices_Campaigns_CampaignId",
                table: "Invoices");

            migrationBuilder.DropForeignKey(
                name: "FK_JobPositions_Accounts_CreatedBy",
                table: "JobPositions");

            migrationBuilder.DropForeignKey(
                name: "FK_JobPositions_Accounts_DeletedBy",
                table: "JobPositions");

            migrationBuilder.DropForeignKey(
                name: "FK_JobPositions_Accounts_EditedBy",
                table: "JobPositions");

            migrationBuilder.DropForeignKey(
                name: "FK_JobPositions_Addresses_AddressId",
                table: "JobPositions");

            migrationBuilder.DropForeignKey(
                name: "FK_Lessons_Accounts_CreatedBy",
                table: "Lessons");

            migrationBuilder.DropForeignKey(
                name: "FK_Lessons_Accounts_DeletedBy",
                table: "Lessons");

            migrationBuilder.DropForeignKey(
                name: "FK_Lessons_Accounts_EditedBy",
                table: "Lessons");

            migrationBuilder.DropForeignKey(
                name: "FK_Lessons_Campaigns_CampaignId",
                table: "Lessons");

            migrationBuilder.DropForeignKey(
                name: "FK_Lessons_Disciplines_DisciplineId",
                table: "Lessons");

            migrationBuilder.DropForeignKey(
                name: "FK_Likes_Accounts_AccountId",
                table: "Likes");

            migrationBuilder.DropForeignKey(
                name: "FK_Likes_Accounts_CreatedBy",
                table: "Likes");

            migrationBuilder.DropForeignKey(
                name: "FK_Likes_Accounts_DeletedBy",
                table: "Likes");

            migrationBuilder.DropForeignKey(
                name: "FK_Likes_Accounts_EditedBy",
                table: "Likes");

            migrationBuilder.DropForeignKey(
                name: "FK_Likes_Posts_PostId",
                table: "Likes");

            // Marks hangs off a schedule, a staff entry and a student, and also names a
            // notification.
            migrationBuilder.DropForeignKey(
                name: "FK_Marks_Accounts_CreatedBy",
                table: "Marks");

            migrationBuilder.DropForeignKey(
                name: "FK_Marks_Accounts_DeletedBy",
                table: "Marks");

            migrationBuilder.DropForeignKey(
                name: "FK_Marks_Accounts_EditedBy",
                table: "Marks");

            migrationBuilder.DropForeignKey(
                name: "FK_Marks_Notification_NotificationId",
                table: "Marks");

            migrationBuilder.DropForeignKey(
                name: "FK_Marks_Schedules_ScheduleId",
                table: "Marks");

            migrationBuilder.DropForeignKey(
                name: "FK_Marks_Staffs_StaffId",
                table: "Marks");

            migrationBuilder.DropForeignKey(
                name: "FK_Marks_Students_StudentId",
                table: "Marks");

            // Messages references Accounts in two roles, the audit trio and SenderId. It also
            // references a chat and an attachment file.
            migrationBuilder.DropForeignKey(
                name: "FK_Messages_Accounts_CreatedBy",
                table: "Messages");

            migrationBuilder.DropForeignKey(
                name: "FK_Messages_Accounts_DeletedBy",
                table: "Messages");

            migrationBuilder.DropForeignKey(
                name: "FK_Messages_Accounts_EditedBy",
                table: "Messages");

            migrationBuilder.DropForeignKey(
                name: "FK_Messages_Accounts_SenderId",
                table: "Messages");

            migrationBuilder.DropForeignKey(
                name: "FK_Messages_Chats_ChatId",
                table: "Messages");

            migrationBuilder.DropForeignKey(
                name: "FK_Messages_Files_AttachmentId",
                table: "Messages");

            migrationBuilder.DropForeignKey(
                name: "FK_Money_Accounts_CreatedBy",
                table: "Money");

            migrationBuilder.DropForeignKey(
                name: "FK_Money_Accounts_DeletedBy",
                table: "Money");

            migrationBuilder.DropForeignKey(
                name: "FK_Money_Accounts_EditedBy",
                table: "Money");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_Accounts_CreatedBy",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_Accounts_DeletedBy",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_Accounts_EditedBy",
                table: "Notification");

            // Notification names a delivery order, a notification preference and an operation.
            // Only the preference link returns as Cascade.
            migrationBuilder.DropForeignKey(
                name: "FK_Notification_DeliveryOrder_DeliveryId",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_NotificationPreference_PreferenceId",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_Operation_OperationId",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_NotificationPreference_Accounts_CreatedBy",
                table: "NotificationPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_NotificationPreference_Accounts_DeletedBy",
                table: "NotificationPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_NotificationPreference_Accounts_EditedBy",
                table: "NotificationPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Accounts_CreatedBy",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Accounts_DeletedBy",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Accounts_EditedBy",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Error_ErrorId",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Money_AmountId",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_NotificationPreference_NotificationPreferenceId",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Payments_PaymentId",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_Paychecks_Accounts_CreatedBy",
                table: "Paychecks");

            migrationBuilder.DropForeignKey(
                name: "FK_Paychecks_Accounts_DeletedBy",
                table: "Paychecks");

            migrationBuilder.DropForeignKey(
                name: "FK_Paychecks_Accounts_EditedBy",
                table: "Paychecks");

            migrationBuilder.DropForeignKey(
                name: "FK_Paychecks_Money_TotalId",
                table: "Paychecks");

            migrationBuilder.DropForeignKey(
                name: "FK_Paychecks_Payments_PaymentId",
                table: "Paychecks");

            migrationBuilder.DropForeignKey(
                name: "FK_Paychecks_Staffs_StaffId",
                table: "Paychecks");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Accounts_CreatedBy",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Accounts_DeletedBy",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Accounts_EditedBy",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Accounts_OwnerId",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_InvoiceItems_ItemId",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Money_AmountId",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Posts_Accounts_AccountId",
                table: "Posts");

            migrationBuilder.DropForeignKey(
                name: "FK_Posts_Accounts_CreatedBy",
                table: "Posts");

            migrationBuilder.DropForeignKey(
                name: "FK_Posts_Accounts_DeletedBy",
                table: "Posts");

            migrationBuilder.DropForeignKey(
                name: "FK_Posts_Accounts_EditedBy",
                table: "Posts");

            migrationBuilder.DropForeignKey(
                name: "FK_Posts_Files_DocumentId",
                table: "Posts");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_Accounts_CreatedBy",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_Accounts_DeletedBy",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_Accounts_EditedBy",
                table: "Preferences");

            // Preferences holds five links out to the narrower tables AuthPreference,
            // BillingPreference, CulturePreference, EmailPreference and NotificationPreference.
            // Each of those tables links back to Accounts through its own audit trio, so these
            // keys also form two-way references with Accounts.
            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_AuthPreference_AuthId",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_BillingPreference_BillingId",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_CulturePreference_CultureId",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_EmailPreference_EmailPreferenceId",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_NotificationPreference_NotificationId",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Privilege_Accounts_CreatedBy",
                table: "Privilege");

            migrationBuilder.DropForeignKey(
                name: "FK_Privilege_Accounts_DeletedBy",
                table: "Privilege");

            migrationBuilder.DropForeignKey(
                name: "FK_Privilege_Accounts_EditedBy",
                table: "Privilege");

            migrationBuilder.DropForeignKey(
                name: "FK_Privilege_IdentityGroup_IdentityGroupId",
                table: "Privilege");

            migrationBuilder.DropForeignKey(
                name: "FK_Privilege_Staffs_StaffId",
                table: "Privilege");

            migrationBuilder.DropForeignKey(
                name: "FK_Providers_Accounts_CreatedBy",
                table: "Providers");

            migrationBuilder.DropForeignKey(
                name: "FK_Providers_Accounts_DeletedBy",
                table: "Providers");

            migrationBuilder.DropForeignKey(
                name: "FK_Providers_Accounts_EditedBy",
                table: "Providers");

            migrationBuilder.DropForeignKey(
                name: "FK_Providers_Schools_SchoolId",
                table: "Providers");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Accounts_CreatedBy",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Accounts_DeletedBy",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Accounts_EditedBy",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Disciplines_DisciplineId",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmTest_Accounts_CreatedBy",
                table: "QcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmTest_Accounts_DeletedBy",
                table: "QcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmTest_Accounts_EditedBy",
                table: "QcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmTest_Schedules_ScheduleId",
                table: "QcmTest");

            migrationBuilder.DropForeignKey(
                name: "FK_QuestionSet_Accounts_CreatedBy",
                table: "QuestionSet");

            migrationBuilder.DropForeignKey(
                name: "FK_QuestionSet_Accounts_DeletedBy",
                table: "QuestionSet");

            migrationBuilder.DropForeignKey(
                name: "FK_QuestionSet_Accounts_EditedBy",
                table: "QuestionSet");

            migrationBuilder.DropForeignKey(
                name: "FK_QuestionSet_QcmQuestion_QuestionId",
                table: "QuestionSet");

            // Ratings has four non-audit targets: an account, a school, a staff entry and a
            // student. All four are dropped here and all are restored with the same rule.
            migrationBuilder.DropForeignKey(
                name: "FK_Ratings_Accounts_AccountId",
                table: "Ratings");

            migrationBuilder.DropForeignKey(
                name: "FK_Ratings_Accounts_CreatedBy",
                table: "Ratings");

            migrationBuilder.DropForeignKey(
                name: "FK_Ratings_Accounts_DeletedBy",
                table: "Ratings");

            migrationBuilder.DropForeignKey(
                name: "FK_Ratings_Accounts_EditedBy",
                table: "Ratings");

            migrationBuilder.DropForeignKey(
                name: "FK_Ratings_Schools_SchoolId",
                table: "Ratings");

            migrationBuilder.DropForeignKey(
                name: "FK_Ratings_Staffs_StaffId",
                table: "Ratings");

            migrationBuilder.DropForeignKey(
                name: "FK_Ratings_Students_StudentId",
                table: "Ratings");

            migrationBuilder.DropForeignKey(
                name: "FK_Response_Accounts_CreatedBy",
                table: "Response");

            migrationBuilder.DropForeignKey(
                name: "FK_Response_Accounts_DeletedBy",
                table: "Response");

            migrationBuilder.DropForeignKey(
                name: "FK_Response_Accounts_EditedBy",
                table: "Response");

            migrationBuilder.DropForeignKey(
                name: "FK_Response_QcmQuestion_QuestionId",
                table: "Response");

            migrationBuilder.DropForeignKey(
                name: "FK_Response_Students_StudentId",
                table: "Response");

            migrationBuilder.DropForeignKey(
                name: "FK_Rooms_Accounts_CreatedBy",
                table: "Rooms");

            migrationBuilder.DropForeignKey(
                name: "FK_Rooms_Accounts_DeletedBy",
                table: "Rooms");

            migrationBuilder.DropForeignKey(
                name: "FK_Rooms_Accounts_EditedBy",
                table: "Rooms");

            migrationBuilder.DropForeignKey(
                name: "FK_Rooms_Availabilities_AvailabilityId",
                table: "Rooms");

            migrationBuilder.DropForeignKey(
                name: "FK_Rooms_Building_BuildingId",
                table: "Rooms");

            migrationBuilder.DropForeignKey(
                name: "FK_RRule_Accounts_CreatedBy",
                table: "RRule");

            migrationBuilder.DropForeignKey(
                name: "FK_RRule_Accounts_DeletedBy",
                table: "RRule");

            migrationBuilder.DropForeignKey(
                name: "FK_RRule_Accounts_EditedBy",
                table: "RRule");

            migrationBuilder.DropForeignKey(
                name: "FK_RRule_Availabilities_AvailabilityId",
                table: "RRule");

            migrationBuilder.DropForeignKey(
                name: "FK_Salaries_Accounts_CreatedBy",
                table: "Salaries");

            migrationBuilder.DropForeignKey(
                name: "FK_Salaries_Accounts_DeletedBy",
                table: "Salaries");

            migrationBuilder.DropForeignKey(
                name: "FK_Salaries_Accounts_EditedBy",
                table: "Salaries");

            migrationBuilder.DropForeignKey(
                name: "FK_Salaries_Disciplines_DisciplineId",
                table: "Salaries");

            migrationBuilder.DropForeignKey(
                name: "FK_Salaries_Groups_GroupId",
                table: "Salaries");

            migrationBuilder.DropForeignKey(
                name: "FK_Salaries_Money_AmountId",
                table: "Salaries");

            migrationBuilder.DropForeignKey(
                name: "FK_Salaries_Money_HourPayId",
                table: "Salaries");

            migrationBuilder.DropForeignKey(
                name: "FK_Salaries_Staffs_StaffId",
                table: "Salaries");

            // Schedules links out to five tables: activity, discipline, RRule, room and teacher.
            // It is itself the Cascade parent of Assiduities, Marks and QcmTest.
            migrationBuilder.DropForeignKey(
                name: "FK_Schedules_Accounts_CreatedBy",
                table: "Schedules");

            migrationBuilder.DropForeignKey(
                name: "FK_Schedules_Accounts_DeletedBy",
                table: "Schedules");

            migrationBuilder.DropForeignKey(
                name: "FK_Schedules_Accounts_EditedBy",
                table: "Schedules");

            migrationBuilder.DropForeignKey(
                name: "FK_Schedules_Activities_ActivityId",
                table: "Schedules");

            migrationBuilder.DropForeignKey(
                name: "FK_Schedules_Disciplines_DisciplineId",
                table: "Schedules");

            migrationBuilder.DropForeignKey(
                name: "FK_Schedules_RRule_RRuleId",
                table: "Schedules");

            migrationBuilder.DropForeignKey(
                name: "FK_Schedules_Rooms_RoomId",
                table: "Schedules");

            // TeacherId on Schedules refers to Staffs, even though other tables name their link to
            // Staffs StaffId.
            migrationBuilder.DropForeignKey(
                name: "FK_Schedules_Staffs_TeacherId",
                table: "Schedules");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Accounts_CreatedBy",
                table: "Schools");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Accounts_DeletedBy",
                table: "Schools");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Accounts_EditedBy",
                table: "Schools");

            // PrincipalId is the one link from Schools to Accounts outside the audit trio. It is
            // restored as Cascade, unlike the three audit links on the same table.
            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Accounts_PrincipalId",
                table: "Schools");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Addresses_AddressId",
                table: "Schools");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Files_LogoId",
                table: "Schools");

            // Schools depends on SchoolSetting through SettingId, and SchoolSetting is about to
            // gain its own AcademicId link. After this step, the path from a school to its
            // academic values runs Schools to SchoolSetting to AcademicPreference.
            migrationBuilder.DropForeignKey(
                name: "FK_Schools_SchoolSetting_SettingId",
                table: "Schools");

            migrationBuilder.DropForeignKey(
                name: "FK_SchoolSetting_Accounts_CreatedBy",
                table: "SchoolSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_SchoolSetting_Accounts_DeletedBy",
                table: "SchoolSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_SchoolSetting_Accounts_EditedBy",
                table: "SchoolSetting");

            // The SchoolSetting link to CulturePreference is dropped together with the table's
            // audit keys. The plain index on CultureId is removed just after, and the link is
            // restored only once the unique replacement index exists.
            migrationBuilder.DropForeignKey(
                name: "FK_SchoolSetting_CulturePreference_CultureId",
                table: "SchoolSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_Sections_Accounts_CreatedBy",
                table: "Sections");

            migrationBuilder.DropForeignKey(
                name: "FK_Sections_Accounts_DeletedBy",
                table: "Sections");

            migrationBuilder.DropForeignKey(
                name: "FK_Sections_Accounts_EditedBy",
                table: "Sections");

            migrationBuilder.DropForeignKey(
                name: "FK_Sections_Schools_SchoolId",
                table: "Sections");

            // Staffs has six non-audit links: its account, an approval, an availability, an
            // IdentityGroup, its school and another staff row through SupervisorId.
            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Accounts_AccountId",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Accounts_CreatedBy",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Accounts_DeletedBy",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Accounts_EditedBy",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Approvations_ApprovalId",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Availabilities_AvailabilityId",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_IdentityGroup_IdentityGroupId",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Schools_SchoolId",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Staffs_SupervisorId",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Students_Accounts_AccountId",
                table: "Students");

            migrationBuilder.DropForeignKey(
                name: "FK_Students_Accounts_CreatedBy",
                table: "Students");

            migrationBuilder.DropForeignKey(
                name: "FK_Students_Accounts_DeletedBy",
                table: "Students");

            migrationBuilder.DropForeignKey(
                name: "FK_Students_Accounts_EditedBy",
                table: "Students");

            migrationBuilder.DropForeignKey(
                name: "FK_Students_Approvations_ApprovalId",
                table: "Students");

            migrationBuilder.DropForeignKey(
                name: "FK_Students_Schools_SchoolId",
                table: "Students");

            migrationBuilder.DropForeignKey(
                name: "FK_Submission_Accounts_CreatedBy",
                table: "Submission");

            migrationBuilder.DropForeignKey(
                name: "FK_Submission_Accounts_DeletedBy",
                table: "Submission");

            migrationBuilder.DropForeignKey(
                name: "FK_Submission_Accounts_EditedBy",
                table: "Submission");

            migrationBuilder.DropForeignKey(
                name: "FK_Submission_Admissions_AdmissionId",
                table: "Submission");

            // RuleId on Submission points at EntranceRule, and DocumentId points at Files.
            migrationBuilder.DropForeignKey(
                name: "FK_Submission_EntranceRule_RuleId",
                table: "Submission");

            migrationBuilder.DropForeignKey(
                name: "FK_Submission_Files_DocumentId",
                table: "Submission");

            migrationBuilder.DropForeignKey(
                name: "FK_Terms_Accounts_CreatedBy",
                table: "Terms");

            migrationBuilder.DropForeignKey(
                name: "FK_Terms_Accounts_DeletedBy",
                table: "Terms");

            migrationBuilder.DropForeignKey(
                name: "FK_Terms_Accounts_EditedBy",
                table: "Terms");

            migrationBuilder.DropForeignKey(
                name: "FK_Terms_Campaigns_CampaignId",
                table: "Terms");

            migrationBuilder.DropForeignKey(
                name: "FK_Tracks_Accounts_CreatedBy",
                table: "Tracks");

            migrationBuilder.DropForeignKey(
                name: "FK_Tracks_Accounts_DeletedBy",
                table: "Tracks");

            migrationBuilder.DropForeignKey(
                name: "FK_Tracks_Accounts_EditedBy",
                table: "Tracks");

            migrationBuilder.DropForeignKey(
                name: "FK_Tracks_Schools_SchoolId",
                table: "Tracks");

            // The existing non-unique IX_SchoolSetting_CultureId has to go before a unique index
            // with the same name can be created. SQLite keeps index names unique within a schema
            // and rejects a second CREATE INDEX under a name that is already taken.
            migrationBuilder.DropIndex(
                name: "IX_SchoolSetting_CultureId",
                table: "SchoolSetting");

            // AcademicId is added as nullable with no default, so every SchoolSetting row already
            // in the table receives NULL and stays valid. SQLite only accepts a NOT NULL column
            // added this way if it has a default. The SetNull rule attached to this column further
            // down also needs a column that can hold NULL.
            migrationBuilder.AddColumn<long>(
                name: "AcademicId",
                table: "SchoolSetting",
                type: "INTEGER",
                nullable: true);

            // Each AcademicPreference row holds one set of academic values. ExamDuration, Start
            // and Stop are NOT NULL with no default, so every insert must supply all three.
            // Columns typed BIGINT and columns typed INTEGER both get INTEGER affinity under
            // SQLite's type rules, because each type name contains INT, so all of them store the
            // same 64-bit integers. DeletedBy, EditedBy and EditedAt are nullable.
            migrationBuilder.CreateTable(
                name: "AcademicPreference",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    CreatedAt = table.Column<bool>(type: "INTEGER", nullable: true),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    ExamDuration = table.Column<long>(type: "BIGINT", nullable: false),
                    Start = table.Column<long>(type: "INTEGER", nullable: false),
                    Stop = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    EditedAt = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    // The Sqlite:Autoincrement annotation on Id makes this an AUTOINCREMENT rowid
                    // key. SQLite then hands out ids above the largest one ever used in this table
                    // and never reuses a deleted id. Example: rows 1 to 3 exist and row 3 is
                    // removed; the next insert receives 4, not 3.
                    table.PrimaryKey("PK_AcademicPreference", x => x.Id);
                    // These audit keys are declared inside CreateTable, so they are part of the
                    // new table's first definition. They need none of the table rebuilds that the
                    // AddForeignKey calls on existing tables go through.
                    table.ForeignKey(
                        name: "FK_AcademicPreference_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    // DeletedBy is nullable. When the account it names is removed, SQLite writes
                    // NULL into it and keeps the preference row. Example: a preference with
                    // DeletedBy 9 ends with DeletedBy NULL after account 9 is deleted.
                    table.ForeignKey(
                        name: "FK_AcademicPreference_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    // EditedBy works the same way. It is nullable, and deleting the account it
                    // names empties the column while leaving the row.
                    table.ForeignKey(
                        name: "FK_AcademicPreference_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                });

            // The unique index makes the SchoolSetting to AcademicPreference link one-to-one: no
            // two settings can share a preference row. SQLite treats NULLs as distinct in a unique
            // index, so any number of settings may have AcademicId NULL. Example: settings hold
            // NULL, NULL and 5; giving a fourth setting AcademicId 5 fails with a constraint
            // error.
            migrationBuilder.CreateIndex(
                name: "IX_SchoolSetting_AcademicId",
                table: "SchoolSetting",
                column: "AcademicId",
                unique: true);

            // CultureId is indexed again under the freed name, now as unique. This step requires
            // that no two existing SchoolSetting rows share a non-null CultureId. If two rows both
            // hold 3, creating the index fails and Up stops at this call.
            migrationBuilder.CreateIndex(
                name: "IX_SchoolSetting_CultureId",
                table: "SchoolSetting",
                column: "CultureId",
                unique: true);

            // The indexes on the audit columns let SQLite find the child rows quickly when an
            // account is deleted and a delete rule has to be applied. Without an index on a child
            // column, SQLite scans the whole table for every deleted account.
            migrationBuilder.CreateIndex(
                name: "IX_AcademicPreference_CreatedBy",
                table: "AcademicPreference",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AcademicPreference_DeletedBy",
                table: "AcademicPreference",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AcademicPreference_EditedBy",
                table: "AcademicPreference",
                column: "EditedBy");

            // From here each relationship is restored with an explicit rule. On every table the
            // audit trio gets SetNull: deleting an account empties CreatedBy, DeletedBy or
            // EditedBy wherever they name it, and nothing is removed through those three columns.
            // SQLite applies these rules only while foreign key enforcement is on for the
            // connection. Without it the keys are stored, but a delete neither empties nor removes
            // anything.
            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Accounts_CreatedBy",
                table: "Accounts",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Accounts_DeletedBy",
                table: "Accounts",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Accounts_EditedBy",
                table: "Accounts",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Example: accounts 2 and 3 both name account 1 as ParentId. Deleting account 1
            // rewrites ParentId to NULL on 2 and 3 and keeps both rows. Accounts that name 2 or 3
            // are untouched, because SetNull does not travel further down the chain.
            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Accounts_ParentId",
                table: "Accounts",
                column: "ParentId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Removing an Addresses row empties AddressId on each account that used it, and the
            // account stays. JobPositions and Schools use the same rule for their own AddressId.
            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Addresses_AddressId",
                table: "Accounts",
                column: "AddressId",
                principalTable: "Addresses",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting a Files row used as a photo empties PhotoId on the account. Files links to
            // its owning account with SetNull too, so removing an account does not reach its photo
            // either.
            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Files_PhotoId",
                table: "Accounts",
                column: "PhotoId",
                principalTable: "Files",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // When its Preferences row goes, the account keeps its row and only loses
            // PreferenceId. The Preferences row has its own five links out to the narrower
            // preference tables further down.
            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Preferences_PreferenceId",
                table: "Accounts",
                column: "PreferenceId",
                principalTable: "Preferences",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Activities_Accounts_CreatedBy",
                table: "Activities",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Activities_Accounts_DeletedBy",
                table: "Activities",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Activities_Accounts_EditedBy",
                table: "Activities",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Activities is the first of many tables owned by Schools through Cascade, so deleting
            // a school deletes its activities. Each removed activity then cascades into Classes
            // and GroupActivities, but only empties ActivityId on Schedules, as the keys further
            // down show.
            migrationBuilder.AddForeignKey(
                name: "FK_Activities_Schools_SchoolId",
                table: "Activities",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Addresses_Accounts_CreatedBy",
                table: "Addresses",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Addresses_Accounts_DeletedBy",
                table: "Addresses",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Addresses_Accounts_EditedBy",
                table: "Addresses",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Accounts_CreatedBy",
                table: "Admissions",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Accounts_DeletedBy",
                table: "Admissions",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Accounts_EditedBy",
                table: "Admissions",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // An admission keeps existing when its approval, education record, CV file or photo
            // file is removed; only the matching column is emptied. Of the links restored here,
            // only the campaign, group and student keys remove the admission.
            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Approvations_ApprovalId",
                table: "Admissions",
                column: "ApprovalId",
                principalTable: "Approvations",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting a campaign deletes its admissions. Campaigns are themselves owned by
            // Schools through Cascade, so removing school 1 removes its campaigns and with them
            // every admission tied to those campaigns.
            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Campaigns_CampaignId",
                table: "Admissions",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Education_EducationId",
                table: "Admissions",
                column: "EducationId",
                principalTable: "Education",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Files_CvId",
                table: "Admissions",
                column: "CvId",
                principalTable: "Files",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Files_PhotoId",
                table: "Admissions",
                column: "PhotoId",
                principalTable: "Files",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting a group also deletes its admissions. An admission tied to campaign 4 and
            // group 9 is removed if either parent goes. SQLite accepts several cascade paths
            // reaching the same row; the row is gone after the first path reaches it.
            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Groups_GroupId",
                table: "Admissions",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Admissions also go with their student. Students cascade from both their account and
            // their school, so an admission can be removed by deleting its student's account, the
            // school, the campaign, the group or the student.
            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Students_StudentId",
                table: "Admissions",
                column: "StudentId",
                principalTable: "Students",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Approvations_Accounts_CreatedBy",
                table: "Approvations",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Approvations_Accounts_DeletedBy",
                table: "Approvations",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Approvations_Accounts_EditedBy",
                table: "Approvations",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Approvations_Operation_OperationId",
                table: "Approvations",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Approvals belong to a school and are deleted with it. Admissions, Education,
            // EduLang, Enrollments, Staffs and Students that pointed at those approvals only have
            // ApprovalId emptied through this relationship. Some of them still go in the same
            // school delete through their own Cascade links.
            migrationBuilder.AddForeignKey(
                name: "FK_Approvations_Schools_SchoolId",
                table: "Approvations",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // An Assiduities row is removed with the account in AccountId. This is separate from
            // the audit columns on the same table, which only empty.
            migrationBuilder.AddForeignKey(
                name: "FK_Assiduities_Accounts_AccountId",
                table: "Assiduities",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Assiduities_Accounts_CreatedBy",
                table: "Assiduities",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Assiduities_Accounts_DeletedBy",
                table: "Assiduities",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Assiduities_Accounts_EditedBy",
                table: "Assiduities",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting a schedule deletes its Assiduities rows. The same schedule delete also
            // reaches its Marks and QcmTest rows through their own Cascade keys.
            migrationBuilder.AddForeignKey(
                name: "FK_Assiduities_Schedules_ScheduleId",
                table: "Assiduities",
                column: "ScheduleId",
                principalTable: "Schedules",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // The StaffId key gives Assiduities a third Cascade parent. A row with AccountId 4,
            // ScheduleId 20 and StaffId 6 is removed by deleting any one of account 4, schedule 20
            // or staff 6.
            migrationBuilder.AddForeignKey(
                name: "FK_Assiduities_Staffs_StaffId",
                table: "Assiduities",
                column: "StaffId",
                principalTable: "Staffs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // An audit entry outlives the account it names. Deleting that account empties
            // AccountId and keeps the entry.
            migrationBuilder.AddForeignKey(
                name: "FK_Audits_Accounts_AccountId",
                table: "Audits",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Audits_Accounts_CreatedBy",
                table: "Audits",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Audits_Accounts_DeletedBy",
                table: "Audits",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Audits_Accounts_EditedBy",
                table: "Audits",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Audit entries are still deleted with their school. So removing a school removes its
            // audit entries, even though removing the account they name does not.
            migrationBuilder.AddForeignKey(
                name: "FK_Audits_Schools_SchoolId",
                table: "Audits",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // AuthPreference, BillingPreference, BackupPolicy, Configs, EmailPreference, Money and
            // NotificationPreference carry only the audit trio as outgoing keys in this step. None
            // of their own keys can remove their rows.
            migrationBuilder.AddForeignKey(
                name: "FK_AuthPreference_Accounts_CreatedBy",
                table: "AuthPreference",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_AuthPreference_Accounts_DeletedBy",
                table: "AuthPreference",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_AuthPreference_Accounts_EditedBy",
                table: "AuthPreference",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Availabilities_Accounts_CreatedBy",
                table: "Availabilities",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Availabilities_Accounts_DeletedBy",
                table: "Availabilities",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Availabilities_Accounts_EditedBy",
                table: "Availabilities",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Availabilities is referenced from Building, Disciplines, Groups, Rooms, RRule and
            // Staffs, always with SetNull. Its own links to a campaign and a student are SetNull
            // too, so no key here cascades into or out of an availability row.
            migrationBuilder.AddForeignKey(
                name: "FK_Availabilities_Campaigns_CampaignId",
                table: "Availabilities",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Removing student 12 keeps each availability row that named 12, with StudentId
            // emptied. The same delete removes student 12's admissions, enrollments, marks and
            // responses.
            migrationBuilder.AddForeignKey(
                name: "FK_Availabilities_Students_StudentId",
                table: "Availabilities",
                column: "StudentId",
                principalTable: "Students",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BackgroundJobs_Accounts_CreatedBy",
                table: "BackgroundJobs",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BackgroundJobs_Accounts_DeletedBy",
                table: "BackgroundJobs",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BackgroundJobs_Accounts_EditedBy",
                table: "BackgroundJobs",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Example: job 3 names job 2 and job 2 names job 1. Deleting job 2 empties
            // PreviousBackgroundJobId on job 3 and leaves job 1 as it was, so the chain is split
            // in two rather than shortened.
            migrationBuilder.AddForeignKey(
                name: "FK_BackgroundJobs_BackgroundJobs_PreviousBackgroundJobId",
                table: "BackgroundJobs",
                column: "PreviousBackgroundJobId",
                principalTable: "BackgroundJobs",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Removing a backup policy empties BackupPolicyId on the jobs that used it. When a job
            // itself is deleted, CulturePreference and Deliveries rows only lose their
            // BackgroundJobId.
            migrationBuilder.AddForeignKey(
                name: "FK_BackgroundJobs_BackupPolicy_BackupPolicyId",
                table: "BackgroundJobs",
                column: "BackupPolicyId",
                principalTable: "BackupPolicy",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BackupPolicy_Accounts_CreatedBy",
                table: "BackupPolicy",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BackupPolicy_Accounts_DeletedBy",
                table: "BackupPolicy",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BackupPolicy_Accounts_EditedBy",
                table: "BackupPolicy",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BillingPreference_Accounts_CreatedBy",
                table: "BillingPreference",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BillingPreference_Accounts_DeletedBy",
                table: "BillingPreference",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BillingPreference_Accounts_EditedBy",
                table: "BillingPreference",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Building_Accounts_CreatedBy",
                table: "Building",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Building_Accounts_DeletedBy",
                table: "Building",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Building_Accounts_EditedBy",
                table: "Building",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // A building whose availability row is removed keeps its row with AvailabilityId
            // emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Building_Availabilities_AvailabilityId",
                table: "Building",
                column: "AvailabilityId",
                principalTable: "Availabilities",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Buildings go with their school, and Rooms cascade from Building, so deleting a
            // school removes its rooms too. Any Schedules row that used one of those rooms
            // survives with RoomId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Building_Schools_SchoolId",
                table: "Building",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Campaigns_Accounts_CreatedBy",
                table: "Campaigns",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Campaigns_Accounts_DeletedBy",
                table: "Campaigns",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Campaigns_Accounts_EditedBy",
                table: "Campaigns",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Campaigns are owned by the school. Each deleted campaign cascades into Admissions,
            // Classes, Enrollments, Lessons and Terms. It only empties CampaignId on
            // Availabilities and Invoices, so a removed campaign's invoices stay in their table.
            migrationBuilder.AddForeignKey(
                name: "FK_Campaigns_Schools_SchoolId",
                table: "Campaigns",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // A campaign is not removed with its section; only SectionId is emptied. Sections are
            // owned by the school through Cascade, so in a school delete the campaign is removed
            // through its own SchoolId anyway.
            migrationBuilder.AddForeignKey(
                name: "FK_Campaigns_Sections_SectionId",
                table: "Campaigns",
                column: "SectionId",
                principalTable: "Sections",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Chapter_Accounts_CreatedBy",
                table: "Chapter",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Chapter_Accounts_DeletedBy",
                table: "Chapter",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Chapter_Accounts_EditedBy",
                table: "Chapter",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Chapters go with their lesson. Lessons cascade from both Campaigns and Disciplines,
            // so removing a discipline reaches its chapters two levels down.
            migrationBuilder.AddForeignKey(
                name: "FK_Chapter_Lessons_LessonId",
                table: "Chapter",
                column: "LessonId",
                principalTable: "Lessons",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Chats_Accounts_CreatedBy",
                table: "Chats",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Chats_Accounts_DeletedBy",
                table: "Chats",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Chats_Accounts_EditedBy",
                table: "Chats",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Unlike most tables tied to a school, Chats keep their rows when the school is
            // deleted, with SchoolId emptied. Their Messages also stay, since Messages cascade
            // only from their chat or their sender account.
            migrationBuilder.AddForeignKey(
                name: "FK_Chats_Schools_SchoolId",
                table: "Chats",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Accounts_CreatedBy",
                table: "Classes",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Accounts_DeletedBy",
                table: "Classes",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Accounts_EditedBy",
                table: "Classes",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting any one of a class's three parents, its activity, campaign or discipline,
            // removes the class.
            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Activities_ActivityId",
                table: "Classes",
                column: "ActivityId",
                principalTable: "Activities",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Campaigns_CampaignId",
                table: "Classes",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Because Classes cascade from Disciplines, deleting discipline 3 removes its classes,
            // its courses and its lessons with their chapters. Schedules, salaries and questions
            // on discipline 3 only have DisciplineId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Disciplines_DisciplineId",
                table: "Classes",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Comments are removed with the account in AccountId and with their post. Example:
            // deleting a post with ten comments and five likes removes all fifteen rows, through
            // this table's PostId key and the Likes key further down.
            migrationBuilder.AddForeignKey(
                name: "FK_Comments_Accounts_AccountId",
                table: "Comments",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Comments_Accounts_CreatedBy",
                table: "Comments",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Comments_Accounts_DeletedBy",
                table: "Comments",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Comments_Accounts_EditedBy",
                table: "Comments",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Comments_Posts_PostId",
                table: "Comments",
                column: "PostId",
                principalTable: "Posts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Configs_Accounts_CreatedBy",
                table: "Configs",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Configs_Accounts_DeletedBy",
                table: "Configs",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Configs_Accounts_EditedBy",
                table: "Configs",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Conversations_Accounts_CreatedBy",
                table: "Conversations",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Conversations_Accounts_DeletedBy",
                table: "Conversations",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Conversations_Accounts_EditedBy",
                table: "Conversations",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Example: account 8 sends to account 5 and account 5 is then deleted. The
            // conversation stays, with SenderId 8 and RecipientId NULL.
            migrationBuilder.AddForeignKey(
                name: "FK_Conversations_Accounts_RecipientId",
                table: "Conversations",
                column: "RecipientId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Conversations_Accounts_SenderId",
                table: "Conversations",
                column: "SenderId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting the attached file empties the attachment column. The reverse link,
            // Files.ConversationId, is also SetNull, so neither side's delete removes the other.
            migrationBuilder.AddForeignKey(
                name: "FK_Conversations_Files_AttachementId",
                table: "Conversations",
                column: "AttachementId",
                principalTable: "Files",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Courses_Accounts_CreatedBy",
                table: "Courses",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Courses_Accounts_DeletedBy",
                table: "Courses",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Courses_Accounts_EditedBy",
                table: "Courses",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Courses cascade from both discipline and group. The course for discipline 3 in group
            // 7 disappears when either 3 or 7 is deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Courses_Disciplines_DisciplineId",
                table: "Courses",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Deleting group 7 removes its courses as part of the same delete that removes its
            // admissions, enrollments, entrance rules, group activities and billing plans.
            migrationBuilder.AddForeignKey(
                name: "FK_Courses_Groups_GroupId",
                table: "Courses",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_CulturePreference_Accounts_CreatedBy",
                table: "CulturePreference",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_CulturePreference_Accounts_DeletedBy",
                table: "CulturePreference",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_CulturePreference_Accounts_EditedBy",
                table: "CulturePreference",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // A CulturePreference row keeps its row when the background job it names is removed.
            // Such a row can be named from both Preferences and SchoolSetting, and deleting it
            // only empties CultureId on those rows.
            migrationBuilder.AddForeignKey(
                name: "FK_CulturePreference_BackgroundJobs_BackgroundJobId",
                table: "CulturePreference",
                column: "BackgroundJobId",
                principalTable: "BackgroundJobs",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // The keys on Deliveries never delete a delivery row, because account, job, delivery
            // order and school all use SetNull. A school delete therefore leaves its deliveries
            // with SchoolId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_Accounts_AccountId",
                table: "Deliveries",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_Accounts_CreatedBy",
                table: "Deliveries",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_Accounts_DeletedBy",
                table: "Deliveries",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_Accounts_EditedBy",
                table: "Deliveries",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_BackgroundJobs_BackgroundJobId",
                table: "Deliveries",
                column: "BackgroundJobId",
                principalTable: "BackgroundJobs",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_DeliveryOrder_DeliveryId",
                table: "Deliveries",
                column: "DeliveryId",
                principalTable: "DeliveryOrder",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_Schools_SchoolId",
                table: "Deliveries",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryOrder_Accounts_CreatedBy",
                table: "DeliveryOrder",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryOrder_Accounts_DeletedBy",
                table: "DeliveryOrder",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryOrder_Accounts_EditedBy",
                table: "DeliveryOrder",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // DeliveryOrder likewise only loses its owner or error reference. When a DeliveryOrder
            // row is removed, Deliveries and Notification rows that pointed at it keep their rows
            // with DeliveryId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryOrder_Accounts_OwnerId",
                table: "DeliveryOrder",
                column: "OwnerId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // An Error row is named from DeliveryOrder and from Operation, both through SetNull.
            // Deleting an error therefore removes no order and no operation.
            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryOrder_Error_ErrorId",
                table: "DeliveryOrder",
                column: "ErrorId",
                principalTable: "Error",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Disciplines_Accounts_CreatedBy",
                table: "Disciplines",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Disciplines_Accounts_DeletedBy",
                table: "Disciplines",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Disciplines_Accounts_EditedBy",
                table: "Disciplines",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Disciplines_Availabilities_ScheduleOptionId",
                table: "Disciplines",
                column: "ScheduleOptionId",
                principalTable: "Availabilities",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting a Money row empties HourlyRateId here. Money rows are the target of many
            // amount columns across Disciplines, InvoiceItems, Operation, Paychecks, Payments and
            // Salaries, and every one of those links is SetNull. Removing an amount therefore
            // never removes the record that used it.
            migrationBuilder.AddForeignKey(
                name: "FK_Disciplines_Money_HourlyRateId",
                table: "Disciplines",
                column: "HourlyRateId",
                principalTable: "Money",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Education rows go with the account in AccountId. Admissions, EduGroup and Files that
            // pointed at a removed education record keep their rows with EducationId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Education_Accounts_AccountId",
                table: "Education",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Education_Accounts_CreatedBy",
                table: "Education",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Education_Accounts_DeletedBy",
                table: "Education",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Education_Accounts_EditedBy",
                table: "Education",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Education_Approvations_ApprovalId",
                table: "Education",
                column: "ApprovalId",
                principalTable: "Approvations",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EduGroup_Accounts_CreatedBy",
                table: "EduGroup",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EduGroup_Accounts_DeletedBy",
                table: "EduGroup",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EduGroup_Accounts_EditedBy",
                table: "EduGroup",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // An EduGroup keeps its row when its education record goes, even though that record
            // goes with its account. Files pointing at the EduGroup are untouched except by their
            // own SetNull link when the EduGroup itself is deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_EduGroup_Education_EducationId",
                table: "EduGroup",
                column: "EducationId",
                principalTable: "Education",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EduLang_Accounts_CreatedBy",
                table: "EduLang",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EduLang_Accounts_DeletedBy",
                table: "EduLang",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EduLang_Accounts_EditedBy",
                table: "EduLang",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // EduLang keeps its rows when the admission or approval it names is removed. No key in
            // this step cascades into EduLang.
            migrationBuilder.AddForeignKey(
                name: "FK_EduLang_Admissions_AdmissionId",
                table: "EduLang",
                column: "AdmissionId",
                principalTable: "Admissions",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EduLang_Approvations_ApprovalId",
                table: "EduLang",
                column: "ApprovalId",
                principalTable: "Approvations",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EmailPreference_Accounts_CreatedBy",
                table: "EmailPreference",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EmailPreference_Accounts_DeletedBy",
                table: "EmailPreference",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EmailPreference_Accounts_EditedBy",
                table: "EmailPreference",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_Accounts_CreatedBy",
                table: "Enrollments",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_Accounts_DeletedBy",
                table: "Enrollments",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_Accounts_EditedBy",
                table: "Enrollments",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_Approvations_ApprovalId",
                table: "Enrollments",
                column: "ApprovalId",
                principalTable: "Approvations",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // An enrollment is removed with its campaign, its group or its student, the same three
            // parents that can remove an admission.
            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_Campaigns_CampaignId",
                table: "Enrollments",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // The billing plan link only empties. Example: deleting invoice 11 cascades into the
            // GroupBillingPlan rows with PlanId 11, and enrollments that used those plans keep
            // their rows with BillingPlanId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_GroupBillingPlan_BillingPlanId",
                table: "Enrollments",
                column: "BillingPlanId",
                principalTable: "GroupBillingPlan",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_Groups_GroupId",
                table: "Enrollments",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Students cascade from Accounts, so deleting a student's account removes that
            // student's enrollments in the same delete.
            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_Students_StudentId",
                table: "Enrollments",
                column: "StudentId",
                principalTable: "Students",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_EntranceRule_Accounts_CreatedBy",
                table: "EntranceRule",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EntranceRule_Accounts_DeletedBy",
                table: "EntranceRule",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EntranceRule_Accounts_EditedBy",
                table: "EntranceRule",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Entrance rules go with their group, and Submission cascades from EntranceRule
            // through RuleId. Deleting a group therefore removes its rules and every submission
            // made under them.
            migrationBuilder.AddForeignKey(
                name: "FK_EntranceRule_Groups_GroupId",
                table: "EntranceRule",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // FeedBacks rows are removed with the account in AccountId.
            migrationBuilder.AddForeignKey(
                name: "FK_FeedBacks_Accounts_AccountId",
                table: "FeedBacks",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_FeedBacks_Accounts_CreatedBy",
                table: "FeedBacks",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_FeedBacks_Accounts_DeletedBy",
                table: "FeedBacks",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_FeedBacks_Accounts_EditedBy",
                table: "FeedBacks",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // A file tied to an account through AccountFiles stays when the account is removed,
            // with the column emptied. The same holds for files tied to a student, a lesson, an
            // education record or an EduGroup.
            migrationBuilder.AddForeignKey(
                name: "FK_Files_Accounts_AccountFiles",
                table: "Files",
                column: "AccountFiles",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_Accounts_CreatedBy",
                table: "Files",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_Accounts_DeletedBy",
                table: "Files",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_Accounts_EditedBy",
                table: "Files",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_Conversations_ConversationId",
                table: "Files",
                column: "ConversationId",
                principalTable: "Conversations",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_EduGroup_EduGroupId",
                table: "Files",
                column: "EduGroupId",
                principalTable: "EduGroup",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_Education_EducationId",
                table: "Files",
                column: "EducationId",
                principalTable: "Education",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_Lessons_LessonId",
                table: "Files",
                column: "LessonId",
                principalTable: "Lessons",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting a QcmQuestion cascades into its QuestionSet rows. Files pointing at those
            // sets survive with QuestionSetIllustration emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Files_QuestionSet_QuestionSetIllustration",
                table: "Files",
                column: "QuestionSetIllustration",
                principalTable: "QuestionSet",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_Students_StudentId",
                table: "Files",
                column: "StudentId",
                principalTable: "Students",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupActivities_Accounts_CreatedBy",
                table: "GroupActivities",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupActivities_Accounts_DeletedBy",
                table: "GroupActivities",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupActivities_Accounts_EditedBy",
                table: "GroupActivities",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // GroupActivities rows pair an activity with a group and are removed when either side
            // is deleted. Example: removing activity 2, linked to groups 5 and 6, removes both
            // pairing rows and keeps groups 5 and 6.
            migrationBuilder.AddForeignKey(
                name: "FK_GroupActivities_Activities_ActivityId",
                table: "GroupActivities",
                column: "ActivityId",
                principalTable: "Activities",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupActivities_Groups_GroupId",
                table: "GroupActivities",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Accounts_CreatedBy",
                table: "GroupBillingPlan",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Accounts_DeletedBy",
                table: "GroupBillingPlan",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Accounts_EditedBy",
                table: "GroupBillingPlan",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Groups_GroupId",
                table: "GroupBillingPlan",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Unlike InvoiceItems, which keep their rows with PlanId emptied when an invoice is
            // deleted, GroupBillingPlan rows are removed together with their invoice.
            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Invoices_PlanId",
                table: "GroupBillingPlan",
                column: "PlanId",
                principalTable: "Invoices",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Groups_Accounts_CreatedBy",
                table: "Groups",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Groups_Accounts_DeletedBy",
                table: "Groups",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Groups_Accounts_EditedBy",
                table: "Groups",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Groups_Availabilities_AvailabilityId",
                table: "Groups",
                column: "AvailabilityId",
                principalTable: "Availabilities",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Example: group 9 names group 4 in PreviewGroupId. Deleting group 4 empties that
            // column on group 9 and keeps group 9 with everything else it owns.
            migrationBuilder.AddForeignKey(
                name: "FK_Groups_Groups_PreviewGroupId",
                table: "Groups",
                column: "PreviewGroupId",
                principalTable: "Groups",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Removing a section keeps its groups, with SectionId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Groups_Sections_SectionId",
                table: "Groups",
                column: "SectionId",
                principalTable: "Sections",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Tracks are the Cascade parent of Groups, so the path from a school to its groups
            // runs through Tracks. A school delete removes its tracks and their groups. From the
            // groups it continues into admissions, courses, enrollments, entrance rules, group
            // activities and billing plans, and from entrance rules into submissions: five levels
            // below the school.
            migrationBuilder.AddForeignKey(
                name: "FK_Groups_Tracks_TrackId",
                table: "Groups",
                column: "TrackId",
                principalTable: "Tracks",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // An IdentityGroup row keeps existing when its account, group, other IdentityGroup row
            // or track is removed; each time only that column is emptied. Its one Cascade parent
            // is its school.
            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_Accounts_AccountId",
                table: "IdentityGroup",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_Accounts_CreatedBy",
                table: "IdentityGroup",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_Accounts_DeletedBy",
                table: "IdentityGroup",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_Accounts_EditedBy",
                table: "IdentityGroup",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_Groups_GroupId",
                table: "IdentityGroup",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Example: row 3 names row 1 in IdentityGroupId. Deleting row 1 empties the column on
            // row 3. Privilege and Staffs rows that pointed at row 1 also keep their rows, with
            // IdentityGroupId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_IdentityGroup_IdentityGroupId",
                table: "IdentityGroup",
                column: "IdentityGroupId",
                principalTable: "IdentityGroup",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_Schools_SchoolId",
                table: "IdentityGroup",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_Tracks_TrackId",
                table: "IdentityGroup",
                column: "TrackId",
                principalTable: "Tracks",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Accounts_CreatedBy",
                table: "InvoiceItems",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Accounts_DeletedBy",
                table: "InvoiceItems",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Accounts_EditedBy",
                table: "InvoiceItems",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // An invoice item outlives its invoice, its three Money amounts and its student. When
            // an item itself is deleted, Payments that pointed at it keep their rows with ItemId
            // emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Invoices_PlanId",
                table: "InvoiceItems",
                column: "PlanId",
                principalTable: "Invoices",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Money_AmountId",
                table: "InvoiceItems",
                column: "AmountId",
                principalTable: "Money",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Money_DiscountId",
                table: "InvoiceItems",
                column: "DiscountId",
                principalTable: "Money",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Money_UnitCostId",
                table: "InvoiceItems",
                column: "UnitCostId",
                principalTable: "Money",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting a student empties StudentId on that student's invoice items rather than
            // removing the items.
            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Students_StudentId",
                table: "InvoiceItems",
                column: "StudentId",
                principalTable: "Students",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Invoices_Accounts_CreatedBy",
                table: "Invoices",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Invoices_Accounts_DeletedBy",
                table: "Invoices",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Invoices_Accounts_EditedBy",
                table: "Invoices",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Invoices stay when their campaign is deleted, with CampaignId emptied, even though
            // that campaign's admissions, classes, enrollments, lessons and terms go with it.
            migrationBuilder.AddForeignKey(
                name: "FK_Invoices_Campaigns_CampaignId",
                table: "Invoices",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_JobPositions_Accounts_CreatedBy",
                table: "JobPositions",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_JobPositions_Accounts_DeletedBy",
                table: "JobPositions",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_JobPositions_Accounts_EditedBy",
                table: "JobPositions",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting an address keeps the job positions that used it, with AddressId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_JobPositions_Addresses_AddressId",
                table: "JobPositions",
                column: "AddressId",
                principalTable: "Addresses",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Lessons_Accounts_CreatedBy",
                table: "Lessons",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Lessons_Accounts_DeletedBy",
                table: "Lessons",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Lessons_Accounts_EditedBy",
                table: "Lessons",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Lessons have two Cascade parents, campaign and discipline, and Chapter cascades from
            // Lessons. Files attached to a removed lesson stay, with LessonId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Lessons_Campaigns_CampaignId",
                table: "Lessons",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Lessons_Disciplines_DisciplineId",
                table: "Lessons",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Deleting account 5 removes every Likes row whose AccountId is 5, whichever post it
            // points to, along with every Comments row with AccountId 5.
            migrationBuilder.AddForeignKey(
                name: "FK_Likes_Accounts_AccountId",
                table: "Likes",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Likes_Accounts_CreatedBy",
                table: "Likes",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Likes_Accounts_DeletedBy",
                table: "Likes",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Likes_Accounts_EditedBy",
                table: "Likes",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Likes_Posts_PostId",
                table: "Likes",
                column: "PostId",
                principalTable: "Posts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Marks_Accounts_CreatedBy",
                table: "Marks",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Marks_Accounts_DeletedBy",
                table: "Marks",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Marks_Accounts_EditedBy",
                table: "Marks",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Marks keep their rows when the linked notification goes. A notification is itself
            // removed when its NotificationPreference row is deleted, which empties NotificationId
            // here without touching the mark.
            migrationBuilder.AddForeignKey(
                name: "FK_Marks_Notification_NotificationId",
                table: "Marks",
                column: "NotificationId",
                principalTable: "Notification",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Marks_Schedules_ScheduleId",
                table: "Marks",
                column: "ScheduleId",
                principalTable: "Schedules",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Marks_Staffs_StaffId",
                table: "Marks",
                column: "StaffId",
                principalTable: "Staffs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Marks cascade from Schedules, Staffs and Students. A mark with ScheduleId 20,
            // StaffId 6 and StudentId 12 is removed if 20, 6 or 12 is deleted. It is also removed
            // if the school owning staff 6 or student 12 is deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Marks_Students_StudentId",
                table: "Marks",
                column: "StudentId",
                principalTable: "Students",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Messages_Accounts_CreatedBy",
                table: "Messages",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Messages_Accounts_DeletedBy",
                table: "Messages",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Messages_Accounts_EditedBy",
                table: "Messages",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Messages are deleted with their sender account, while a conversation's SenderId only
            // empties. Deleting account 8 removes every message with SenderId 8 from every chat.
            migrationBuilder.AddForeignKey(
                name: "FK_Messages_Accounts_SenderId",
                table: "Messages",
                column: "SenderId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Deleting a chat deletes all its messages. Attached files stay, because Messages link
            // to Files through a SetNull key and the cascade only runs from the chat down to the
            // message.
            migrationBuilder.AddForeignKey(
                name: "FK_Messages_Chats_ChatId",
                table: "Messages",
                column: "ChatId",
                principalTable: "Chats",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Messages_Files_AttachmentId",
                table: "Messages",
                column: "AttachmentId",
                principalTable: "Files",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Money_Accounts_CreatedBy",
                table: "Money",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Money_Accounts_DeletedBy",
                table: "Money",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Money_Accounts_EditedBy",
                table: "Money",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_Accounts_CreatedBy",
                table: "Notification",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_Accounts_DeletedBy",
                table: "Notification",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_Accounts_EditedBy",
                table: "Notification",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_DeliveryOrder_DeliveryId",
                table: "Notification",
                column: "DeliveryId",
                principalTable: "DeliveryOrder",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Notification rows are removed with their NotificationPreference row. Preferences
            // only empties NotificationId when that preference goes. Example: deleting
            // NotificationPreference 2 keeps the owning Preferences row but removes every
            // notification under preference 2.
            migrationBuilder.AddForeignKey(
                name: "FK_Notification_NotificationPreference_PreferenceId",
                table: "Notification",
                column: "PreferenceId",
                principalTable: "NotificationPreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_Operation_OperationId",
                table: "Notification",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_NotificationPreference_Accounts_CreatedBy",
                table: "NotificationPreference",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_NotificationPreference_Accounts_DeletedBy",
                table: "NotificationPreference",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_NotificationPreference_Accounts_EditedBy",
                table: "NotificationPreference",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Accounts_CreatedBy",
                table: "Operation",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Accounts_DeletedBy",
                table: "Operation",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Accounts_EditedBy",
                table: "Operation",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Operation rows keep their rows when their error, amount, notification preference or
            // payment is removed. Approvations and Notification rows that named a deleted
            // operation also keep their rows.
            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Error_ErrorId",
                table: "Operation",
                column: "ErrorId",
                principalTable: "Error",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Money_AmountId",
                table: "Operation",
                column: "AmountId",
                principalTable: "Money",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Operation names a NotificationPreference with SetNull, while Notification names the
            // same table with Cascade. Deleting one preference therefore removes its notifications
            // but only empties the column on its operations.
            migrationBuilder.AddForeignKey(
                name: "FK_Operation_NotificationPreference_NotificationPreferenceId",
                table: "Operation",
                column: "NotificationPreferenceId",
                principalTable: "NotificationPreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Payments_PaymentId",
                table: "Operation",
                column: "PaymentId",
                principalTable: "Payments",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Paychecks_Accounts_CreatedBy",
                table: "Paychecks",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Paychecks_Accounts_DeletedBy",
                table: "Paychecks",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Paychecks_Accounts_EditedBy",
                table: "Paychecks",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Paychecks_Money_TotalId",
                table: "Paychecks",
                column: "TotalId",
                principalTable: "Money",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Paychecks_Payments_PaymentId",
                table: "Paychecks",
                column: "PaymentId",
                principalTable: "Payments",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Paychecks go with their staff entry, while their Money total and payment links only
            // empty.
            migrationBuilder.AddForeignKey(
                name: "FK_Paychecks_Staffs_StaffId",
                table: "Paychecks",
                column: "StaffId",
                principalTable: "Staffs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Payments_Accounts_CreatedBy",
                table: "Payments",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Payments_Accounts_DeletedBy",
                table: "Payments",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Payments_Accounts_EditedBy",
                table: "Payments",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // A payment stays when its owner account, its invoice item or its amount is removed.
            // Operation and Paychecks link to Payments with SetNull, so deleting a payment keeps
            // them too, with PaymentId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Payments_Accounts_OwnerId",
                table: "Payments",
                column: "OwnerId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Payments_InvoiceItems_ItemId",
                table: "Payments",
                column: "ItemId",
                principalTable: "InvoiceItems",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Payments_Money_AmountId",
                table: "Payments",
                column: "AmountId",
                principalTable: "Money",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Posts go with the account in AccountId, and Comments and Likes go with the post.
            // Removing account 3 removes its posts together with every comment and like on them,
            // including rows whose AccountId names other accounts.
            migrationBuilder.AddForeignKey(
                name: "FK_Posts_Accounts_AccountId",
                table: "Posts",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Posts_Accounts_CreatedBy",
                table: "Posts",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Posts_Accounts_DeletedBy",
                table: "Posts",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Posts_Accounts_EditedBy",
                table: "Posts",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Posts_Files_DocumentId",
                table: "Posts",
                column: "DocumentId",
                principalTable: "Files",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_Accounts_CreatedBy",
                table: "Preferences",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_Accounts_DeletedBy",
                table: "Preferences",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_Accounts_EditedBy",
                table: "Preferences",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Each of the five narrower links on Preferences uses SetNull. Deleting the
            // CulturePreference row with id 4 leaves every Preferences row that used it with
            // CultureId emptied, and SchoolSetting rows with CultureId 4 are emptied the same way.
            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_AuthPreference_AuthId",
                table: "Preferences",
                column: "AuthId",
                principalTable: "AuthPreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_BillingPreference_BillingId",
                table: "Preferences",
                column: "BillingId",
                principalTable: "BillingPreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_CulturePreference_CultureId",
                table: "Preferences",
                column: "CultureId",
                principalTable: "CulturePreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_EmailPreference_EmailPreferenceId",
                table: "Preferences",
                column: "EmailPreferenceId",
                principalTable: "EmailPreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_NotificationPreference_NotificationId",
                table: "Preferences",
                column: "NotificationId",
                principalTable: "NotificationPreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Privilege_Accounts_CreatedBy",
                table: "Privilege",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Privilege_Accounts_DeletedBy",
                table: "Privilege",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Privilege_Accounts_EditedBy",
                table: "Privilege",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Privilege rows survive the loss of their IdentityGroup, but not the loss of their
            // staff entry.
            migrationBuilder.AddForeignKey(
                name: "FK_Privilege_IdentityGroup_IdentityGroupId",
                table: "Privilege",
                column: "IdentityGroupId",
                principalTable: "IdentityGroup",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Privilege_Staffs_StaffId",
                table: "Privilege",
                column: "StaffId",
                principalTable: "Staffs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Providers_Accounts_CreatedBy",
                table: "Providers",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Providers_Accounts_DeletedBy",
                table: "Providers",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Providers_Accounts_EditedBy",
                table: "Providers",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Providers are owned by the school and go with it.
            migrationBuilder.AddForeignKey(
                name: "FK_Providers_Schools_SchoolId",
                table: "Providers",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestion_Accounts_CreatedBy",
                table: "QcmQuestion",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestion_Accounts_DeletedBy",
                table: "QcmQuestion",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestion_Accounts_EditedBy",
                table: "QcmQuestion",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // A question outlives its discipline with DisciplineId emptied, even though the
            // discipline's lessons, courses and classes are deleted with it.
            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestion_Disciplines_DisciplineId",
                table: "QcmQuestion",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmTest_Accounts_CreatedBy",
                table: "QcmTest",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmTest_Accounts_DeletedBy",
                table: "QcmTest",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmTest_Accounts_EditedBy",
                table: "QcmTest",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // QcmTest rows are removed with their schedule, their only Cascade link.
            migrationBuilder.AddForeignKey(
                name: "FK_QcmTest_Schedules_ScheduleId",
                table: "QcmTest",
                column: "ScheduleId",
                principalTable: "Schedules",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_QuestionSet_Accounts_CreatedBy",
                table: "QuestionSet",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QuestionSet_Accounts_DeletedBy",
                table: "QuestionSet",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QuestionSet_Accounts_EditedBy",
                table: "QuestionSet",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting a QcmQuestion deletes its QuestionSet rows. Through the Response key
            // further down, it also deletes every response to it.
            migrationBuilder.AddForeignKey(
                name: "FK_QuestionSet_QcmQuestion_QuestionId",
                table: "QuestionSet",
                column: "QuestionId",
                principalTable: "QcmQuestion",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // No key in this step removes a rating: the account, school, staff and student links
            // all use SetNull. A rating whose only non-empty target was a deleted school ends with
            // all four columns empty.
            migrationBuilder.AddForeignKey(
                name: "FK_Ratings_Accounts_AccountId",
                table: "Ratings",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Ratings_Accounts_CreatedBy",
                table: "Ratings",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Ratings_Accounts_DeletedBy",
                table: "Ratings",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Ratings_Accounts_EditedBy",
                table: "Ratings",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Ratings_Schools_SchoolId",
                table: "Ratings",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Ratings_Staffs_StaffId",
                table: "Ratings",
                column: "StaffId",
                principalTable: "Staffs",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Ratings_Students_StudentId",
                table: "Ratings",
                column: "StudentId",
                principalTable: "Students",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Response_Accounts_CreatedBy",
                table: "Response",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Response_Accounts_DeletedBy",
                table: "Response",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Response_Accounts_EditedBy",
                table: "Response",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Responses are removed with their question or with their student. A response by
            // student 12 to question 40 disappears if either 12 or 40 is deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Response_QcmQuestion_QuestionId",
                table: "Response",
                column: "QuestionId",
                principalTable: "QcmQuestion",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Response_Students_StudentId",
                table: "Response",
                column: "StudentId",
                principalTable: "Students",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Rooms_Accounts_CreatedBy",
                table: "Rooms",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Rooms_Accounts_DeletedBy",
                table: "Rooms",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Rooms_Accounts_EditedBy",
                table: "Rooms",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Rooms_Availabilities_AvailabilityId",
                table: "Rooms",
                column: "AvailabilityId",
                principalTable: "Availabilities",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Rooms go with their building. Schedules that used a removed room keep their rows,
            // with RoomId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Rooms_Building_BuildingId",
                table: "Rooms",
                column: "BuildingId",
                principalTable: "Building",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_RRule_Accounts_CreatedBy",
                table: "RRule",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_RRule_Accounts_DeletedBy",
                table: "RRule",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_RRule_Accounts_EditedBy",
                table: "RRule",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // An RRule keeps its row when its availability goes.
            migrationBuilder.AddForeignKey(
                name: "FK_RRule_Availabilities_AvailabilityId",
                table: "RRule",
                column: "AvailabilityId",
                principalTable: "Availabilities",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Salaries_Accounts_CreatedBy",
                table: "Salaries",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Salaries_Accounts_DeletedBy",
                table: "Salaries",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Salaries_Accounts_EditedBy",
                table: "Salaries",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Salaries keep their rows when their discipline, group or either Money amount is
            // removed, and go only with their staff entry. Example: a salary tied to group 7
            // survives the deletion of group 7 with GroupId emptied, while the group's courses and
            // enrollments are removed.
            migrationBuilder.AddForeignKey(
                name: "FK_Salaries_Disciplines_DisciplineId",
                table: "Salaries",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Salaries_Groups_GroupId",
                table: "Salaries",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Salaries_Money_AmountId",
                table: "Salaries",
                column: "AmountId",
                principalTable: "Money",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Salaries_Money_HourPayId",
                table: "Salaries",
                column: "HourPayId",
                principalTable: "Money",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Salaries_Staffs_StaffId",
                table: "Salaries",
                column: "StaffId",
                principalTable: "Staffs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_Accounts_CreatedBy",
                table: "Schedules",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_Accounts_DeletedBy",
                table: "Schedules",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_Accounts_EditedBy",
                table: "Schedules",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Schedules have no Cascade parent at all: activity, discipline, RRule, room and
            // teacher are all SetNull. Example: deleting staff 6, who teaches schedule 20, keeps
            // schedule 20 with TeacherId emptied. Its Assiduities and Marks rows that name staff 6
            // are removed, while its QcmTest rows remain.
            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_Activities_ActivityId",
                table: "Schedules",
                column: "ActivityId",
                principalTable: "Activities",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_Disciplines_DisciplineId",
                table: "Schedules",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // When the RRule a schedule uses is deleted, the schedule stays with RRuleId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_RRule_RRuleId",
                table: "Schedules",
                column: "RRuleId",
                principalTable: "RRule",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_Rooms_RoomId",
                table: "Schedules",
                column: "RoomId",
                principalTable: "Rooms",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_Staffs_TeacherId",
                table: "Schedules",
                column: "TeacherId",
                principalTable: "Staffs",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Schools_Accounts_CreatedBy",
                table: "Schools",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Schools_Accounts_DeletedBy",
                table: "Schools",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Schools_Accounts_EditedBy",
                table: "Schools",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // PrincipalId is the one place where removing an account reaches a school. Deleting
            // the principal's account deletes the school, which cascades into activities,
            // approvals, audits, buildings, campaigns, IdentityGroup, providers, sections, staff,
            // students and tracks, and on down from each. The school's CreatedBy, DeletedBy and
            // EditedBy on the same account would only empty.
            migrationBuilder.AddForeignKey(
                name: "FK_Schools_Accounts_PrincipalId",
                table: "Schools",
                column: "PrincipalId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Schools_Addresses_AddressId",
                table: "Schools",
                column: "AddressId",
                principalTable: "Addresses",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // A school whose logo file is removed keeps its row, with LogoId emptied. The address
            // link on Schools behaves the same way.
            migrationBuilder.AddForeignKey(
                name: "FK_Schools_Files_LogoId",
                table: "Schools",
                column: "LogoId",
                principalTable: "Files",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting a SchoolSetting row keeps the school and empties its SettingId. None of the
            // keys here run from SchoolSetting to Schools, so a deleted school leaves its setting
            // row in place.
            migrationBuilder.AddForeignKey(
                name: "FK_Schools_SchoolSetting_SettingId",
                table: "Schools",
                column: "SettingId",
                principalTable: "SchoolSetting",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // This is the only AddForeignKey in Up without a matching drop above. It can only be
            // added now that AcademicPreference exists. Example: deleting preference 5 empties
            // AcademicId on the one setting that used it, and the unique index then lets that
            // setting take another preference.
            migrationBuilder.AddForeignKey(
                name: "FK_SchoolSetting_AcademicPreference_AcademicId",
                table: "SchoolSetting",
                column: "AcademicId",
                principalTable: "AcademicPreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_SchoolSetting_Accounts_CreatedBy",
                table: "SchoolSetting",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_SchoolSetting_Accounts_DeletedBy",
                table: "SchoolSetting",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_SchoolSetting_Accounts_EditedBy",
                table: "SchoolSetting",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // The link is restored after the unique CultureId index. Together they make each
            // CulturePreference row back at most one SchoolSetting; deleting that row empties the
            // setting's CultureId.
            migrationBuilder.AddForeignKey(
                name: "FK_SchoolSetting_CulturePreference_CultureId",
                table: "SchoolSetting",
                column: "CultureId",
                principalTable: "CulturePreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Sections_Accounts_CreatedBy",
                table: "Sections",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Sections_Accounts_DeletedBy",
                table: "Sections",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Sections_Accounts_EditedBy",
                table: "Sections",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Sections go with their school. Campaigns and groups that named a removed section
            // keep their rows with SectionId emptied, unless their own school or track link
            // removes them.
            migrationBuilder.AddForeignKey(
                name: "FK_Sections_Schools_SchoolId",
                table: "Sections",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // A staff entry goes with its account or its school. Its removal cascades into
            // Assiduities, Marks, Paychecks, Privilege and Salaries. Ratings and Schedules keep
            // their rows, with StaffId or TeacherId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_Accounts_AccountId",
                table: "Staffs",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_Accounts_CreatedBy",
                table: "Staffs",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_Accounts_DeletedBy",
                table: "Staffs",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_Accounts_EditedBy",
                table: "Staffs",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // An approval removed on its own empties ApprovalId on staff and student rows alike;
            // neither kind of row is removed through it.
            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_Approvations_ApprovalId",
                table: "Staffs",
                column: "ApprovalId",
                principalTable: "Approvations",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_Availabilities_AvailabilityId",
                table: "Staffs",
                column: "AvailabilityId",
                principalTable: "Availabilities",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_IdentityGroup_IdentityGroupId",
                table: "Staffs",
                column: "IdentityGroupId",
                principalTable: "IdentityGroup",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_Schools_SchoolId",
                table: "Staffs",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Example: staff 6 is the SupervisorId of staff 7 and 8. Deleting staff 6 empties
            // SupervisorId on 7 and 8 and keeps both rows.
            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_Staffs_SupervisorId",
                table: "Staffs",
                column: "SupervisorId",
                principalTable: "Staffs",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // A student row goes with its account or its school. Its removal cascades into
            // Admissions, Enrollments, Marks and Response. Availabilities, Files, InvoiceItems and
            // Ratings keep their rows, with StudentId emptied.
            migrationBuilder.AddForeignKey(
                name: "FK_Students_Accounts_AccountId",
                table: "Students",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Students_Accounts_CreatedBy",
                table: "Students",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Students_Accounts_DeletedBy",
                table: "Students",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Students_Accounts_EditedBy",
                table: "Students",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Students_Approvations_ApprovalId",
                table: "Students",
                column: "ApprovalId",
                principalTable: "Approvations",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Students_Schools_SchoolId",
                table: "Students",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Submission_Accounts_CreatedBy",
                table: "Submission",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Submission_Accounts_DeletedBy",
                table: "Submission",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Submission_Accounts_EditedBy",
                table: "Submission",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Submission_Admissions_AdmissionId",
                table: "Submission",
                column: "AdmissionId",
                principalTable: "Admissions",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // A submission is removed only through its entrance rule. Deleting the admission it
            // names or its document file empties those columns and keeps the submission.
            migrationBuilder.AddForeignKey(
                name: "FK_Submission_EntranceRule_RuleId",
                table: "Submission",
                column: "RuleId",
                principalTable: "EntranceRule",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Submission_Files_DocumentId",
                table: "Submission",
                column: "DocumentId",
                principalTable: "Files",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Terms_Accounts_CreatedBy",
                table: "Terms",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Terms_Accounts_DeletedBy",
                table: "Terms",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Terms_Accounts_EditedBy",
                table: "Terms",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Terms go with their campaign and so, one level further up, with the campaign's
            // school.
            migrationBuilder.AddForeignKey(
                name: "FK_Terms_Campaigns_CampaignId",
                table: "Terms",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Tracks_Accounts_CreatedBy",
                table: "Tracks",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Tracks_Accounts_DeletedBy",
                table: "Tracks",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Tracks_Accounts_EditedBy",
                table: "Tracks",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Tracks are the last school-owned table restored. A school delete reaches groups only
            // through this key, since Groups cascade from Tracks and not from Schools.
            // IdentityGroup rows tied to a removed track keep their rows with TrackId emptied,
            // unless their own school link removes them.
            migrationBuilder.AddForeignKey(
                name: "FK_Tracks_Schools_SchoolId",
                table: "Tracks",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
