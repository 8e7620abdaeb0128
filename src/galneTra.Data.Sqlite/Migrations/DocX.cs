/*
 * Reshapes the approval tables of the SQLite database, and Up and Down are exact mirror images. Up
 * removes the single-approver and file-to-approval links, repurposes three approval columns by
 * renaming them, and adds name, description and file link columns. It then ties approvals to
 * schools and operations through new indexes and foreign keys, and moves approvers into a join
 * table. Down undoes each step in reverse order, but it restores only the shape of the schema.
 * Dropped columns come back holding defaults, and IsApproved (cleared by Up) null, not their
 * former values.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20230513173159_DocX")]
    public partial class DocX : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign keys are dropped first, then their indexes, then the columns. A column
            // can't be removed while a constraint or index still refers to it.
            migrationBuilder.DropForeignKey(
                name: "FK_Approvations_Staffs_ApproverId",
                table: "Approvations");

            migrationBuilder.DropForeignKey(
                name: "FK_Files_Approvations_ApprovalId",
                table: "Files");

            migrationBuilder.DropIndex(
                name: "IX_Files_ApprovalId",
                table: "Files");

            migrationBuilder.DropIndex(
                name: "IX_Approvations_ApproverId",
                table: "Approvations");

            // Dropping these columns discards their stored values for good, and Down can't bring
            // them back.
            migrationBuilder.DropColumn(
                name: "ApprovalId",
                table: "Files");

            migrationBuilder.DropColumn(
                name: "ApprovalId",
                table: "Approvations");

            migrationBuilder.DropColumn(
                name: "ApproverId",
                table: "Approvations");

            migrationBuilder.DropColumn(
                name: "InstanceId",
                table: "Approvations");

            migrationBuilder.DropColumn(
                name: "Permission",
                table: "Approvations");

            // This step touches Admissions even though the rest of the migration is about
            // approvals. Down re-adds the column as non-null with default 0.
            migrationBuilder.DropColumn(
                name: "AdmissionId",
                table: "Admissions");

            // A rename keeps each row's existing value under the new name. Rows already present
            // therefore carry their old IsPermanent and Comment values into SchoolId and Number;
            // OperationId is cleared just after its rename.
            migrationBuilder.RenameColumn(
                name: "IsPermanent",
                table: "Approvations",
                newName: "SchoolId");

            migrationBuilder.RenameColumn(
                name: "IsApproved",
                table: "Approvations",
                newName: "OperationId");

            // The old approved flag is no operation id, and approvals sharing it would fail the
            // unique OperationId index below, so existing approvals start with no operation.
            migrationBuilder.Sql("UPDATE Approvations SET OperationId = NULL");

            migrationBuilder.RenameColumn(
                name: "Comment",
                table: "Approvations",
                newName: "Number");

            // The column is nullable, so existing file rows simply get null and need no default.
            migrationBuilder.AddColumn<string>(
                name: "Uri",
                table: "Files",
                type: "TEXT",
                nullable: true);

            // Description and Name are both nullable, so existing approvals stay valid without a
            // value.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "Approvations",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "Approvations",
                type: "TEXT",
                nullable: true);

            // This join table replaces the single ApproverId column, so an approval can now have
            // any number of staff approvers.
            migrationBuilder.CreateTable(
                name: "ApprovalStaff",
                columns: table => new
                {
                    ApproversId = table.Column<long>(type: "INTEGER", nullable: false),
                    Approvals2Id = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key stops the same staff member from being linked twice to the
                    // same approval.
                    table.PrimaryKey("PK_ApprovalStaff", x => new { x.ApproversId, x.Approvals2Id });
                    // Deleting an approval removes only its link rows; the staff rows stay. The
                    // staff foreign key below works the same way from the staff side.
                    table.ForeignKey(
                        name: "FK_ApprovalStaff_Approvations_Approvals2Id",
                        column: x => x.Approvals2Id,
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

            // Numbers are unique per school. For example, number "A1" can exist once in school 3
            // and once in school 4, but a second "A1" in school 3 is rejected.
            migrationBuilder.CreateIndex(
                name: "IX_Approvations_Number_SchoolId",
                table: "Approvations",
                columns: new[] { "Number", "SchoolId" },
                unique: true);

            // This unique index allows at most one approval per operation.
            migrationBuilder.CreateIndex(
                name: "IX_Approvations_OperationId",
                table: "Approvations",
                column: "OperationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Approvations_SchoolId",
                table: "Approvations",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_ApprovalStaff_ApproversId",
                table: "ApprovalStaff",
                column: "ApproversId");

            // NoAction means that, when foreign keys are enforced, an operation or school can't be
            // deleted while an approval still refers to it. The Schools key below behaves the same
            // way.
            migrationBuilder.AddForeignKey(
                name: "FK_Approvations_Operation_OperationId",
                table: "Approvations",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Approvations_Schools_SchoolId",
                table: "Approvations",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The new foreign keys are dropped first so the indexes and renamed columns they rely
            // on can be changed afterwards.
            migrationBuilder.DropForeignKey(
                name: "FK_Approvations_Operation_OperationId",
                table: "Approvations");

            migrationBuilder.DropForeignKey(
                name: "FK_Approvations_Schools_SchoolId",
                table: "Approvations");

            // Dropping the join table deletes every approver link. The restored ApproverId column
            // below holds only one approver per row and starts at its default.
            migrationBuilder.DropTable(
                name: "ApprovalStaff");

            migrationBuilder.DropIndex(
                name: "IX_Approvations_Number_SchoolId",
                table: "Approvations");

            migrationBuilder.DropIndex(
                name: "IX_Approvations_OperationId",
                table: "Approvations");

            migrationBuilder.DropIndex(
                name: "IX_Approvations_SchoolId",
                table: "Approvations");

            migrationBuilder.DropColumn(
                name: "Uri",
                table: "Files");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "Approvations");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "Approvations");

            // These renames reverse the ones in Up, so values written to SchoolId, OperationId and
            // Number move back into the old columns unchanged.
            migrationBuilder.RenameColumn(
                name: "SchoolId",
                table: "Approvations",
                newName: "IsPermanent");

            migrationBuilder.RenameColumn(
                name: "OperationId",
                table: "Approvations",
                newName: "IsApproved");

            migrationBuilder.RenameColumn(
                name: "Number",
                table: "Approvations",
                newName: "Comment");

            // This column is nullable, so restored file rows have no approval link.
            migrationBuilder.AddColumn<long>(
                name: "ApprovalId",
                table: "Files",
                type: "INTEGER",
                nullable: true);

            // These columns are non-null, so each one needs a default that existing rows can take.
            // The default is 0 for numbers and an empty string for Permission.
            migrationBuilder.AddColumn<long>(
                name: "ApprovalId",
                table: "Approvations",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<long>(
                name: "ApproverId",
                table: "Approvations",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<long>(
                name: "InstanceId",
                table: "Approvations",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "Permission",
                table: "Approvations",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<long>(
                name: "AdmissionId",
                table: "Admissions",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            // The indexes are recreated before the foreign keys that use these columns are added
            // back.
            migrationBuilder.CreateIndex(
                name: "IX_Files_ApprovalId",
                table: "Files",
                column: "ApprovalId");

            migrationBuilder.CreateIndex(
                name: "IX_Approvations_ApproverId",
                table: "Approvations",
                column: "ApproverId");

            // These foreign keys mirror the ones Up dropped and keep their NoAction delete
            // behaviour.
            migrationBuilder.AddForeignKey(
                name: "FK_Approvations_Staffs_ApproverId",
                table: "Approvations",
                column: "ApproverId",
                principalTable: "Staffs",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Files_Approvations_ApprovalId",
                table: "Files",
                column: "ApprovalId",
                principalTable: "Approvations",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
