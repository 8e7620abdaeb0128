/*
 * Rolls the SQLite schema back from approval columns kept on each table to a shared approval
 * table. Down first removes the ApprovedBy foreign keys to Accounts and the indexes behind them,
 * then drops the ApprovedBy and ApprovedOn columns. The exceptions are Students, Enrollments,
 * EduLang, Education and Admissions, which keep ApprovedBy and rename it to ApprovalId. DbObject's
 * OperationId becomes AuditTrailId, and Operation.EntityId becomes required. Last, it creates the
 * Approvations and ApprovalStaff tables and their indexes, and adds foreign keys from six tables
 * to Approvations and from DbObject to Audits. The phases run in the written order, and each one
 * needs the one before it to be finished.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814

namespace galneTra.Data.Sqlite.Migrations;

public partial class XApproval_O2 : Microsoft.EntityFrameworkCore.Migrations.Migration
{
    /// <summary>
    /// Entity Framework calls Down when a database is migrated back past this migration, for
    /// example by running dotnet ef database update with the name of the earlier migration. The
    /// builder only records operations here, and the SQLite provider turns them into SQL
    /// afterwards. SQLite's ALTER TABLE cannot add or drop a foreign key or change a column's
    /// nullability, so the provider handles those operations by rebuilding the table: it creates a
    /// new table, copies the rows across and swaps it in. A long run of key drops therefore means
    /// many table rebuilds on a large database.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Foreign keys go first because SQLite refuses ALTER TABLE DROP COLUMN on a column that is
        // still part of a foreign key constraint or an index. Every key named for ApprovedBy must
        // be gone before the column phase further down can remove that column. If a new table with
        // an ApprovedBy key is added to the model, its drop belongs in this phase, before its
        // index and column drops.
        migrationBuilder.DropForeignKey(
            name: "FK_AcademicPreference_Accounts_ApprovedBy",
            table: "AcademicPreference");

        migrationBuilder.DropForeignKey(
            name: "FK_Accounts_Accounts_ApprovedBy",
            table: "Accounts");

        migrationBuilder.DropForeignKey(
            name: "FK_Activities_Accounts_ApprovedBy",
            table: "Activities");

        migrationBuilder.DropForeignKey(
            name: "FK_Addresses_Accounts_ApprovedBy",
            table: "Addresses");

        // Dropping this key leaves Admissions.ApprovedBy in place. That column survives the column
        // phase and is renamed to ApprovalId further down, and a new key to Approvations then
        // takes this key's place.
        migrationBuilder.DropForeignKey(
            name: "FK_Admissions_Accounts_ApprovedBy",
            table: "Admissions");

        migrationBuilder.DropForeignKey(
            name: "FK_Assiduities_Accounts_ApprovedBy",
            table: "Assiduities");

        migrationBuilder.DropForeignKey(
            name: "FK_Audits_Accounts_ApprovedBy",
            table: "Audits");

        migrationBuilder.DropForeignKey(
            name: "FK_AuthPreference_Accounts_ApprovedBy",
            table: "AuthPreference");

        migrationBuilder.DropForeignKey(
            name: "FK_Availabilities_Accounts_ApprovedBy",
            table: "Availabilities");

        migrationBuilder.DropForeignKey(
            name: "FK_BackgroundJobs_Accounts_ApprovedBy",
            table: "BackgroundJobs");

        migrationBuilder.DropForeignKey(
            name: "FK_BackupPolicy_Accounts_ApprovedBy",
            table: "BackupPolicy");

        migrationBuilder.DropForeignKey(
            name: "FK_BankAccounts_Accounts_ApprovedBy",
            table: "BankAccounts");

        migrationBuilder.DropForeignKey(
            name: "FK_BillingPreference_Accounts_ApprovedBy",
            table: "BillingPreference");

        migrationBuilder.DropForeignKey(
            name: "FK_Building_Accounts_ApprovedBy",
            table: "Building");

        migrationBuilder.DropForeignKey(
            name: "FK_Campaigns_Accounts_ApprovedBy",
            table: "Campaigns");

        migrationBuilder.DropForeignKey(
            name: "FK_Chapter_Accounts_ApprovedBy",
            table: "Chapter");

        migrationBuilder.DropForeignKey(
            name: "FK_Chats_Accounts_ApprovedBy",
            table: "Chats");

        migrationBuilder.DropForeignKey(
            name: "FK_Classes_Accounts_ApprovedBy",
            table: "Classes");

        migrationBuilder.DropForeignKey(
            name: "FK_Comments_Accounts_ApprovedBy",
            table: "Comments");

        migrationBuilder.DropForeignKey(
            name: "FK_Configs_Accounts_ApprovedBy",
            table: "Configs");

        migrationBuilder.DropForeignKey(
            name: "FK_Conversations_Accounts_ApprovedBy",
            table: "Conversations");

        migrationBuilder.DropForeignKey(
            name: "FK_Courses_Accounts_ApprovedBy",
            table: "Courses");

        migrationBuilder.DropForeignKey(
            name: "FK_CulturePreference_Accounts_ApprovedBy",
            table: "CulturePreference");

        // This key is not one of the approval keys. DbObject's OperationId is renamed to
        // AuditTrailId further down and re-pointed at Audits, so its old link to Operation has to
        // be removed first, or the renamed column would still be tied to Operation.
        migrationBuilder.DropForeignKey(
            name: "FK_DbObject_Operation_OperationId",
            table: "DbObject");

        migrationBuilder.DropForeignKey(
            name: "FK_Deliveries_Accounts_ApprovedBy",
            table: "Deliveries");

        migrationBuilder.DropForeignKey(
            name: "FK_DeliveryOrder_Accounts_ApprovedBy",
            table: "DeliveryOrder");

        migrationBuilder.DropForeignKey(
            name: "FK_Disciplines_Accounts_ApprovedBy",
            table: "Disciplines");

        // Education follows the same path as Admissions: its key goes, ApprovedOn is dropped, and
        // ApprovedBy is kept and renamed to ApprovalId with a new key to Approvations.
        migrationBuilder.DropForeignKey(
            name: "FK_Education_Accounts_ApprovedBy",
            table: "Education");

        migrationBuilder.DropForeignKey(
            name: "FK_EduGroup_Accounts_ApprovedBy",
            table: "EduGroup");

        // EduLang also keeps its ApprovedBy column for renaming. Only the key to Accounts and the
        // ApprovedOn column are removed from it.
        migrationBuilder.DropForeignKey(
            name: "FK_EduLang_Accounts_ApprovedBy",
            table: "EduLang");

        migrationBuilder.DropForeignKey(
            name: "FK_EmailPreference_Accounts_ApprovedBy",
            table: "EmailPreference");

        // Enrollments is the fourth table whose ApprovedBy column is renamed rather than dropped.
        // Its index is renamed too, so the index phase below skips it.
        migrationBuilder.DropForeignKey(
            name: "FK_Enrollments_Accounts_ApprovedBy",
            table: "Enrollments");

        migrationBuilder.DropForeignKey(
            name: "FK_EntranceRule_Accounts_ApprovedBy",
            table: "EntranceRule");

        migrationBuilder.DropForeignKey(
            name: "FK_FeedBacks_Accounts_ApprovedBy",
            table: "FeedBacks");

        migrationBuilder.DropForeignKey(
            name: "FK_Files_Accounts_ApprovedBy",
            table: "Files");

        migrationBuilder.DropForeignKey(
            name: "FK_GroupActivities_Accounts_ApprovedBy",
            table: "GroupActivities");

        migrationBuilder.DropForeignKey(
            name: "FK_GroupBillingPlan_Accounts_ApprovedBy",
            table: "GroupBillingPlan");

        migrationBuilder.DropForeignKey(
            name: "FK_Groups_Accounts_ApprovedBy",
            table: "Groups");

        migrationBuilder.DropForeignKey(
            name: "FK_IdentityGroup_Accounts_ApprovedBy",
            table: "IdentityGroup");

        migrationBuilder.DropForeignKey(
            name: "FK_InvoiceItems_Accounts_ApprovedBy",
            table: "InvoiceItems");

        migrationBuilder.DropForeignKey(
            name: "FK_Invoices_Accounts_ApprovedBy",
            table: "Invoices");

        migrationBuilder.DropForeignKey(
            name: "FK_JobPositions_Accounts_ApprovedBy",
            table: "JobPositions");

        migrationBuilder.DropForeignKey(
            name: "FK_Lessons_Accounts_ApprovedBy",
            table: "Lessons");

        migrationBuilder.DropForeignKey(
            name: "FK_Likes_Accounts_ApprovedBy",
            table: "Likes");

        migrationBuilder.DropForeignKey(
            name: "FK_Marks_Accounts_ApprovedBy",
            table: "Marks");

        migrationBuilder.DropForeignKey(
            name: "FK_Messages_Accounts_ApprovedBy",
            table: "Messages");

        migrationBuilder.DropForeignKey(
            name: "FK_Money_Accounts_ApprovedBy",
            table: "Money");

        migrationBuilder.DropForeignKey(
            name: "FK_Notification_Accounts_ApprovedBy",
            table: "Notification");

        migrationBuilder.DropForeignKey(
            name: "FK_NotificationPreference_Accounts_ApprovedBy",
            table: "NotificationPreference");

        migrationBuilder.DropForeignKey(
            name: "FK_Operation_Accounts_ApprovedBy",
            table: "Operation");

        migrationBuilder.DropForeignKey(
            name: "FK_Paychecks_Accounts_ApprovedBy",
            table: "Paychecks");

        migrationBuilder.DropForeignKey(
            name: "FK_Payments_Accounts_ApprovedBy",
            table: "Payments");

        migrationBuilder.DropForeignKey(
            name: "FK_Posts_Accounts_ApprovedBy",
            table: "Posts");

        migrationBuilder.DropForeignKey(
            name: "FK_Preferences_Accounts_ApprovedBy",
            table: "Preferences");

        migrationBuilder.DropForeignKey(
            name: "FK_Privilege_Accounts_ApprovedBy",
            table: "Privilege");

        migrationBuilder.DropForeignKey(
            name: "FK_Providers_Accounts_ApprovedBy",
            table: "Providers");

        migrationBuilder.DropForeignKey(
            name: "FK_QcmQuestion_Accounts_ApprovedBy",
            table: "QcmQuestion");

        migrationBuilder.DropForeignKey(
            name: "FK_QcmTest_Accounts_ApprovedBy",
            table: "QcmTest");

        migrationBuilder.DropForeignKey(
            name: "FK_QuestionSet_Accounts_ApprovedBy",
            table: "QuestionSet");

        migrationBuilder.DropForeignKey(
            name: "FK_Ratings_Accounts_ApprovedBy",
            table: "Ratings");

        migrationBuilder.DropForeignKey(
            name: "FK_Response_Accounts_ApprovedBy",
            table: "Response");

        migrationBuilder.DropForeignKey(
            name: "FK_Rooms_Accounts_ApprovedBy",
            table: "Rooms");

        migrationBuilder.DropForeignKey(
            name: "FK_RRule_Accounts_ApprovedBy",
            table: "RRule");

        migrationBuilder.DropForeignKey(
            name: "FK_Salaries_Accounts_ApprovedBy",
            table: "Salaries");

        migrationBuilder.DropForeignKey(
            name: "FK_Schedules_Accounts_ApprovedBy",
            table: "Schedules");

        migrationBuilder.DropForeignKey(
            name: "FK_Schools_Accounts_ApprovedBy",
            table: "Schools");

        migrationBuilder.DropForeignKey(
            name: "FK_SchoolSetting_Accounts_ApprovedBy",
            table: "SchoolSetting");

        migrationBuilder.DropForeignKey(
            name: "FK_Sections_Accounts_ApprovedBy",
            table: "Sections");

        // Staffs loses both approval columns in the column phase. At the end of Down it still gets
        // an index and a foreign key on a column named ApprovalId.
        migrationBuilder.DropForeignKey(
            name: "FK_Staffs_Accounts_ApprovedBy",
            table: "Staffs");

        // Students keeps ApprovedBy for renaming, like Admissions. Unlike the other renamed
        // tables, its index is dropped and then created again as a unique index.
        migrationBuilder.DropForeignKey(
            name: "FK_Students_Accounts_ApprovedBy",
            table: "Students");

        migrationBuilder.DropForeignKey(
            name: "FK_Submission_Accounts_ApprovedBy",
            table: "Submission");

        migrationBuilder.DropForeignKey(
            name: "FK_Terms_Accounts_ApprovedBy",
            table: "Terms");

        migrationBuilder.DropForeignKey(
            name: "FK_Tracks_Accounts_ApprovedBy",
            table: "Tracks");

        // This closes the foreign key phase. None of the keys dropped here still refers to a
        // column that the following phases drop, so the index drops below meet no remaining
        // constraint on those columns.
        migrationBuilder.DropForeignKey(
            name: "FK_Transfers_Accounts_ApprovedBy",
            table: "Transfers");

        // Index drops run through the tables in reverse alphabetical order. Each
        // IX_<Table>_ApprovedBy index is removed because SQLite will not drop a column that an
        // index still covers. Enrollments, EduLang, Education and Admissions are missing from this
        // run on purpose: their indexes are renamed after their columns are, so the existing index
        // entries carry over to ApprovalId.
        migrationBuilder.DropIndex(
            name: "IX_Transfers_ApprovedBy",
            table: "Transfers");

        migrationBuilder.DropIndex(
            name: "IX_Tracks_ApprovedBy",
            table: "Tracks");

        migrationBuilder.DropIndex(
            name: "IX_Terms_ApprovedBy",
            table: "Terms");

        migrationBuilder.DropIndex(
            name: "IX_Submission_ApprovedBy",
            table: "Submission");

        // Students is the one renamed table whose index is dropped rather than renamed. The
        // replacement, IX_Students_ApprovalId, is created further down with unique set. A rename
        // would only change the index's name and would not add the uniqueness rule.
        migrationBuilder.DropIndex(
            name: "IX_Students_ApprovedBy",
            table: "Students");

        migrationBuilder.DropIndex(
            name: "IX_Staffs_ApprovedBy",
            table: "Staffs");

        migrationBuilder.DropIndex(
            name: "IX_Sections_ApprovedBy",
            table: "Sections");

        migrationBuilder.DropIndex(
            name: "IX_SchoolSetting_ApprovedBy",
            table: "SchoolSetting");

        migrationBuilder.DropIndex(
            name: "IX_Schools_ApprovedBy",
            table: "Schools");

        migrationBuilder.DropIndex(
            name: "IX_Schedules_ApprovedBy",
            table: "Schedules");

        migrationBuilder.DropIndex(
            name: "IX_Salaries_ApprovedBy",
            table: "Salaries");

        migrationBuilder.DropIndex(
            name: "IX_RRule_ApprovedBy",
            table: "RRule");

        migrationBuilder.DropIndex(
            name: "IX_Rooms_ApprovedBy",
            table: "Rooms");

        migrationBuilder.DropIndex(
            name: "IX_Response_ApprovedBy",
            table: "Response");

        migrationBuilder.DropIndex(
            name: "IX_Ratings_ApprovedBy",
            table: "Ratings");

        migrationBuilder.DropIndex(
            name: "IX_QuestionSet_ApprovedBy",
            table: "QuestionSet");

        migrationBuilder.DropIndex(
            name: "IX_QcmTest_ApprovedBy",
            table: "QcmTest");

        migrationBuilder.DropIndex(
            name: "IX_QcmQuestion_ApprovedBy",
            table: "QcmQuestion");

        migrationBuilder.DropIndex(
            name: "IX_Providers_ApprovedBy",
            table: "Providers");

        migrationBuilder.DropIndex(
            name: "IX_Privilege_ApprovedBy",
            table: "Privilege");

        migrationBuilder.DropIndex(
            name: "IX_Preferences_ApprovedBy",
            table: "Preferences");

        migrationBuilder.DropIndex(
            name: "IX_Posts_ApprovedBy",
            table: "Posts");

        migrationBuilder.DropIndex(
            name: "IX_Payments_ApprovedBy",
            table: "Payments");

        migrationBuilder.DropIndex(
            name: "IX_Paychecks_ApprovedBy",
            table: "Paychecks");

        // Operation has its ApprovedBy index removed here, and its columns removed in the column
        // phase, before EntityId is changed further down. Each change to Operation then acts on
        // the table's final set of columns.
        migrationBuilder.DropIndex(
            name: "IX_Operation_ApprovedBy",
            table: "Operation");

        migrationBuilder.DropIndex(
            name: "IX_NotificationPreference_ApprovedBy",
            table: "NotificationPreference");

        migrationBuilder.DropIndex(
            name: "IX_Notification_ApprovedBy",
            table: "Notification");

        migrationBuilder.DropIndex(
            name: "IX_Money_ApprovedBy",
            table: "Money");

        migrationBuilder.DropIndex(
            name: "IX_Messages_ApprovedBy",
            table: "Messages");

        migrationBuilder.DropIndex(
            name: "IX_Marks_ApprovedBy",
            table: "Marks");

        migrationBuilder.DropIndex(
            name: "IX_Likes_ApprovedBy",
            table: "Likes");

        migrationBuilder.DropIndex(
            name: "IX_Lessons_ApprovedBy",
            table: "Lessons");

        migrationBuilder.DropIndex(
            name: "IX_JobPositions_ApprovedBy",
            table: "JobPositions");

        migrationBuilder.DropIndex(
            name: "IX_Invoices_ApprovedBy",
            table: "Invoices");

        migrationBuilder.DropIndex(
            name: "IX_InvoiceItems_ApprovedBy",
            table: "InvoiceItems");

        migrationBuilder.DropIndex(
            name: "IX_IdentityGroup_ApprovedBy",
            table: "IdentityGroup");

        migrationBuilder.DropIndex(
            name: "IX_Groups_ApprovedBy",
            table: "Groups");

        migrationBuilder.DropIndex(
            name: "IX_GroupBillingPlan_ApprovedBy",
            table: "GroupBillingPlan");

        migrationBuilder.DropIndex(
            name: "IX_GroupActivities_ApprovedBy",
            table: "GroupActivities");

        migrationBuilder.DropIndex(
            name: "IX_Files_ApprovedBy",
            table: "Files");

        migrationBuilder.DropIndex(
            name: "IX_FeedBacks_ApprovedBy",
            table: "FeedBacks");

        migrationBuilder.DropIndex(
            name: "IX_EntranceRule_ApprovedBy",
            table: "EntranceRule");

        migrationBuilder.DropIndex(
            name: "IX_EmailPreference_ApprovedBy",
            table: "EmailPreference");

        migrationBuilder.DropIndex(
            name: "IX_EduGroup_ApprovedBy",
            table: "EduGroup");

        migrationBuilder.DropIndex(
            name: "IX_Disciplines_ApprovedBy",
            table: "Disciplines");

        migrationBuilder.DropIndex(
            name: "IX_DeliveryOrder_ApprovedBy",
            table: "DeliveryOrder");

        migrationBuilder.DropIndex(
            name: "IX_Deliveries_ApprovedBy",
            table: "Deliveries");

        migrationBuilder.DropIndex(
            name: "IX_CulturePreference_ApprovedBy",
            table: "CulturePreference");

        migrationBuilder.DropIndex(
            name: "IX_Courses_ApprovedBy",
            table: "Courses");

        migrationBuilder.DropIndex(
            name: "IX_Conversations_ApprovedBy",
            table: "Conversations");

        migrationBuilder.DropIndex(
            name: "IX_Configs_ApprovedBy",
            table: "Configs");

        migrationBuilder.DropIndex(
            name: "IX_Comments_ApprovedBy",
            table: "Comments");

        migrationBuilder.DropIndex(
            name: "IX_Classes_ApprovedBy",
            table: "Classes");

        migrationBuilder.DropIndex(
            name: "IX_Chats_ApprovedBy",
            table: "Chats");

        migrationBuilder.DropIndex(
            name: "IX_Chapter_ApprovedBy",
            table: "Chapter");

        migrationBuilder.DropIndex(
            name: "IX_Campaigns_ApprovedBy",
            table: "Campaigns");

        migrationBuilder.DropIndex(
            name: "IX_Building_ApprovedBy",
            table: "Building");

        migrationBuilder.DropIndex(
            name: "IX_BillingPreference_ApprovedBy",
            table: "BillingPreference");

        migrationBuilder.DropIndex(
            name: "IX_BankAccounts_ApprovedBy",
            table: "BankAccounts");

        migrationBuilder.DropIndex(
            name: "IX_BackupPolicy_ApprovedBy",
            table: "BackupPolicy");

        migrationBuilder.DropIndex(
            name: "IX_BackgroundJobs_ApprovedBy",
            table: "BackgroundJobs");

        migrationBuilder.DropIndex(
            name: "IX_Availabilities_ApprovedBy",
            table: "Availabilities");

        migrationBuilder.DropIndex(
            name: "IX_AuthPreference_ApprovedBy",
            table: "AuthPreference");

        migrationBuilder.DropIndex(
            name: "IX_Audits_ApprovedBy",
            table: "Audits");

        migrationBuilder.DropIndex(
            name: "IX_Assiduities_ApprovedBy",
            table: "Assiduities");

        migrationBuilder.DropIndex(
            name: "IX_Addresses_ApprovedBy",
            table: "Addresses");

        migrationBuilder.DropIndex(
            name: "IX_Activities_ApprovedBy",
            table: "Activities");

        migrationBuilder.DropIndex(
            name: "IX_Accounts_ApprovedBy",
            table: "Accounts");

        // Last index drop. From here on, no index dropped in this method covers a column that the
        // column phase removes.
        migrationBuilder.DropIndex(
            name: "IX_AcademicPreference_ApprovedBy",
            table: "AcademicPreference");

        // Column phase: most tables lose both ApprovedBy and ApprovedOn, and the values stored in
        // them are discarded with the columns. Each table's ApprovedBy drop must come after that
        // table's key and index drops above. Swapping this phase with either earlier phase makes
        // SQLite reject the DROP COLUMN.
        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Transfers");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Transfers");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Tracks");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Tracks");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Terms");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Terms");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Submission");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Submission");

        // Students loses only ApprovedOn. Its ApprovedBy column has to survive this phase because
        // it is renamed to ApprovalId right after the column drops, and dropping it here would
        // make that rename fail.
        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Students");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Staffs");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Staffs");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Sections");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Sections");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "SchoolSetting");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "SchoolSetting");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Schools");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Schools");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Schedules");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Schedules");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Salaries");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Salaries");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "RRule");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "RRule");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Rooms");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Rooms");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Response");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Response");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Ratings");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Ratings");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "QuestionSet");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "QuestionSet");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "QcmTest");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "QcmTest");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "QcmQuestion");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "QcmQuestion");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Providers");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Providers");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Privilege");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Privilege");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Preferences");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Preferences");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Posts");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Posts");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Payments");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Payments");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Paychecks");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Paychecks");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Operation");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Operation");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "NotificationPreference");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "NotificationPreference");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Notification");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Notification");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Money");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Money");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Messages");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Messages");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Marks");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Marks");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Likes");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Likes");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Lessons");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Lessons");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "JobPositions");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "JobPositions");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Invoices");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Invoices");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "InvoiceItems");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "InvoiceItems");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "IdentityGroup");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "IdentityGroup");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Groups");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Groups");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "GroupBillingPlan");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "GroupBillingPlan");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "GroupActivities");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "GroupActivities");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Files");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Files");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "FeedBacks");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "FeedBacks");

        // ExaminationReportModel and Examination had no key or index removed earlier, so their
        // approval columns are dropped directly with nothing else to clear first.
        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "ExaminationReportModel");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "ExaminationReportModel");

        // Examination loses both columns, the same as ExaminationReportModel just above.
        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Examination");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Examination");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "EntranceRule");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "EntranceRule");

        // Enrollments keeps ApprovedBy for the rename, so only ApprovedOn goes.
        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Enrollments");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "EmailPreference");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "EmailPreference");

        // EduLang, like Enrollments, drops only ApprovedOn.
        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "EduLang");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "EduGroup");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "EduGroup");

        // Education drops only ApprovedOn. Its ApprovedBy becomes ApprovalId in the rename phase.
        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Education");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Disciplines");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Disciplines");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "DeliveryOrder");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "DeliveryOrder");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Deliveries");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Deliveries");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "CulturePreference");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "CulturePreference");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Courses");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Courses");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Conversations");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Conversations");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Configs");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Configs");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Comments");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Comments");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Classes");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Classes");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Chats");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Chats");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Chapter");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Chapter");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Campaigns");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Campaigns");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Building");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Building");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "BillingPreference");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "BillingPreference");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "BankAccounts");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "BankAccounts");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "BackupPolicy");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "BackupPolicy");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "BackgroundJobs");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "BackgroundJobs");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Availabilities");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Availabilities");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "AuthPreference");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "AuthPreference");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Audits");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Audits");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Assiduities");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Assiduities");

        // Admissions, the last of the five renamed tables, drops only ApprovedOn.
        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Admissions");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Addresses");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Addresses");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Activities");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Activities");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "Accounts");

        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "Accounts");

        migrationBuilder.DropColumn(
            name: "ApprovedBy",
            table: "AcademicPreference");

        // After this drop, the only approval columns left on any table are the ApprovedBy columns
        // of the five tables renamed below.
        migrationBuilder.DropColumn(
            name: "ApprovedOn",
            table: "AcademicPreference");

        // RenameColumn keeps each row's stored value, so whatever a Students row held in
        // ApprovedBy becomes its ApprovalId unchanged. The rename has to come before the unique
        // index and the foreign key created on ApprovalId near the end of Down, since both name
        // the new column.
        migrationBuilder.RenameColumn(
            name: "ApprovedBy",
            table: "Students",
            newName: "ApprovalId");

        // Enrollments' column is renamed the same way, and the rename directly below keeps its
        // index name in step with the new column name.
        migrationBuilder.RenameColumn(
            name: "ApprovedBy",
            table: "Enrollments",
            newName: "ApprovalId");

        // The new name follows the IX_<Table>_<Column> pattern used by every other index here.
        // SQLite has no statement that renames an index, so the provider has to recreate the index
        // under the new name instead.
        migrationBuilder.RenameIndex(
            name: "IX_Enrollments_ApprovedBy",
            table: "Enrollments",
            newName: "IX_Enrollments_ApprovalId");

        // EduLang's ApprovedBy becomes ApprovalId. Its values are kept, and the foreign key to
        // Approvations is added at the end.
        migrationBuilder.RenameColumn(
            name: "ApprovedBy",
            table: "EduLang",
            newName: "ApprovalId");

        migrationBuilder.RenameIndex(
            name: "IX_EduLang_ApprovedBy",
            table: "EduLang",
            newName: "IX_EduLang_ApprovalId");

        // Education's column is renamed with its data intact. Its index follows on the next step.
        migrationBuilder.RenameColumn(
            name: "ApprovedBy",
            table: "Education",
            newName: "ApprovalId");

        migrationBuilder.RenameIndex(
            name: "IX_Education_ApprovedBy",
            table: "Education",
            newName: "IX_Education_ApprovalId");

        // OperationId becomes AuditTrailId with every value kept. The old key to Operation was
        // dropped at the start, and a key to Audits is added near the end, so between those two
        // points the column is bound to neither table.
        migrationBuilder.RenameColumn(
            name: "OperationId",
            table: "DbObject",
            newName: "AuditTrailId");

        // The index on the renamed column follows the same naming pattern, which keeps it on the
        // column that the Audits key uses.
        migrationBuilder.RenameIndex(
            name: "IX_DbObject_OperationId",
            table: "DbObject",
            newName: "IX_DbObject_AuditTrailId");

        // Admissions is the last table renamed, followed by its index.
        migrationBuilder.RenameColumn(
            name: "ApprovedBy",
            table: "Admissions",
            newName: "ApprovalId");

        migrationBuilder.RenameIndex(
            name: "IX_Admissions_ApprovedBy",
            table: "Admissions",
            newName: "IX_Admissions_ApprovalId");

        // EntityId on Operation goes from nullable to required, with 0 as its default. For
        // example, a row inserted later without an EntityId value gets 0. Changing nullability is
        // one of the changes the SQLite provider makes by rebuilding the Operation table.
        migrationBuilder.AlterColumn<long>(
            name: "EntityId",
            table: "Operation",
            type: "INTEGER",
            nullable: false,
            defaultValue: 0L,
            oldClrType: typeof(long),
            oldType: "INTEGER",
            oldNullable: true);

        // Approvations is the table that the renamed ApprovalId columns will reference, so it must
        // exist before the foreign keys at the end are added. Id is declared with the
        // Sqlite:Autoincrement annotation, which makes SQLite hand out ids that keep rising and
        // are never reused after a row is deleted. SQLite gives any declared type containing INT,
        // including BIGINT, integer storage, so the BIGINT columns store their values the same way
        // as the INTEGER ones.
        migrationBuilder.CreateTable(
            name: "Approvations",
            columns: table => new
            {
                Id = table.Column<long>(type: "INTEGER", nullable: false)
                    .Annotation("Sqlite:Autoincrement", true),
                SchoolId = table.Column<long>(type: "INTEGER", nullable: true),
                Number = table.Column<long>(type: "INTEGER", nullable: false),
                CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                Name = table.Column<string>(type: "TEXT", nullable: true),
                EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                OperationId = table.Column<long>(type: "BIGINT", nullable: false),
                Contract = table.Column<string>(type: "TEXT", nullable: true),
                Sign = table.Column<string>(type: "TEXT", nullable: true)
            },
            constraints: table =>
            {
                // The primary key on Id is the column that every ApprovalId foreign key added at
                // the end points to.
                table.PrimaryKey("PK_Approvations", x => x.Id);
                // CreatedBy, DeletedBy and EditedBy each get their own key to Accounts. Each of
                // these three columns also gets its own index further down.
                table.ForeignKey(
                    name: "FK_Approvations_Accounts_CreatedBy",
                    column: x => x.CreatedBy,
                    principalTable: "Accounts",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.SetNull);
                table.ForeignKey(
                    name: "FK_Approvations_Accounts_DeletedBy",
                    column: x => x.DeletedBy,
                    principalTable: "Accounts",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.SetNull);
                table.ForeignKey(
                    name: "FK_Approvations_Accounts_EditedBy",
                    column: x => x.EditedBy,
                    principalTable: "Accounts",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.SetNull);
                // OperationId links each approval to a row in Operation. The unique index created
                // further down allows at most one approval per operation.
                table.ForeignKey(
                    name: "FK_Approvations_Operation_OperationId",
                    column: x => x.OperationId,
                    principalTable: "Operation",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.SetNull);
                // SchoolId is the one link set to cascade. Deleting a school deletes its
                // approvals, which in turn triggers the SetNull keys on tables that reference
                // those approvals. Approvals whose SchoolId is null belong to no school and are
                // not touched by this key.
                table.ForeignKey(
                    name: "FK_Approvations_Schools_SchoolId",
                    column: x => x.SchoolId,
                    principalTable: "Schools",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // ApprovalStaff holds pairs of ids, with ApproversId on one side and ApprovalId on the
        // other. Both are required, so every row names both sides. Besides the primary key, the
        // only index added for the table is the one on ApproversId created below.
        migrationBuilder.CreateTable(
            name: "ApprovalStaff",
            columns: table => new
            {
                ApproversId = table.Column<long>(type: "INTEGER", nullable: false),
                ApprovalId = table.Column<long>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_ApprovalStaff", x => new { x.ApprovalId, x.ApproversId });
                table.ForeignKey(
                    name: "FK_ApprovalStaff_Approvations_ApprovalId",
                    column: x => x.ApprovalId,
                    principalTable: "Approvations",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
                table.ForeignKey(
                    name: "FK_ApprovalStaff_Staffs_ApproversId",
                    column: x => x.ApproversId,
                    principalTable: "Staffs",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Cascade);
            });

        // A unique index means that one approval can be referenced by at most one student. For
        // example, two Students rows both with ApprovalId 12 are rejected. SQLite treats nulls as
        // distinct in a unique index, so any number of students can have a null ApprovalId.
        migrationBuilder.CreateIndex(
            name: "IX_Students_ApprovalId",
            table: "Students",
            column: "ApprovalId",
            unique: true);

        // This index on Staffs is not unique, so several staff rows may point to the same
        // approval, unlike the Students index just above.
        migrationBuilder.CreateIndex(
            name: "IX_Staffs_ApprovalId",
            table: "Staffs",
            column: "ApprovalId");

        // Indexing ApproversId speeds up finding all the pairs that belong to one approver.
        // Lookups by ApprovalId get no index of their own here.
        migrationBuilder.CreateIndex(
            name: "IX_ApprovalStaff_ApproversId",
            table: "ApprovalStaff",
            column: "ApproversId");

        // Together with the DeletedBy and EditedBy indexes that follow, this gives each account
        // column an index. Those indexes serve lookups by account and let SQLite find the
        // referencing rows when an account's key is checked without scanning the whole table.
        migrationBuilder.CreateIndex(
            name: "IX_Approvations_CreatedBy",
            table: "Approvations",
            column: "CreatedBy");

        migrationBuilder.CreateIndex(
            name: "IX_Approvations_DeletedBy",
            table: "Approvations",
            column: "DeletedBy");

        migrationBuilder.CreateIndex(
            name: "IX_Approvations_EditedBy",
            table: "Approvations",
            column: "EditedBy");

        // Numbers are unique within a school. For example, inserting Number 7 with SchoolId 3
        // twice fails on the second insert. Number 7 with SchoolId 3 and Number 7 with SchoolId 4
        // can both exist. Because SQLite counts nulls as distinct here, two rows with Number 7 and
        // a null SchoolId are both accepted as well.
        migrationBuilder.CreateIndex(
            name: "IX_Approvations_Number_SchoolId",
            table: "Approvations",
            columns: ["Number", "SchoolId"],
            unique: true);

        // Because OperationId is required and unique, every approval has exactly one operation,
        // and no operation can be shared by two approvals.
        migrationBuilder.CreateIndex(
            name: "IX_Approvations_OperationId",
            table: "Approvations",
            column: "OperationId",
            unique: true);

        // The composite index above starts with Number, so SQLite cannot use it for lookups that
        // filter on SchoolId alone. This separate index covers those lookups and the cascade from
        // Schools.
        migrationBuilder.CreateIndex(
            name: "IX_Approvations_SchoolId",
            table: "Approvations",
            column: "SchoolId");

        // The approval keys are added last because they need both Approvations and the renamed
        // ApprovalId column to exist already. With SetNull, deleting an approval clears ApprovalId
        // in the Admissions rows that pointed to it, and the rows themselves stay.
        migrationBuilder.AddForeignKey(
            name: "FK_Admissions_Approvations_ApprovalId",
            table: "Admissions",
            column: "ApprovalId",
            principalTable: "Approvations",
            principalColumn: "Id",
            onDelete: ReferentialAction.SetNull);

        // No onDelete is given, so AddForeignKey uses its default of NoAction. When SQLite
        // enforces foreign keys, deleting an audit that DbObject rows still reference fails rather
        // than clearing or removing those rows.
        migrationBuilder.AddForeignKey(
            name: "FK_DbObject_Audits_AuditTrailId",
            table: "DbObject",
            column: "AuditTrailId",
            principalTable: "Audits",
            principalColumn: "Id");

        // Education rows keep their data when their approval is deleted. Only ApprovalId is
        // cleared.
        migrationBuilder.AddForeignKey(
            name: "FK_Education_Approvations_ApprovalId",
            table: "Education",
            column: "ApprovalId",
            principalTable: "Approvations",
            principalColumn: "Id",
            onDelete: ReferentialAction.SetNull);

        // EduLang gets the same SetNull link as Education. Its index was renamed earlier, so
        // lookups on ApprovalId keep using it.
        migrationBuilder.AddForeignKey(
            name: "FK_EduLang_Approvations_ApprovalId",
            table: "EduLang",
            column: "ApprovalId",
            principalTable: "Approvations",
            principalColumn: "Id",
            onDelete: ReferentialAction.SetNull);

        // Enrollments is linked the same way. Its index, renamed from IX_Enrollments_ApprovedBy,
        // now backs this key.
        migrationBuilder.AddForeignKey(
            name: "FK_Enrollments_Approvations_ApprovalId",
            table: "Enrollments",
            column: "ApprovalId",
            principalTable: "Approvations",
            principalColumn: "Id",
            onDelete: ReferentialAction.SetNull);

        // Staffs points to Approvations through ApprovalId, which the non-unique index created
        // above covers. Deleting an approval clears that value in every staff row that shares it.
        migrationBuilder.AddForeignKey(
            name: "FK_Staffs_Approvations_ApprovalId",
            table: "Staffs",
            column: "ApprovalId",
            principalTable: "Approvations",
            principalColumn: "Id",
            onDelete: ReferentialAction.SetNull);

        // Students gets the last key. It works with the unique index created above: each approval
        // can be referenced by at most one student, and deleting that approval sets the student's
        // ApprovalId back to null.
        migrationBuilder.AddForeignKey(
            name: "FK_Students_Approvations_ApprovalId",
            table: "Students",
            column: "ApprovalId",
            principalTable: "Approvations",
            principalColumn: "Id",
            onDelete: ReferentialAction.SetNull);
    }
}
