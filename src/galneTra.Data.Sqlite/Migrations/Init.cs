/*
 * Reverses the initial schema in two phases inside Down. The first phase removes foreign keys:
 * mostly the CreatedBy, DeletedBy and EditedBy links that many tables keep to Accounts, plus a few
 * links to Addresses, Files, Schools and Staffs. The second phase drops every table, starting with
 * join tables and reaching the central Accounts, Schools and Staffs tables near the end. The
 * phases must run in this order. Several tables are dropped while tables that pointed at them
 * still exist, so those links have to be gone first. All stored rows are discarded and nothing is
 * copied aside.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class Init : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The Accounts audit links follow one pattern per table: CreatedBy, DeletedBy and
            // EditedBy, in that order. Accounts is dropped in the second phase before Preferences,
            // Addresses, Emails, Files and the other tables that carry these columns, so every one
            // of these links has to be gone by then. Any table with the same three audit columns
            // needs the same three drops here.
            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Accounts_CreatedBy",
                table: "Addresses");

            // SQLite has no statement that removes a single constraint. EF Core's SQLite provider
            // therefore carries out each DropForeignKey by rebuilding the table: it creates a copy
            // without the constraint, moves the rows across, drops the old table and renames the
            // copy. Each call in this phase copies a whole table, so the phase grows with the
            // amount of data held.
            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Accounts_DeletedBy",
                table: "Addresses");

            migrationBuilder.DropForeignKey(
                name: "FK_Addresses_Accounts_EditedBy",
                table: "Addresses");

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
                name: "FK_Availabilities_Accounts_CreatedBy",
                table: "Availabilities");

            migrationBuilder.DropForeignKey(
                name: "FK_Availabilities_Accounts_DeletedBy",
                table: "Availabilities");

            migrationBuilder.DropForeignKey(
                name: "FK_Availabilities_Accounts_EditedBy",
                table: "Availabilities");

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
                name: "FK_Conversations_Accounts_CreatedBy",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Accounts_DeletedBy",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Accounts_EditedBy",
                table: "Conversations");

            // Conversations has two more links to Accounts besides the audit columns: RecipientId
            // and SenderId, so a row can name both a sender and a recipient account. Both links go
            // here because Conversations is dropped after Accounts.
            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Accounts_RecipientId",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Accounts_SenderId",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_CultureSetting_Accounts_CreatedBy",
                table: "CultureSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_CultureSetting_Accounts_DeletedBy",
                table: "CultureSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_CultureSetting_Accounts_EditedBy",
                table: "CultureSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_Disciplines_Accounts_CreatedBy",
                table: "Disciplines");

            migrationBuilder.DropForeignKey(
                name: "FK_Disciplines_Accounts_DeletedBy",
                table: "Disciplines");

            migrationBuilder.DropForeignKey(
                name: "FK_Disciplines_Accounts_EditedBy",
                table: "Disciplines");

            // Education, like IdentityGroup, Staffs and Students further down, also holds an
            // AccountId link to Accounts beside its audit columns. It is removed with them because
            // Education is dropped well after Accounts.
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
                name: "FK_EduGroup_Accounts_CreatedBy",
                table: "EduGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_EduGroup_Accounts_DeletedBy",
                table: "EduGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_EduGroup_Accounts_EditedBy",
                table: "EduGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_Emails_Accounts_CreatedBy",
                table: "Emails");

            migrationBuilder.DropForeignKey(
                name: "FK_Emails_Accounts_DeletedBy",
                table: "Emails");

            migrationBuilder.DropForeignKey(
                name: "FK_Emails_Accounts_EditedBy",
                table: "Emails");

            // This link from Files to Accounts is named AccountFiles rather than after a column.
            // The drop locates the constraint by this exact name and table, so the name must stay
            // as it is.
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
                name: "FK_Groups_Accounts_CreatedBy",
                table: "Groups");

            migrationBuilder.DropForeignKey(
                name: "FK_Groups_Accounts_DeletedBy",
                table: "Groups");

            migrationBuilder.DropForeignKey(
                name: "FK_Groups_Accounts_EditedBy",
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
                name: "FK_Lessons_Accounts_CreatedBy",
                table: "Lessons");

            migrationBuilder.DropForeignKey(
                name: "FK_Lessons_Accounts_DeletedBy",
                table: "Lessons");

            migrationBuilder.DropForeignKey(
                name: "FK_Lessons_Accounts_EditedBy",
                table: "Lessons");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_Accounts_CreatedBy",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_Accounts_DeletedBy",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_Accounts_EditedBy",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_Accounts_CreatedBy",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_Accounts_DeletedBy",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_Accounts_EditedBy",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Question_Accounts_CreatedBy",
                table: "Question");

            migrationBuilder.DropForeignKey(
                name: "FK_Question_Accounts_DeletedBy",
                table: "Question");

            migrationBuilder.DropForeignKey(
                name: "FK_Question_Accounts_EditedBy",
                table: "Question");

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
                name: "FK_Schools_Accounts_CreatedBy",
                table: "Schools");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Accounts_DeletedBy",
                table: "Schools");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Accounts_EditedBy",
                table: "Schools");

            // Schools carries PrincipalId to Accounts in addition to its audit links. Schools
            // outlives Accounts in the drop list, so this link goes too.
            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Accounts_PrincipalId",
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
                name: "FK_Tracks_Accounts_CreatedBy",
                table: "Tracks");

            migrationBuilder.DropForeignKey(
                name: "FK_Tracks_Accounts_DeletedBy",
                table: "Tracks");

            migrationBuilder.DropForeignKey(
                name: "FK_Tracks_Accounts_EditedBy",
                table: "Tracks");

            // From here the links point at tables other than Accounts. Traced against the drop
            // list: Addresses is dropped before Schools, so the link from Schools to Addresses
            // must go. Files is dropped before both Schools and Conversations, so the LogoId and
            // AttachementId links must go as well. A link whose target table is dropped after its
            // own table needs no removal, because its owning table disappears first.
            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Addresses_AddressId",
                table: "Schools");

            migrationBuilder.DropForeignKey(
                name: "FK_Conversations_Files_AttachementId",
                table: "Conversations");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Files_LogoId",
                table: "Schools");

            // Schools is dropped before Campaigns, IdentityGroup, Sections, Staffs, Students and
            // Tracks, and all six keep a SchoolId. These six links are cleared so that dropping
            // Schools does not meet rows that still point at it.
            migrationBuilder.DropForeignKey(
                name: "FK_Campaigns_Schools_SchoolId",
                table: "Campaigns");

            migrationBuilder.DropForeignKey(
                name: "FK_IdentityGroup_Schools_SchoolId",
                table: "IdentityGroup");

            migrationBuilder.DropForeignKey(
                name: "FK_Sections_Schools_SchoolId",
                table: "Sections");

            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Schools_SchoolId",
                table: "Staffs");

            migrationBuilder.DropForeignKey(
                name: "FK_Students_Schools_SchoolId",
                table: "Students");

            migrationBuilder.DropForeignKey(
                name: "FK_Tracks_Schools_SchoolId",
                table: "Tracks");

            // Approvations keeps an ApproverId pointing at Staffs and is the very last table
            // dropped, after Staffs. Without this removal, Staffs would be dropped while approval
            // rows still reference it. With foreign key checks on, that drop can fail as soon as
            // any approval row names an approver.
            migrationBuilder.DropForeignKey(
                name: "FK_Approvations_Staffs_ApproverId",
                table: "Approvations");

            // The second phase begins with tables whose names join two others, such as
            // AccountChat, ActivityRoom or CourseEnrollment, and moves on to the tables they pair.
            // So AccountChat goes before Chats, and ActivityRoom goes before both Activities and
            // Rooms. When editing this list, drop each table before any table it still references
            // through a key not removed above.
            migrationBuilder.DropTable(
                name: "AccountChat");

            // AccountClaims, AccountLogins, AccountRoles and AccountTokens had no key removed in
            // the first phase. They are dropped long before Accounts, so any reference they hold
            // disappears with them.
            migrationBuilder.DropTable(
                name: "AccountClaims");

            migrationBuilder.DropTable(
                name: "AccountLogins");

            migrationBuilder.DropTable(
                name: "AccountMessage");

            migrationBuilder.DropTable(
                name: "AccountRoles");

            migrationBuilder.DropTable(
                name: "AccountTokens");

            migrationBuilder.DropTable(
                name: "ActivityDiscipline");

            migrationBuilder.DropTable(
                name: "ActivityRoom");

            migrationBuilder.DropTable(
                name: "ActivityStaff");

            migrationBuilder.DropTable(
                name: "Assiduities");

            migrationBuilder.DropTable(
                name: "Attributes");

            migrationBuilder.DropTable(
                name: "ChangeItem");

            migrationBuilder.DropTable(
                name: "Chapter");

            migrationBuilder.DropTable(
                name: "ChatsGroups");

            migrationBuilder.DropTable(
                name: "Classe");

            migrationBuilder.DropTable(
                name: "Comments");

            migrationBuilder.DropTable(
                name: "Configs");

            migrationBuilder.DropTable(
                name: "CourseEnrollment");

            migrationBuilder.DropTable(
                name: "DataProtectionKeys");

            migrationBuilder.DropTable(
                name: "DisciplineStaff");

            migrationBuilder.DropTable(
                name: "EduLang");

            migrationBuilder.DropTable(
                name: "EmailSubscription");

            migrationBuilder.DropTable(
                name: "ExaminationQuestion");

            migrationBuilder.DropTable(
                name: "FeedBacks");

            migrationBuilder.DropTable(
                name: "Grading");

            migrationBuilder.DropTable(
                name: "GroupActivities");

            migrationBuilder.DropTable(
                name: "JobPositions");

            migrationBuilder.DropTable(
                name: "LessonQuestion");

            migrationBuilder.DropTable(
                name: "Likes");

            migrationBuilder.DropTable(
                name: "Marks");

            migrationBuilder.DropTable(
                name: "NotificationReport");

            migrationBuilder.DropTable(
                name: "Operation");

            migrationBuilder.DropTable(
                name: "PaycheckSalaries");

            migrationBuilder.DropTable(
                name: "Privilege");

            migrationBuilder.DropTable(
                name: "Providers");

            migrationBuilder.DropTable(
                name: "QuestionSetResponse");

            migrationBuilder.DropTable(
                name: "Ratings");

            migrationBuilder.DropTable(
                name: "RoleClaims");

            migrationBuilder.DropTable(
                name: "Submission");

            migrationBuilder.DropTable(
                name: "Supervising");

            migrationBuilder.DropTable(
                name: "Terms");

            migrationBuilder.DropTable(
                name: "UserAuthSetting");

            // Messages is dropped only after AccountMessage is gone, and Courses and Enrollments
            // only after CourseEnrollment. The same ordering holds for PaycheckSalaries, which
            // goes before Paychecks and Salaries.
            migrationBuilder.DropTable(
                name: "Messages");

            migrationBuilder.DropTable(
                name: "Audits");

            migrationBuilder.DropTable(
                name: "Courses");

            migrationBuilder.DropTable(
                name: "Enrollments");

            migrationBuilder.DropTable(
                name: "Examination");

            migrationBuilder.DropTable(
                name: "Posts");

            migrationBuilder.DropTable(
                name: "NotificationSetting");

            migrationBuilder.DropTable(
                name: "Paychecks");

            migrationBuilder.DropTable(
                name: "Salaries");

            migrationBuilder.DropTable(
                name: "Response");

            migrationBuilder.DropTable(
                name: "Roles");

            migrationBuilder.DropTable(
                name: "Admissions");

            migrationBuilder.DropTable(
                name: "EntranceRule");

            migrationBuilder.DropTable(
                name: "Chats");

            migrationBuilder.DropTable(
                name: "Schedules");

            migrationBuilder.DropTable(
                name: "Payment");

            migrationBuilder.DropTable(
                name: "Activities");

            migrationBuilder.DropTable(
                name: "RRule");

            migrationBuilder.DropTable(
                name: "Rooms");

            // InvoiceItems is removed ahead of Invoices, and Rooms ahead of Building, keeping the
            // pattern of dropping a table before the one named after its counterpart.
            migrationBuilder.DropTable(
                name: "InvoiceItems");

            migrationBuilder.DropTable(
                name: "Building");

            migrationBuilder.DropTable(
                name: "Invoices");

            // Accounts is dropped here while Preferences, Addresses, Emails, Notification and
            // about twenty other tables with audit links to it still exist. This works only
            // because the first phase removed their links into Accounts.
            migrationBuilder.DropTable(
                name: "Accounts");

            migrationBuilder.DropTable(
                name: "Preferences");

            migrationBuilder.DropTable(
                name: "Addresses");

            migrationBuilder.DropTable(
                name: "Emails");

            migrationBuilder.DropTable(
                name: "Notification");

            migrationBuilder.DropTable(
                name: "Files");

            migrationBuilder.DropTable(
                name: "Conversations");

            migrationBuilder.DropTable(
                name: "EduGroup");

            migrationBuilder.DropTable(
                name: "Lessons");

            migrationBuilder.DropTable(
                name: "QuestionSet");

            migrationBuilder.DropTable(
                name: "Education");

            migrationBuilder.DropTable(
                name: "Question");

            migrationBuilder.DropTable(
                name: "Disciplines");

            // Schools is dropped after Files and Addresses but before the six tables that held a
            // SchoolId. This is exactly the case the Schools links in the first phase were removed
            // for.
            migrationBuilder.DropTable(
                name: "Schools");

            migrationBuilder.DropTable(
                name: "SchoolSetting");

            migrationBuilder.DropTable(
                name: "CultureSetting");

            // Staffs is dropped before Approvations, which still exists at this point. Removing
            // its ApproverId link in the first phase is what lets this drop proceed.
            migrationBuilder.DropTable(
                name: "Staffs");

            migrationBuilder.DropTable(
                name: "IdentityGroup");

            migrationBuilder.DropTable(
                name: "Groups");

            migrationBuilder.DropTable(
                name: "Availabilities");

            migrationBuilder.DropTable(
                name: "Tracks");

            migrationBuilder.DropTable(
                name: "Campaigns");

            migrationBuilder.DropTable(
                name: "Students");

            migrationBuilder.DropTable(
                name: "Sections");

            // Approvations is the final drop. Its link to Staffs and its audit links to Accounts
            // were removed in the first phase, so it can be dropped last even though both of those
            // tables are already gone.
            migrationBuilder.DropTable(
                name: "Approvations");
        }
    }
}
