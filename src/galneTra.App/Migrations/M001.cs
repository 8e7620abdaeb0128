/*
 * Tears down the tables listed here when this migration is rolled back; EF Core hands Down a
 * MigrationBuilder that records each operation in the order given and turns them into SQL for the
 * database provider. The work runs in two phases. First, foreign key constraints are removed by
 * name: the links from many tables to Accounts come first, then the links between the other
 * tables. Only after that are the tables dropped, so a table can go while tables that used to
 * point at it still exist. All rows in these tables are lost, and applying the migration again
 * yields empty tables.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    public partial class M001 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Constraint names follow the EF Core pattern FK_{dependent table}_{principal
            // table}_{column}; this one sits on AccountBook, points at Accounts and uses the
            // AccountAccountBooksId column. DropForeignKey needs both the exact constraint name
            // and the table that owns it. If the database holds the constraint under another name,
            // this step raises an error and none of the later operations run. Besides the
            // CreatedBy, DeletedBy and EditedBy links that every table in this block has,
            // AccountBook also has AccountAccountBooksId and DisabledBy.
            migrationBuilder.DropForeignKey(
                name: "FK_AccountBook_Accounts_AccountAccountBooksId",
                table: "AccountBook");

            migrationBuilder.DropForeignKey(
                name: "FK_AccountBook_Accounts_CreatedBy",
                table: "AccountBook");

            migrationBuilder.DropForeignKey(
                name: "FK_AccountBook_Accounts_DeletedBy",
                table: "AccountBook");

            migrationBuilder.DropForeignKey(
                name: "FK_AccountBook_Accounts_DisabledBy",
                table: "AccountBook");

            migrationBuilder.DropForeignKey(
                name: "FK_AccountBook_Accounts_EditedBy",
                table: "AccountBook");

            // From here to the Zone entries, each table drops its three audit links to Accounts
            // (CreatedBy, DeletedBy and EditedBy) through three separate calls, one per
            // constraint. A table added to this group needs all three of its own names listed. One
            // leftover link to Accounts would make the later drop of Accounts fail, because that
            // table would still be referenced.
            migrationBuilder.DropForeignKey(
                name: "FK_Activity_Accounts_CreatedBy",
                table: "Activity");

            migrationBuilder.DropForeignKey(
                name: "FK_Activity_Accounts_DeletedBy",
                table: "Activity");

            migrationBuilder.DropForeignKey(
                name: "FK_Activity_Accounts_EditedBy",
                table: "Activity");

            migrationBuilder.DropForeignKey(
                name: "FK_Address_Accounts_CreatedBy",
                table: "Address");

            migrationBuilder.DropForeignKey(
                name: "FK_Address_Accounts_DeletedBy",
                table: "Address");

            migrationBuilder.DropForeignKey(
                name: "FK_Address_Accounts_EditedBy",
                table: "Address");

            // Approval has a fourth link to Accounts, ApprovedBy, which is dropped together with
            // its audit links. Its links to Operation and Owner are removed further down, together
            // with the other constraints between tables.
            migrationBuilder.DropForeignKey(
                name: "FK_Approval_Accounts_ApprovedBy",
                table: "Approval");

            migrationBuilder.DropForeignKey(
                name: "FK_Approval_Accounts_CreatedBy",
                table: "Approval");

            migrationBuilder.DropForeignKey(
                name: "FK_Approval_Accounts_DeletedBy",
                table: "Approval");

            migrationBuilder.DropForeignKey(
                name: "FK_Approval_Accounts_EditedBy",
                table: "Approval");

            migrationBuilder.DropForeignKey(
                name: "FK_AuthPreference_Accounts_CreatedBy",
                table: "AuthPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_AuthPreference_Accounts_DeletedBy",
                table: "AuthPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_AuthPreference_Accounts_EditedBy",
                table: "AuthPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_Availability_Accounts_CreatedBy",
                table: "Availability");

            migrationBuilder.DropForeignKey(
                name: "FK_Availability_Accounts_DeletedBy",
                table: "Availability");

            migrationBuilder.DropForeignKey(
                name: "FK_Availability_Accounts_EditedBy",
                table: "Availability");

            migrationBuilder.DropForeignKey(
                name: "FK_BackgroundJob_Accounts_CreatedBy",
                table: "BackgroundJob");

            migrationBuilder.DropForeignKey(
                name: "FK_BackgroundJob_Accounts_DeletedBy",
                table: "BackgroundJob");

            migrationBuilder.DropForeignKey(
                name: "FK_BackgroundJob_Accounts_EditedBy",
                table: "BackgroundJob");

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

            migrationBuilder.DropForeignKey(
                name: "FK_BiometricInfo_Accounts_CreatedBy",
                table: "BiometricInfo");

            migrationBuilder.DropForeignKey(
                name: "FK_BiometricInfo_Accounts_DeletedBy",
                table: "BiometricInfo");

            migrationBuilder.DropForeignKey(
                name: "FK_BiometricInfo_Accounts_EditedBy",
                table: "BiometricInfo");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaign_Accounts_CreatedBy",
                table: "Campaign");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaign_Accounts_DeletedBy",
                table: "Campaign");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaign_Accounts_EditedBy",
                table: "Campaign");

            migrationBuilder.DropForeignKey(
                name: "FK_Coordinate_Accounts_CreatedBy",
                table: "Coordinate");

            migrationBuilder.DropForeignKey(
                name: "FK_Coordinate_Accounts_DeletedBy",
                table: "Coordinate");

            migrationBuilder.DropForeignKey(
                name: "FK_Coordinate_Accounts_EditedBy",
                table: "Coordinate");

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
                name: "FK_Discipline_Accounts_CreatedBy",
                table: "Discipline");

            migrationBuilder.DropForeignKey(
                name: "FK_Discipline_Accounts_DeletedBy",
                table: "Discipline");

            migrationBuilder.DropForeignKey(
                name: "FK_Discipline_Accounts_EditedBy",
                table: "Discipline");

            // Education has an AccountId column that ties a row to an account, in addition to its
            // audit columns, so four constraints are removed for it instead of three.
            // Organization, Owner, Staff and Student below follow the same pattern.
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
                name: "FK_EmailPreference_Accounts_CreatedBy",
                table: "EmailPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_EmailPreference_Accounts_DeletedBy",
                table: "EmailPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_EmailPreference_Accounts_EditedBy",
                table: "EmailPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_ExaminationReportModel_Accounts_CreatedBy",
                table: "ExaminationReportModel");

            migrationBuilder.DropForeignKey(
                name: "FK_ExaminationReportModel_Accounts_DeletedBy",
                table: "ExaminationReportModel");

            migrationBuilder.DropForeignKey(
                name: "FK_ExaminationReportModel_Accounts_EditedBy",
                table: "ExaminationReportModel");

            migrationBuilder.DropForeignKey(
                name: "FK_FileEntry_Accounts_CreatedBy",
                table: "FileEntry");

            migrationBuilder.DropForeignKey(
                name: "FK_FileEntry_Accounts_DeletedBy",
                table: "FileEntry");

            migrationBuilder.DropForeignKey(
                name: "FK_FileEntry_Accounts_EditedBy",
                table: "FileEntry");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoice_Accounts_CreatedBy",
                table: "Invoice");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoice_Accounts_DeletedBy",
                table: "Invoice");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoice_Accounts_EditedBy",
                table: "Invoice");

            migrationBuilder.DropForeignKey(
                name: "FK_JobPosition_Accounts_CreatedBy",
                table: "JobPosition");

            migrationBuilder.DropForeignKey(
                name: "FK_JobPosition_Accounts_DeletedBy",
                table: "JobPosition");

            migrationBuilder.DropForeignKey(
                name: "FK_JobPosition_Accounts_EditedBy",
                table: "JobPosition");

            migrationBuilder.DropForeignKey(
                name: "FK_Lesson_Accounts_CreatedBy",
                table: "Lesson");

            migrationBuilder.DropForeignKey(
                name: "FK_Lesson_Accounts_DeletedBy",
                table: "Lesson");

            migrationBuilder.DropForeignKey(
                name: "FK_Lesson_Accounts_EditedBy",
                table: "Lesson");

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

            // Organization is dropped after Accounts in the table list, so this AccountId link has
            // to go now. With it still in place, the database would refuse the Accounts drop
            // because Organization would still reference it.
            migrationBuilder.DropForeignKey(
                name: "FK_Organization_Accounts_AccountId",
                table: "Organization");

            migrationBuilder.DropForeignKey(
                name: "FK_Organization_Accounts_CreatedBy",
                table: "Organization");

            migrationBuilder.DropForeignKey(
                name: "FK_Organization_Accounts_DeletedBy",
                table: "Organization");

            migrationBuilder.DropForeignKey(
                name: "FK_Organization_Accounts_EditedBy",
                table: "Organization");

            migrationBuilder.DropForeignKey(
                name: "FK_OrganizationSetting_Accounts_CreatedBy",
                table: "OrganizationSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_OrganizationSetting_Accounts_DeletedBy",
                table: "OrganizationSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_OrganizationSetting_Accounts_EditedBy",
                table: "OrganizationSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_Owner_Accounts_AccountId",
                table: "Owner");

            migrationBuilder.DropForeignKey(
                name: "FK_Owner_Accounts_CreatedBy",
                table: "Owner");

            migrationBuilder.DropForeignKey(
                name: "FK_Owner_Accounts_DeletedBy",
                table: "Owner");

            migrationBuilder.DropForeignKey(
                name: "FK_Owner_Accounts_EditedBy",
                table: "Owner");

            migrationBuilder.DropForeignKey(
                name: "FK_Payment_Accounts_CreatedBy",
                table: "Payment");

            migrationBuilder.DropForeignKey(
                name: "FK_Payment_Accounts_DeletedBy",
                table: "Payment");

            migrationBuilder.DropForeignKey(
                name: "FK_Payment_Accounts_EditedBy",
                table: "Payment");

            migrationBuilder.DropForeignKey(
                name: "FK_PaymentPlan_Accounts_CreatedBy",
                table: "PaymentPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_PaymentPlan_Accounts_DeletedBy",
                table: "PaymentPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_PaymentPlan_Accounts_EditedBy",
                table: "PaymentPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_Polygon_Accounts_CreatedBy",
                table: "Polygon");

            migrationBuilder.DropForeignKey(
                name: "FK_Polygon_Accounts_DeletedBy",
                table: "Polygon");

            migrationBuilder.DropForeignKey(
                name: "FK_Polygon_Accounts_EditedBy",
                table: "Polygon");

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
                name: "FK_QcmQuestion_Accounts_CreatedBy",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Accounts_DeletedBy",
                table: "QcmQuestion");

            migrationBuilder.DropForeignKey(
                name: "FK_QcmQuestion_Accounts_EditedBy",
                table: "QcmQuestion");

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
                name: "FK_RRule_Accounts_CreatedBy",
                table: "RRule");

            migrationBuilder.DropForeignKey(
                name: "FK_RRule_Accounts_DeletedBy",
                table: "RRule");

            migrationBuilder.DropForeignKey(
                name: "FK_RRule_Accounts_EditedBy",
                table: "RRule");

            migrationBuilder.DropForeignKey(
                name: "FK_School_Accounts_CreatedBy",
                table: "School");

            migrationBuilder.DropForeignKey(
                name: "FK_School_Accounts_DeletedBy",
                table: "School");

            migrationBuilder.DropForeignKey(
                name: "FK_School_Accounts_EditedBy",
                table: "School");

            migrationBuilder.DropForeignKey(
                name: "FK_Section_Accounts_CreatedBy",
                table: "Section");

            migrationBuilder.DropForeignKey(
                name: "FK_Section_Accounts_DeletedBy",
                table: "Section");

            migrationBuilder.DropForeignKey(
                name: "FK_Section_Accounts_EditedBy",
                table: "Section");

            migrationBuilder.DropForeignKey(
                name: "FK_SecurityPin_Accounts_CreatedBy",
                table: "SecurityPin");

            migrationBuilder.DropForeignKey(
                name: "FK_SecurityPin_Accounts_DeletedBy",
                table: "SecurityPin");

            migrationBuilder.DropForeignKey(
                name: "FK_SecurityPin_Accounts_EditedBy",
                table: "SecurityPin");

            migrationBuilder.DropForeignKey(
                name: "FK_SocialLinks_Accounts_CreatedBy",
                table: "SocialLinks");

            migrationBuilder.DropForeignKey(
                name: "FK_SocialLinks_Accounts_DeletedBy",
                table: "SocialLinks");

            migrationBuilder.DropForeignKey(
                name: "FK_SocialLinks_Accounts_EditedBy",
                table: "SocialLinks");

            // Staff is one of the last tables dropped and outlives Accounts by a long way. That
            // order only works because all four of its Accounts constraints are removed here.
            migrationBuilder.DropForeignKey(
                name: "FK_Staff_Accounts_AccountId",
                table: "Staff");

            migrationBuilder.DropForeignKey(
                name: "FK_Staff_Accounts_CreatedBy",
                table: "Staff");

            migrationBuilder.DropForeignKey(
                name: "FK_Staff_Accounts_DeletedBy",
                table: "Staff");

            migrationBuilder.DropForeignKey(
                name: "FK_Staff_Accounts_EditedBy",
                table: "Staff");

            migrationBuilder.DropForeignKey(
                name: "FK_Student_Accounts_AccountId",
                table: "Student");

            migrationBuilder.DropForeignKey(
                name: "FK_Student_Accounts_CreatedBy",
                table: "Student");

            migrationBuilder.DropForeignKey(
                name: "FK_Student_Accounts_DeletedBy",
                table: "Student");

            migrationBuilder.DropForeignKey(
                name: "FK_Student_Accounts_EditedBy",
                table: "Student");

            migrationBuilder.DropForeignKey(
                name: "FK_Term_Accounts_CreatedBy",
                table: "Term");

            migrationBuilder.DropForeignKey(
                name: "FK_Term_Accounts_DeletedBy",
                table: "Term");

            migrationBuilder.DropForeignKey(
                name: "FK_Term_Accounts_EditedBy",
                table: "Term");

            migrationBuilder.DropForeignKey(
                name: "FK_Zone_Accounts_CreatedBy",
                table: "Zone");

            migrationBuilder.DropForeignKey(
                name: "FK_Zone_Accounts_DeletedBy",
                table: "Zone");

            // This is the last of the Accounts links. After this point, no constraint named in
            // this method points at Accounts. The ones that remain connect the other tables to
            // each other.
            migrationBuilder.DropForeignKey(
                name: "FK_Zone_Accounts_EditedBy",
                table: "Zone");

            // These are the links from AccountBook, Owner, School, Staff and Zone to Organization,
            // each through an OrganizationId column. Organization is dropped before all five of
            // those tables: it comes just ahead of Zone and well ahead of Owner, Staff and
            // AccountBook. Each of these constraints therefore has to be gone before that drop.
            migrationBuilder.DropForeignKey(
                name: "FK_AccountBook_Organization_OrganizationId",
                table: "AccountBook");

            migrationBuilder.DropForeignKey(
                name: "FK_Owner_Organization_OrganizationId",
                table: "Owner");

            migrationBuilder.DropForeignKey(
                name: "FK_School_Organization_OrganizationId",
                table: "School");

            migrationBuilder.DropForeignKey(
                name: "FK_Staff_Organization_OrganizationId",
                table: "Staff");

            migrationBuilder.DropForeignKey(
                name: "FK_Zone_Organization_OrganizationId",
                table: "Zone");

            // This is the link from JobPosition to Address through AddressId. Address is dropped
            // in the middle of the table list, while JobPosition is the very last table dropped.
            // This constraint therefore has to be removed first.
            migrationBuilder.DropForeignKey(
                name: "FK_JobPosition_Address_AddressId",
                table: "JobPosition");

            // School, Staff and Student each point at FileEntry through a FolderId column.
            // FileEntry is dropped before all three of them. For that reason these constraints are
            // removed here, instead of being left to disappear along with their own tables.
            migrationBuilder.DropForeignKey(
                name: "FK_School_FileEntry_FolderId",
                table: "School");

            migrationBuilder.DropForeignKey(
                name: "FK_Staff_FileEntry_FolderId",
                table: "Staff");

            migrationBuilder.DropForeignKey(
                name: "FK_Student_FileEntry_FolderId",
                table: "Student");

            // This is the link from Activity to ExaminationReportModel. ExaminationReportModel is
            // dropped shortly before Activity, and that drop would be refused if this link still
            // existed.
            migrationBuilder.DropForeignKey(
                name: "FK_Activity_ExaminationReportModel_ExaminationReportModelId",
                table: "Activity");

            // These are the links to School from Activity, Campaign, Section and Student, each
            // through SchoolId. School is dropped immediately before those four tables, and in
            // that same order. None of these constraints may survive until that point.
            migrationBuilder.DropForeignKey(
                name: "FK_Activity_School_SchoolId",
                table: "Activity");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaign_School_SchoolId",
                table: "Campaign");

            migrationBuilder.DropForeignKey(
                name: "FK_Section_School_SchoolId",
                table: "Section");

            migrationBuilder.DropForeignKey(
                name: "FK_Student_School_SchoolId",
                table: "Student");

            // This is the link from Staff to Activity through ActivityId. Activity is dropped long
            // before Staff, so the constraint cannot wait for the Staff drop.
            migrationBuilder.DropForeignKey(
                name: "FK_Staff_Activity_ActivityId",
                table: "Staff");

            // Availability and PaymentPlan both point at Campaign. Campaign is dropped before
            // either of them, so both links are removed here.
            migrationBuilder.DropForeignKey(
                name: "FK_Availability_Campaign_CampaignId",
                table: "Availability");

            migrationBuilder.DropForeignKey(
                name: "FK_PaymentPlan_Campaign_CampaignId",
                table: "PaymentPlan");

            // Availability and Invoice point at Student. Student is dropped before both of them,
            // so both links are removed here.
            migrationBuilder.DropForeignKey(
                name: "FK_Availability_Student_StudentId",
                table: "Availability");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoice_Student_StudentId",
                table: "Invoice");

            // Approval links to Operation through OperationId and to Owner through ApproverId;
            // that second column name does not match the table it points at. Approval is the
            // second-to-last table dropped, after both Operation and Owner, so both links are
            // removed here.
            migrationBuilder.DropForeignKey(
                name: "FK_Approval_Operation_OperationId",
                table: "Approval");

            migrationBuilder.DropForeignKey(
                name: "FK_Approval_Owner_ApproverId",
                table: "Approval");

            // This is the last constraint removed: the link from JobPosition to Staff. With it
            // gone, Staff can be dropped before JobPosition, which is the final table.
            migrationBuilder.DropForeignKey(
                name: "FK_JobPosition_Staff_StaffId",
                table: "JobPosition");

            // The table drops start here. Dropping a table also removes its rows, indexes and any
            // constraints it still owns. However, a relational database that enforces foreign keys
            // refuses to drop a table while a constraint in another table that still exists points
            // at it. When reordering this list, keep each table after every table that still holds
            // a constraint referencing it. These first four tables are dropped ahead of Accounts,
            // which comes much later.
            migrationBuilder.DropTable(
                name: "AccountClaims");

            migrationBuilder.DropTable(
                name: "AccountLogins");

            migrationBuilder.DropTable(
                name: "AccountRoles");

            migrationBuilder.DropTable(
                name: "AccountTokens");

            // ActivityDiscipline and ActivityRoom are dropped ahead of Activity, Discipline and
            // Room, all three of which come later in the list. Moving them below those tables
            // would lead to a refused drop if they still reference them.
            migrationBuilder.DropTable(
                name: "ActivityDiscipline");

            migrationBuilder.DropTable(
                name: "ActivityRoom");

            migrationBuilder.DropTable(
                name: "Assiduity");

            migrationBuilder.DropTable(
                name: "AuditTrail");

            migrationBuilder.DropTable(
                name: "Chapter");

            migrationBuilder.DropTable(
                name: "Classes");

            migrationBuilder.DropTable(
                name: "ConfigItem");

            // CourseEnrollment is dropped ahead of both Course and Enrollment, which appear
            // further down.
            migrationBuilder.DropTable(
                name: "CourseEnrollment");

            migrationBuilder.DropTable(
                name: "DateSpan");

            migrationBuilder.DropTable(
                name: "DbObject");

            migrationBuilder.DropTable(
                name: "DeliveryItem");

            migrationBuilder.DropTable(
                name: "DisciplineSpecialists");

            migrationBuilder.DropTable(
                name: "EduR");

            migrationBuilder.DropTable(
                name: "EmailServiceProvider");

            migrationBuilder.DropTable(
                name: "EntityAttribute");

            migrationBuilder.DropTable(
                name: "FeedBack");

            migrationBuilder.DropTable(
                name: "Graders");

            migrationBuilder.DropTable(
                name: "GradeScaleGradingSystem");

            migrationBuilder.DropTable(
                name: "GroupActivity");

            // InvoiceLine is dropped here, long before Invoice, whose own links to Accounts and
            // Student were removed above.
            migrationBuilder.DropTable(
                name: "InvoiceLine");

            migrationBuilder.DropTable(
                name: "LessonQcmQuestion");

            migrationBuilder.DropTable(
                name: "Mark");

            // MembershipAccounts and MembershipMemberships are dropped ahead of Membership and
            // Accounts, both of which come later.
            migrationBuilder.DropTable(
                name: "MembershipAccounts");

            migrationBuilder.DropTable(
                name: "MembershipMemberships");

            migrationBuilder.DropTable(
                name: "Message");

            migrationBuilder.DropTable(
                name: "PaycheckSalaries");

            migrationBuilder.DropTable(
                name: "PaymentPlanSubscription");

            migrationBuilder.DropTable(
                name: "PaymentTransferItems");

            migrationBuilder.DropTable(
                name: "Permission");

            migrationBuilder.DropTable(
                name: "Program");

            migrationBuilder.DropTable(
                name: "QcmQuestionQcmTest");

            migrationBuilder.DropTable(
                name: "QuestionSetResponse");

            // RoleClaims is dropped ahead of Roles, which comes later in the list.
            migrationBuilder.DropTable(
                name: "RoleClaims");

            migrationBuilder.DropTable(
                name: "Submission");

            migrationBuilder.DropTable(
                name: "Supervisors");

            migrationBuilder.DropTable(
                name: "Team");

            // Course and Enrollment follow CourseEnrollment. In the same way, DeliveryBatch below
            // follows DeliveryItem, and GradeScale follows GradeScaleGradingSystem.
            migrationBuilder.DropTable(
                name: "Course");

            migrationBuilder.DropTable(
                name: "Enrollment");

            migrationBuilder.DropTable(
                name: "DeliveryBatch");

            migrationBuilder.DropTable(
                name: "GradeScale");

            migrationBuilder.DropTable(
                name: "Notification");

            // Paycheck and Salary are dropped after PaycheckSalaries, which was removed earlier in
            // the list.
            migrationBuilder.DropTable(
                name: "Paycheck");

            migrationBuilder.DropTable(
                name: "Salary");

            migrationBuilder.DropTable(
                name: "PaymentTransfer");

            // QcmTest is dropped after QcmQuestionQcmTest, and Response after QuestionSetResponse;
            // both of those came earlier.
            migrationBuilder.DropTable(
                name: "QcmTest");

            migrationBuilder.DropTable(
                name: "Response");

            migrationBuilder.DropTable(
                name: "Roles");

            migrationBuilder.DropTable(
                name: "Admission");

            migrationBuilder.DropTable(
                name: "EntranceRule");

            migrationBuilder.DropTable(
                name: "GroupPaymentPlan");

            migrationBuilder.DropTable(
                name: "Schedule");

            // Group is dropped after GroupActivity and GroupPaymentPlan, both of which have
            // already been dropped.
            migrationBuilder.DropTable(
                name: "Group");

            migrationBuilder.DropTable(
                name: "Chat");

            migrationBuilder.DropTable(
                name: "Examination");

            migrationBuilder.DropTable(
                name: "Room");

            migrationBuilder.DropTable(
                name: "Track");

            migrationBuilder.DropTable(
                name: "Membership");

            migrationBuilder.DropTable(
                name: "Building");

            migrationBuilder.DropTable(
                name: "EducationSystem");

            migrationBuilder.DropTable(
                name: "EnrollmentSetting");

            migrationBuilder.DropTable(
                name: "GradingSystem");

            // Accounts is dropped here even though AccountBook, Owner, Staff, Student and many
            // other tables that referenced it still exist. This works because their constraints to
            // Accounts were removed at the start of the method. AccountClaims, AccountLogins,
            // AccountRoles, AccountTokens and MembershipAccounts are already gone by this point.
            migrationBuilder.DropTable(
                name: "Accounts");

            migrationBuilder.DropTable(
                name: "BiometricInfo");

            migrationBuilder.DropTable(
                name: "Preferences");

            migrationBuilder.DropTable(
                name: "SecurityPin");

            migrationBuilder.DropTable(
                name: "AuthPreference");

            migrationBuilder.DropTable(
                name: "BillingPreference");

            migrationBuilder.DropTable(
                name: "EmailPreference");

            // Organization is dropped while AccountBook, Owner, School, Staff and Zone still
            // exist. This depends on their OrganizationId constraints having been removed earlier.
            migrationBuilder.DropTable(
                name: "Organization");

            migrationBuilder.DropTable(
                name: "OrganizationSetting");

            migrationBuilder.DropTable(
                name: "Address");

            migrationBuilder.DropTable(
                name: "SocialLinks");

            migrationBuilder.DropTable(
                name: "Zone");

            migrationBuilder.DropTable(
                name: "Coordinate");

            migrationBuilder.DropTable(
                name: "Polygon");

            // FileEntry is dropped before School, Student and Staff. This depends on their
            // FolderId constraints having been removed earlier.
            migrationBuilder.DropTable(
                name: "FileEntry");

            migrationBuilder.DropTable(
                name: "EduGroup");

            migrationBuilder.DropTable(
                name: "Lesson");

            migrationBuilder.DropTable(
                name: "QuestionSet");

            migrationBuilder.DropTable(
                name: "Education");

            migrationBuilder.DropTable(
                name: "QcmQuestion");

            migrationBuilder.DropTable(
                name: "Discipline");

            migrationBuilder.DropTable(
                name: "ExaminationReportModel");

            migrationBuilder.DropTable(
                name: "Term");

            // School is dropped just before Activity, Campaign, Section and Student. Their
            // SchoolId constraints were removed in the first phase.
            migrationBuilder.DropTable(
                name: "School");

            migrationBuilder.DropTable(
                name: "Activity");

            migrationBuilder.DropTable(
                name: "Campaign");

            migrationBuilder.DropTable(
                name: "Section");

            migrationBuilder.DropTable(
                name: "Student");

            // Operation is dropped before Approval, which still exists at this point. The
            // OperationId constraint on Approval was removed earlier, so nothing blocks this drop.
            migrationBuilder.DropTable(
                name: "Operation");

            migrationBuilder.DropTable(
                name: "BackgroundJob");

            migrationBuilder.DropTable(
                name: "Error");

            migrationBuilder.DropTable(
                name: "NotificationPreference");

            migrationBuilder.DropTable(
                name: "Payment");

            migrationBuilder.DropTable(
                name: "BackupPolicy");

            migrationBuilder.DropTable(
                name: "CulturePreference");

            migrationBuilder.DropTable(
                name: "Invoice");

            migrationBuilder.DropTable(
                name: "Money");

            migrationBuilder.DropTable(
                name: "PaymentPlan");

            migrationBuilder.DropTable(
                name: "RRule");

            // Availability is dropped after Campaign and Student. It had referenced both of them
            // through constraints that were removed in the first phase.
            migrationBuilder.DropTable(
                name: "Availability");

            migrationBuilder.DropTable(
                name: "Owner");

            migrationBuilder.DropTable(
                name: "Staff");

            // AccountBook comes after Organization and Accounts, both of which it referenced. All
            // of those links were removed in the first phase.
            migrationBuilder.DropTable(
                name: "AccountBook");

            migrationBuilder.DropTable(
                name: "Approval");

            // JobPosition is the final drop. Its links to Address and Staff were removed earlier,
            // so it can go after both of those tables. Any table added after it must not be
            // referenced by a constraint that still exists at that point.
            migrationBuilder.DropTable(
                name: "JobPosition");
        }
    }
}
