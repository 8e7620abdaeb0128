/*
 * Moves approval data out of the separate Approvations table and onto the record tables
 * themselves, as one forward step bound to the SqliteDb context. Up first empties DbObject and
 * Audits, then drops every foreign key that points at Approvations, drops ApprovalStaff and
 * Approvations, and renames the old ApprovalId and AuditTrailId columns in place. Next it adds a
 * nullable ApprovedBy account key and a nullable ApprovedOn number to the remaining record tables,
 * indexes each ApprovedBy, and links them to Accounts.Id with set-null deletes. It also links
 * DbObject.OperationId to Operation.Id. The calls only queue operations and run in the order
 * written, so keys are dropped before the tables they name, and columns exist before the indexes
 * and keys built on them.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20231119124947_XApproval_O2")]
    public partial class XApproval_O2 : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// Up does not run SQL directly. Each builder call queues an operation, and EF Core turns
        /// the queue into SQL in call order when the migration is applied, so the sequence below is
        /// the sequence the database sees. SQLite's ALTER TABLE cannot drop or add a foreign key or
        /// change a column's nullability. The EF Core SQLite provider carries those steps out by
        /// rebuilding the affected table and copying its rows across. Renames, added columns and
        /// indexes are done in place.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every DbObject row is removed, with no WHERE clause, while its AuditTrailId key to
            // Audits still exists. Emptying this child table first means the Audits delete on the
            // next line finds no referencing rows. For example, if a DbObject row held
            // AuditTrailId 4 and Audits row 4 were deleted first, an enforced key could refuse the
            // delete. It also ensures that when AuditTrailId becomes OperationId further down, no
            // leftover audit ids remain in the column to be read as Operation ids.
            migrationBuilder.Sql(@"DELETE FROM DbObject");
            // Audits is emptied but not dropped, because later steps give it ApprovedBy,
            // ApprovedOn, an index and a key to Accounts. Since it holds no rows by then, the new
            // key has no existing values to meet, and no old audit entry is left without an
            // approver.
            migrationBuilder.Sql(@"DELETE FROM Audits");

            // Each foreign key from a record table to Approvations is dropped before Approvations
            // itself, so no remaining constraint names that table when it is dropped. On SQLite,
            // each drop is done by rebuilding the dependent table without the constraint. The
            // ApprovalId column and its data stay in place until the renames below.
            migrationBuilder.DropForeignKey(
                name: "FK_Admissions_Approvations_ApprovalId",
                table: "Admissions");

            // This key tied DbObject.AuditTrailId to Audits. Once it is gone, the column can be
            // renamed to OperationId and pointed at Operation, and the old constraint no longer
            // checks new values against Audits.
            migrationBuilder.DropForeignKey(
                name: "FK_DbObject_Audits_AuditTrailId",
                table: "DbObject");

            // Only the constraint leaves Education here. Its ApprovalId column and index survive
            // and are renamed to ApprovedBy below, so the same column can be re-linked to Accounts
            // at the end of Up.
            migrationBuilder.DropForeignKey(
                name: "FK_Education_Approvations_ApprovalId",
                table: "Education");

            // EduLang takes the same path as Education: its key is dropped now, its column and
            // index are renamed further down, and a new key to Accounts is added last.
            migrationBuilder.DropForeignKey(
                name: "FK_EduLang_Approvations_ApprovalId",
                table: "EduLang");

            // Enrollments loses its Approvations key. Its column and index are renamed rather than
            // recreated, so both the stored values and the existing index entries carry over.
            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_Approvations_ApprovalId",
                table: "Enrollments");

            // Staffs loses its Approvations key here and its ApprovalId index below. Its
            // ApprovedBy is then added as a fresh column rather than renamed from ApprovalId. As a
            // result, no earlier value reaches Staffs.ApprovedBy, and every existing Staffs row
            // starts with null there.
            migrationBuilder.DropForeignKey(
                name: "FK_Staffs_Approvations_ApprovalId",
                table: "Staffs");

            // Students loses its Approvations key. Its column is renamed further down, but its
            // index is dropped and later created again under the new name instead of being
            // renamed.
            migrationBuilder.DropForeignKey(
                name: "FK_Students_Approvations_ApprovalId",
                table: "Students");

            // ApprovalStaff is dropped before Approvations. By the time Approvations goes, every
            // key to it listed above has already been removed.
            migrationBuilder.DropTable(
                name: "ApprovalStaff");

            // Dropping Approvations deletes all of its rows. Nothing in Up copies them anywhere,
            // so after this step the only trace of the old approvals is the ApprovalId numbers
            // carried by the renamed columns.
            migrationBuilder.DropTable(
                name: "Approvations");

            // This index is dropped rather than renamed. IX_Students_ApprovedBy is created further
            // down, after the column rename, so Students ends up with a single index on the same
            // column under the new name.
            migrationBuilder.DropIndex(
                name: "IX_Students_ApprovalId",
                table: "Students");

            // The old Staffs index is dropped outright because Staffs gets a brand-new ApprovedBy
            // column. IX_Staffs_ApprovedBy is built on that new column in the index block below.
            migrationBuilder.DropIndex(
                name: "IX_Staffs_ApprovalId",
                table: "Staffs");

            // A rename keeps each row's stored value. For example, a Students row whose ApprovalId
            // was 12 has ApprovedBy 12 afterwards, until the renamed columns are cleared below.
            // SQLite performs this with ALTER TABLE RENAME COLUMN, without copying the table.
            migrationBuilder.RenameColumn(
                name: "ApprovalId",
                table: "Students",
                newName: "ApprovedBy");

            // The Enrollments column is renamed in place, and ApprovedOn is added separately
            // further down. Afterwards, ApprovedBy and ApprovedOn are both null on every existing
            // Enrollments row.
            migrationBuilder.RenameColumn(
                name: "ApprovalId",
                table: "Enrollments",
                newName: "ApprovedBy");

            // RenameIndex changes only the index name and keeps its entries. This is why the
            // CreateIndex block below has no entry for Enrollments.
            migrationBuilder.RenameIndex(
                name: "IX_Enrollments_ApprovalId",
                table: "Enrollments",
                newName: "IX_Enrollments_ApprovedBy");

            // The EduLang column rename is paired with the index rename that follows, so the index
            // name keeps matching the column it covers.
            migrationBuilder.RenameColumn(
                name: "ApprovalId",
                table: "EduLang",
                newName: "ApprovedBy");

            // Like Enrollments, EduLang is absent from the CreateIndex block, because this rename
            // already gives its index the ApprovedBy name.
            migrationBuilder.RenameIndex(
                name: "IX_EduLang_ApprovalId",
                table: "EduLang",
                newName: "IX_EduLang_ApprovedBy");

            // Education's column takes the new name in the same way as the other renamed tables.
            migrationBuilder.RenameColumn(
                name: "ApprovalId",
                table: "Education",
                newName: "ApprovedBy");

            // Renaming rather than dropping keeps the index on Education.ApprovedBy intact. That
            // index serves the lookup SQLite makes in Education when an account is deleted.
            migrationBuilder.RenameIndex(
                name: "IX_Education_ApprovalId",
                table: "Education",
                newName: "IX_Education_ApprovedBy");

            // AuditTrailId becomes OperationId. DbObject was emptied at the start, so the renamed
            // column holds no values yet. Any DbObject row inserted later must carry an Operation
            // id, which is checked by the key added near the end.
            migrationBuilder.RenameColumn(
                name: "AuditTrailId",
                table: "DbObject",
                newName: "OperationId");

            // The index follows the column rename, so lookups of DbObject by OperationId keep
            // using it. This includes the check made when an Operation row is deleted.
            migrationBuilder.RenameIndex(
                name: "IX_DbObject_AuditTrailId",
                table: "DbObject",
                newName: "IX_DbObject_OperationId");

            // Admissions is the last renamed table. Together with Education, EduLang, Enrollments
            // and Students, it only needs ApprovedOn added below.
            migrationBuilder.RenameColumn(
                name: "ApprovalId",
                table: "Admissions",
                newName: "ApprovedBy");

            // The Admissions index is renamed to match its column, so no separate CreateIndex is
            // needed for it.
            migrationBuilder.RenameIndex(
                name: "IX_Admissions_ApprovalId",
                table: "Admissions",
                newName: "IX_Admissions_ApprovedBy");

            // The renamed columns still hold Approvations ids rather than account ids, so they are
            // cleared before the keys to Accounts are added.
            migrationBuilder.Sql(@"UPDATE Students SET ApprovedBy = NULL");
            migrationBuilder.Sql(@"UPDATE Enrollments SET ApprovedBy = NULL");
            migrationBuilder.Sql(@"UPDATE EduLang SET ApprovedBy = NULL");
            migrationBuilder.Sql(@"UPDATE Education SET ApprovedBy = NULL");
            migrationBuilder.Sql(@"UPDATE Admissions SET ApprovedBy = NULL");

            // Each record table receives two columns: ApprovedBy, an INTEGER account key, and
            // ApprovedOn, a BIGINT number. Both are nullable, since SQLite only adds a NOT NULL
            // column when a default is supplied, and existing rows have no approver. After this
            // pair, every existing Transfers row has null in both columns.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Transfers",
                type: "INTEGER",
                nullable: true);

            // SQLite gives a BIGINT column integer affinity, because the type name contains INT,
            // so ApprovedOn stores a 64-bit integer just as ApprovedBy does. The database places
            // no link between the two columns: ApprovedOn can be set while ApprovedBy is null, and
            // the reverse.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Transfers",
                type: "BIGINT",
                nullable: true);

            // Adding a nullable column with no default and no REFERENCES clause is a plain ALTER
            // TABLE ADD COLUMN in SQLite, so Tracks is not copied at this step.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Tracks",
                type: "INTEGER",
                nullable: true);

            // ApprovedOn gets no index and no key. Only ApprovedBy takes part in the relation to
            // Accounts.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Tracks",
                type: "BIGINT",
                nullable: true);

            // At this point the Terms ApprovedBy is a bare INTEGER. Its tie to Accounts comes only
            // from the key added at the end of Up, and until then the column accepts any whole
            // number or null.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Terms",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Terms",
                type: "BIGINT",
                nullable: true);

            // Each AddColumn must name a table that already exists. SQLite rejects ALTER TABLE on
            // an unknown table, which would stop the migration at that point.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Submission",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Submission",
                type: "BIGINT",
                nullable: true);

            // Students already has ApprovedBy from the rename, so only ApprovedOn is added. Its
            // existing rows end up with null in both ApprovedBy and ApprovedOn.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Students",
                type: "BIGINT",
                nullable: true);

            // Staffs is the one table that had its ApprovalId key and index removed but gets
            // ApprovedBy as a new column rather than a rename, so no earlier value flows into it.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Staffs",
                type: "INTEGER",
                nullable: true);

            // The Staffs ApprovedOn is new, like its ApprovedBy just above, so both start null on
            // all existing Staffs rows.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Staffs",
                type: "BIGINT",
                nullable: true);

            // SQLite's ADD COLUMN changes only the stored table definition. Existing Sections rows
            // are not rewritten; they simply read the new column as null, so this step takes about
            // the same time for 10 rows as for 10,000.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Sections",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Sections",
                type: "BIGINT",
                nullable: true);

            // INTEGER is the SQL type written here for a C# long key. Values are stored as signed
            // 64-bit integers, so any id up to 9223372036854775807 fits.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "SchoolSetting",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "SchoolSetting",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Schools",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Schools",
                type: "BIGINT",
                nullable: true);

            // The order of these AddColumn calls across tables does not matter, because each one
            // changes only its own table. What matters is that all of them come before the
            // CreateIndex and AddForeignKey calls that name the new columns.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Schedules",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Schedules",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Salaries",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Salaries",
                type: "BIGINT",
                nullable: true);

            // Adding ApprovedBy without a reference keeps this step a simple ADD COLUMN. The
            // reference is attached afterwards by a separate key operation, which on SQLite
            // requires a rebuild of RRule.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "RRule",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "RRule",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Rooms",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Rooms",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Response",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Response",
                type: "BIGINT",
                nullable: true);

            // Neither column has a default value. A Ratings row inserted without approval values
            // therefore gets null in both, which is the same state every existing row is in after
            // this step.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Ratings",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Ratings",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "QuestionSet",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "QuestionSet",
                type: "BIGINT",
                nullable: true);

            // QcmTest and QcmQuestion each get their own pair. Nothing here relates the approval
            // on one table to the approval on the other.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "QcmTest",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "QcmTest",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "QcmQuestion",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "QcmQuestion",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Providers",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Providers",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Privilege",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Privilege",
                type: "BIGINT",
                nullable: true);

            // Preferences gets its own pair, separately from AcademicPreference, AuthPreference,
            // BillingPreference, CulturePreference, EmailPreference and NotificationPreference,
            // each of which is handled on its own.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Preferences",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Preferences",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Posts",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Posts",
                type: "BIGINT",
                nullable: true);

            // Payments and Paychecks are treated like every other table: an optional approver id
            // and an optional number, with no rule that an approved row must have both.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Payments",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Payments",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Paychecks",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Paychecks",
                type: "BIGINT",
                nullable: true);

            // Operation.EntityId changes from required to optional. Existing values stay, and
            // afterwards an Operation row can be stored with EntityId null. SQLite cannot change a
            // column's constraints in place, so the EF Core SQLite provider rebuilds Operation and
            // copies its rows into a new table. oldClrType and oldType describe the column as it
            // was, long and INTEGER, so nullability is the only difference.
            migrationBuilder.AlterColumn<long>(
                name: "EntityId",
                table: "Operation",
                type: "INTEGER",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "INTEGER");

            // Operation also receives the approval pair. The rebuild for the EntityId change in
            // this migration does not remove these added columns, because they are part of the
            // table definition the rebuild copies.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Operation",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Operation",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "NotificationPreference",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "NotificationPreference",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Notification",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Notification",
                type: "BIGINT",
                nullable: true);

            // After the key at the end is added, the ApprovedBy of a Money row can hold only null
            // or an id present in Accounts.Id, whenever foreign keys are enforced on the
            // connection.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Money",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Money",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Messages",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Messages",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Marks",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Marks",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Likes",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Likes",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Lessons",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Lessons",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "JobPositions",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "JobPositions",
                type: "BIGINT",
                nullable: true);

            // Invoices and InvoiceItems get separate columns, so an invoice and each of its items
            // can record different approvers, or none.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Invoices",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Invoices",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "InvoiceItems",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "InvoiceItems",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "IdentityGroup",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "IdentityGroup",
                type: "BIGINT",
                nullable: true);

            // Groups, GroupActivities, GroupBillingPlan, IdentityGroup and EduGroup each receive
            // their own pair. No approval value is shared between them.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Groups",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Groups",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "GroupBillingPlan",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "GroupBillingPlan",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "GroupActivities",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "GroupActivities",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Files",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Files",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "FeedBacks",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "FeedBacks",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "ExaminationReportModel",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "ExaminationReportModel",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Examination",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Examination",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "EntranceRule",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "EntranceRule",
                type: "BIGINT",
                nullable: true);

            // Only ApprovedOn is added to Enrollments because its ApprovedBy came from the rename
            // above. Adding ApprovedBy again would fail, since SQLite rejects a duplicate column
            // name in one table.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Enrollments",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "EmailPreference",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "EmailPreference",
                type: "BIGINT",
                nullable: true);

            // EduLang likewise takes only ApprovedOn here, because its ApprovedBy already exists
            // from the rename.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "EduLang",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "EduGroup",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "EduGroup",
                type: "BIGINT",
                nullable: true);

            // After this line, an Education row that had ApprovalId 3 has ApprovedBy null and
            // ApprovedOn null.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Education",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Disciplines",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Disciplines",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "DeliveryOrder",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "DeliveryOrder",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Deliveries",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Deliveries",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "CulturePreference",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "CulturePreference",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Courses",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Courses",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Conversations",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Conversations",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Configs",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Configs",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Comments",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Comments",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Classes",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Classes",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Chats",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Chats",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Chapter",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Chapter",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Campaigns",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Campaigns",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Building",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Building",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "BillingPreference",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "BillingPreference",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "BankAccounts",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "BankAccounts",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "BackupPolicy",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "BackupPolicy",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "BackgroundJobs",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "BackgroundJobs",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Availabilities",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Availabilities",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "AuthPreference",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "AuthPreference",
                type: "BIGINT",
                nullable: true);

            // Audits was emptied at the start, so these columns are added to a table with no rows.
            // The key added later therefore starts with nothing to check.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Audits",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Audits",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Assiduities",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Assiduities",
                type: "BIGINT",
                nullable: true);

            // Admissions, the fifth renamed table, gets only its ApprovedOn here.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Admissions",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Addresses",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Addresses",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Activities",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Activities",
                type: "BIGINT",
                nullable: true);

            // Accounts gets ApprovedBy as well, and the key at the end points it back at
            // Accounts.Id. This lets one account row name another account, or itself, as its
            // approver.
            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "Accounts",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "Accounts",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedBy",
                table: "AcademicPreference",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ApprovedOn",
                table: "AcademicPreference",
                type: "BIGINT",
                nullable: true);

            // Every new ApprovedBy column gets an index so SQLite can find the rows that refer to
            // a given account without scanning the whole table. More than seventy tables are keyed
            // to Accounts, and deleting one account makes SQLite look up and null matching
            // ApprovedBy values in each of them. These indexes keep each lookup cheap. The indexes
            // are not unique, so one account can approve any number of rows in the same table.
            migrationBuilder.CreateIndex(
                name: "IX_Transfers_ApprovedBy",
                table: "Transfers",
                column: "ApprovedBy");

            // Index names follow the form IX_<table>_ApprovedBy, the same form the renamed indexes
            // received above, so every approval index can be found by one name pattern.
            migrationBuilder.CreateIndex(
                name: "IX_Tracks_ApprovedBy",
                table: "Tracks",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Terms_ApprovedBy",
                table: "Terms",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Submission_ApprovedBy",
                table: "Submission",
                column: "ApprovedBy");

            // This is created again under the new name on the renamed column, replacing the
            // Students index dropped earlier. It indexes the renamed column, cleared above.
            migrationBuilder.CreateIndex(
                name: "IX_Students_ApprovedBy",
                table: "Students",
                column: "ApprovedBy");

            // This index is built on the newly added Staffs column, so at creation every existing
            // row sits under null.
            migrationBuilder.CreateIndex(
                name: "IX_Staffs_ApprovedBy",
                table: "Staffs",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Sections_ApprovedBy",
                table: "Sections",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_SchoolSetting_ApprovedBy",
                table: "SchoolSetting",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Schools_ApprovedBy",
                table: "Schools",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Schedules_ApprovedBy",
                table: "Schedules",
                column: "ApprovedBy");

            // CREATE INDEX is a native SQLite statement, so no table is copied in this block. Only
            // the foreign keys that follow need table rebuilds.
            migrationBuilder.CreateIndex(
                name: "IX_Salaries_ApprovedBy",
                table: "Salaries",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RRule_ApprovedBy",
                table: "RRule",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Rooms_ApprovedBy",
                table: "Rooms",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Response_ApprovedBy",
                table: "Response",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Ratings_ApprovedBy",
                table: "Ratings",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QuestionSet_ApprovedBy",
                table: "QuestionSet",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_QcmTest_ApprovedBy",
                table: "QcmTest",
                column: "ApprovedBy");

            // All indexes are created only after every AddColumn has run, since CREATE INDEX fails
            // on a column that does not exist yet.
            migrationBuilder.CreateIndex(
                name: "IX_QcmQuestion_ApprovedBy",
                table: "QcmQuestion",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Providers_ApprovedBy",
                table: "Providers",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Privilege_ApprovedBy",
                table: "Privilege",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_ApprovedBy",
                table: "Preferences",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Posts_ApprovedBy",
                table: "Posts",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Payments_ApprovedBy",
                table: "Payments",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Paychecks_ApprovedBy",
                table: "Paychecks",
                column: "ApprovedBy");

            // This index covers Operation.ApprovedBy, the approving account. It is separate from
            // the OperationId index in DbObject, which covers links into Operation.
            migrationBuilder.CreateIndex(
                name: "IX_Operation_ApprovedBy",
                table: "Operation",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_NotificationPreference_ApprovedBy",
                table: "NotificationPreference",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Notification_ApprovedBy",
                table: "Notification",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Money_ApprovedBy",
                table: "Money",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Messages_ApprovedBy",
                table: "Messages",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Marks_ApprovedBy",
                table: "Marks",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Likes_ApprovedBy",
                table: "Likes",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Lessons_ApprovedBy",
                table: "Lessons",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_JobPositions_ApprovedBy",
                table: "JobPositions",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Invoices_ApprovedBy",
                table: "Invoices",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_InvoiceItems_ApprovedBy",
                table: "InvoiceItems",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_ApprovedBy",
                table: "IdentityGroup",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Groups_ApprovedBy",
                table: "Groups",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupBillingPlan_ApprovedBy",
                table: "GroupBillingPlan",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupActivities_ApprovedBy",
                table: "GroupActivities",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Files_ApprovedBy",
                table: "Files",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_FeedBacks_ApprovedBy",
                table: "FeedBacks",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EntranceRule_ApprovedBy",
                table: "EntranceRule",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EmailPreference_ApprovedBy",
                table: "EmailPreference",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_EduGroup_ApprovedBy",
                table: "EduGroup",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Disciplines_ApprovedBy",
                table: "Disciplines",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DeliveryOrder_ApprovedBy",
                table: "DeliveryOrder",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Deliveries_ApprovedBy",
                table: "Deliveries",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_CulturePreference_ApprovedBy",
                table: "CulturePreference",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Courses_ApprovedBy",
                table: "Courses",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Conversations_ApprovedBy",
                table: "Conversations",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Configs_ApprovedBy",
                table: "Configs",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Comments_ApprovedBy",
                table: "Comments",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Classes_ApprovedBy",
                table: "Classes",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Chats_ApprovedBy",
                table: "Chats",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Chapter_ApprovedBy",
                table: "Chapter",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Campaigns_ApprovedBy",
                table: "Campaigns",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Building_ApprovedBy",
                table: "Building",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BillingPreference_ApprovedBy",
                table: "BillingPreference",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BankAccounts_ApprovedBy",
                table: "BankAccounts",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BackupPolicy_ApprovedBy",
                table: "BackupPolicy",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_BackgroundJobs_ApprovedBy",
                table: "BackgroundJobs",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Availabilities_ApprovedBy",
                table: "Availabilities",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AuthPreference_ApprovedBy",
                table: "AuthPreference",
                column: "ApprovedBy");

            // Even though Audits is empty now, the index is maintained from the first insert
            // onward, so approval lookups on audit rows stay indexed as the table grows.
            migrationBuilder.CreateIndex(
                name: "IX_Audits_ApprovedBy",
                table: "Audits",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Assiduities_ApprovedBy",
                table: "Assiduities",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Addresses_ApprovedBy",
                table: "Addresses",
                column: "ApprovedBy");

            migrationBuilder.CreateIndex(
                name: "IX_Activities_ApprovedBy",
                table: "Activities",
                column: "ApprovedBy");

            // On Accounts, this index serves the self-reference. For example, deleting account 5
            // makes SQLite look up the other accounts whose ApprovedBy is 5.
            migrationBuilder.CreateIndex(
                name: "IX_Accounts_ApprovedBy",
                table: "Accounts",
                column: "ApprovedBy");

            // AcademicPreference completes the index block. Every table that receives a key to
            // Accounts below now has an index on the key column.
            migrationBuilder.CreateIndex(
                name: "IX_AcademicPreference_ApprovedBy",
                table: "AcademicPreference",
                column: "ApprovedBy");

            // Each key ties a table's ApprovedBy to Accounts.Id with ON DELETE SET NULL. Deleting
            // an account keeps the rows it approved and only blanks their ApprovedBy. ApprovedOn
            // is not touched, so such a row keeps its ApprovedOn value with no approver. SQLite
            // cannot add a constraint to an existing table, so the EF Core SQLite provider
            // rebuilds AcademicPreference with the key included.
            migrationBuilder.AddForeignKey(
                name: "FK_AcademicPreference_Accounts_ApprovedBy",
                table: "AcademicPreference",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // This key references its own table. If account 5 approved account 9, deleting account
            // 5 sets account 9's ApprovedBy to null rather than deleting account 9, so removing
            // one account never cascades through a chain of approvals.
            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Accounts_ApprovedBy",
                table: "Accounts",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Activities_Accounts_ApprovedBy",
                table: "Activities",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Addresses_Accounts_ApprovedBy",
                table: "Addresses",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Admissions swaps its old Approvations key for this Accounts key on the same column,
            // now named ApprovedBy.
            migrationBuilder.AddForeignKey(
                name: "FK_Admissions_Accounts_ApprovedBy",
                table: "Admissions",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Assiduities_Accounts_ApprovedBy",
                table: "Assiduities",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Audit rows can also name their approving account. Deleting that account leaves the
            // audit row in place with ApprovedBy set to null.
            migrationBuilder.AddForeignKey(
                name: "FK_Audits_Accounts_ApprovedBy",
                table: "Audits",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_AuthPreference_Accounts_ApprovedBy",
                table: "AuthPreference",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Availabilities_Accounts_ApprovedBy",
                table: "Availabilities",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BackgroundJobs_Accounts_ApprovedBy",
                table: "BackgroundJobs",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BackupPolicy_Accounts_ApprovedBy",
                table: "BackupPolicy",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_BankAccounts_Accounts_ApprovedBy",
                table: "BankAccounts",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Preference rows that name an account in ApprovedBy survive the deletion of that
            // account with the approver blanked. None of these keys ever deletes a row.
            migrationBuilder.AddForeignKey(
                name: "FK_BillingPreference_Accounts_ApprovedBy",
                table: "BillingPreference",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Building_Accounts_ApprovedBy",
                table: "Building",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Campaigns_Accounts_ApprovedBy",
                table: "Campaigns",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Chapter_Accounts_ApprovedBy",
                table: "Chapter",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Chats_Accounts_ApprovedBy",
                table: "Chats",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Accounts_ApprovedBy",
                table: "Classes",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Comments_Accounts_ApprovedBy",
                table: "Comments",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // SET NULL requires a nullable column. If ApprovedBy were NOT NULL, the automatic
            // update on account delete would break that constraint and the delete would fail.
            // Every ApprovedBy above is nullable, so this cannot happen.
            migrationBuilder.AddForeignKey(
                name: "FK_Configs_Accounts_ApprovedBy",
                table: "Configs",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Conversations_Accounts_ApprovedBy",
                table: "Conversations",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Courses_Accounts_ApprovedBy",
                table: "Courses",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_CulturePreference_Accounts_ApprovedBy",
                table: "CulturePreference",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // DbObject.OperationId now refers to Operation.Id with NO ACTION. Unlike the approval
            // keys, deleting an Operation that a DbObject row still names is refused while keys
            // are enforced, so those DbObject rows must be removed first. Because DbObject was
            // emptied earlier, the rebuild that adds this key copies no rows.
            migrationBuilder.AddForeignKey(
                name: "FK_DbObject_Operation_OperationId",
                table: "DbObject",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Deliveries_Accounts_ApprovedBy",
                table: "Deliveries",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_DeliveryOrder_Accounts_ApprovedBy",
                table: "DeliveryOrder",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Disciplines_Accounts_ApprovedBy",
                table: "Disciplines",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // The Education key sits on the renamed column. The rebuild SQLite needs in order to
            // add it copies the Education rows, with their ApprovedBy values, into the new table.
            migrationBuilder.AddForeignKey(
                name: "FK_Education_Accounts_ApprovedBy",
                table: "Education",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EduGroup_Accounts_ApprovedBy",
                table: "EduGroup",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EduLang_Accounts_ApprovedBy",
                table: "EduLang",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EmailPreference_Accounts_ApprovedBy",
                table: "EmailPreference",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Enrollments now points its renamed ApprovedBy at Accounts. An account delete clears
            // it, and the earlier rename and clearing leave no old values for it to check.
            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_Accounts_ApprovedBy",
                table: "Enrollments",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_EntranceRule_Accounts_ApprovedBy",
                table: "EntranceRule",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_FeedBacks_Accounts_ApprovedBy",
                table: "FeedBacks",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_Accounts_ApprovedBy",
                table: "Files",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupActivities_Accounts_ApprovedBy",
                table: "GroupActivities",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Accounts_ApprovedBy",
                table: "GroupBillingPlan",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Groups_Accounts_ApprovedBy",
                table: "Groups",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_IdentityGroup_Accounts_ApprovedBy",
                table: "IdentityGroup",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Accounts_ApprovedBy",
                table: "InvoiceItems",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Suppose account 12 approved invoice 40 and that invoice's items 101 and 102.
            // Deleting account 12 sets ApprovedBy to null on all three rows, through one update in
            // Invoices and one in InvoiceItems, and leaves their ApprovedOn values as they were.
            migrationBuilder.AddForeignKey(
                name: "FK_Invoices_Accounts_ApprovedBy",
                table: "Invoices",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_JobPositions_Accounts_ApprovedBy",
                table: "JobPositions",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Lessons_Accounts_ApprovedBy",
                table: "Lessons",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Likes_Accounts_ApprovedBy",
                table: "Likes",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Marks_Accounts_ApprovedBy",
                table: "Marks",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Messages_Accounts_ApprovedBy",
                table: "Messages",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Money_Accounts_ApprovedBy",
                table: "Money",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_Accounts_ApprovedBy",
                table: "Notification",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_NotificationPreference_Accounts_ApprovedBy",
                table: "NotificationPreference",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Deleting the approving account nulls Operation.ApprovedBy but keeps the Operation
            // row, so the DbObject rows that reference that Operation through their NO ACTION key
            // are unaffected.
            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Accounts_ApprovedBy",
                table: "Operation",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Paychecks_Accounts_ApprovedBy",
                table: "Paychecks",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Payments_Accounts_ApprovedBy",
                table: "Payments",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Posts_Accounts_ApprovedBy",
                table: "Posts",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_Accounts_ApprovedBy",
                table: "Preferences",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Privilege_Accounts_ApprovedBy",
                table: "Privilege",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Providers_Accounts_ApprovedBy",
                table: "Providers",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmQuestion_Accounts_ApprovedBy",
                table: "QcmQuestion",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QcmTest_Accounts_ApprovedBy",
                table: "QcmTest",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_QuestionSet_Accounts_ApprovedBy",
                table: "QuestionSet",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Ratings_Accounts_ApprovedBy",
                table: "Ratings",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Response_Accounts_ApprovedBy",
                table: "Response",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Rooms_Accounts_ApprovedBy",
                table: "Rooms",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_RRule_Accounts_ApprovedBy",
                table: "RRule",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Salaries_Accounts_ApprovedBy",
                table: "Salaries",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Schedules_Accounts_ApprovedBy",
                table: "Schedules",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Because each of these keys is applied by rebuilding its table on SQLite, this block
            // rewrites every linked table's rows. The time it takes grows with the amount of data
            // in those tables.
            migrationBuilder.AddForeignKey(
                name: "FK_Schools_Accounts_ApprovedBy",
                table: "Schools",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_SchoolSetting_Accounts_ApprovedBy",
                table: "SchoolSetting",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Sections_Accounts_ApprovedBy",
                table: "Sections",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // The Staffs key goes on the newly added ApprovedBy, which holds only nulls at this
            // point, so no existing row can conflict with it.
            migrationBuilder.AddForeignKey(
                name: "FK_Staffs_Accounts_ApprovedBy",
                table: "Staffs",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // The Students key lands on the renamed column and its recreated index, completing the
            // move of that table from Approvations to Accounts.
            migrationBuilder.AddForeignKey(
                name: "FK_Students_Accounts_ApprovedBy",
                table: "Students",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Submission_Accounts_ApprovedBy",
                table: "Submission",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Terms_Accounts_ApprovedBy",
                table: "Terms",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            migrationBuilder.AddForeignKey(
                name: "FK_Tracks_Accounts_ApprovedBy",
                table: "Tracks",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // This is the last key in the set. After Up, deleting an account clears ApprovedBy in
            // every table linked above as part of the same statement. Whenever keys are enforced,
            // inserting or updating an ApprovedBy with an id that is absent from Accounts is
            // rejected.
            migrationBuilder.AddForeignKey(
                name: "FK_Transfers_Accounts_ApprovedBy",
                table: "Transfers",
                column: "ApprovedBy",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);
        }
    }
}
