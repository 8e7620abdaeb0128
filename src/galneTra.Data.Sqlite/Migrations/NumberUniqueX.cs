/*
 * Rolls the schema back one step on SQLite. Foreign keys are dropped first, then the Money table,
 * the Number indexes and the Tags and link columns, and only then is the nullable PreviousTaskId
 * column added back to Jobs. The seeded account with Id 1 is then rewritten, and the three links
 * from Operation and ParamItem to Jobs are re-created. The calls run in the written order, so each
 * constraint is gone before the index or column it depends on is removed.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class NumberUniqueX : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This link to Emails must go before IX_Error_EmailDeliveryId and the EmailDeliveryId
            // column it relies on are dropped below.
            migrationBuilder.DropForeignKey(
                name: "FK_Error_Emails_EmailDeliveryId",
                table: "Error");

            // The three links to Jobs are dropped here and re-created unchanged at the end, so
            // they are absent while Jobs and Operation lose columns.
            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Jobs_JobEntryId",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_Jobs_MethodGenericArgumentsId",
                table: "ParamItem");

            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_Jobs_MethodParametersId",
                table: "ParamItem");

            // Every row of Money is discarded with the table.
            migrationBuilder.DropTable(
                name: "Money");

            // Dropping these Number indexes lifts their uniqueness, so after rollback two rows in
            // one table may share a Number value.
            migrationBuilder.DropIndex(
                name: "IX_Tracks_Number",
                table: "Tracks");

            migrationBuilder.DropIndex(
                name: "IX_Students_Number",
                table: "Students");

            migrationBuilder.DropIndex(
                name: "IX_Staffs_Number",
                table: "Staffs");

            migrationBuilder.DropIndex(
                name: "IX_Privilege_Number",
                table: "Privilege");

            migrationBuilder.DropIndex(
                name: "IX_Payments_Number",
                table: "Payments");

            migrationBuilder.DropIndex(
                name: "IX_Operation_Number",
                table: "Operation");

            migrationBuilder.DropIndex(
                name: "IX_Notification_Number",
                table: "Notification");

            migrationBuilder.DropIndex(
                name: "IX_Jobs_Number",
                table: "Jobs");

            migrationBuilder.DropIndex(
                name: "IX_Invoices_Number",
                table: "Invoices");

            migrationBuilder.DropIndex(
                name: "IX_InvoiceItems_Number",
                table: "InvoiceItems");

            migrationBuilder.DropIndex(
                name: "IX_IdentityGroup_Number",
                table: "IdentityGroup");

            migrationBuilder.DropIndex(
                name: "IX_Groups_Number",
                table: "Groups");

            // Comes after its foreign key above and before the EmailDeliveryId column is dropped
            // below.
            migrationBuilder.DropIndex(
                name: "IX_Error_EmailDeliveryId",
                table: "Error");

            migrationBuilder.DropIndex(
                name: "IX_Enrollments_Number",
                table: "Enrollments");

            migrationBuilder.DropIndex(
                name: "IX_Building_Number",
                table: "Building");

            migrationBuilder.DropIndex(
                name: "IX_Admissions_Number",
                table: "Admissions");

            migrationBuilder.DropIndex(
                name: "IX_Accounts_Number",
                table: "Accounts");

            // Values stored in these columns are lost; Operation keeps JobEntryId for the key
            // re-added later.
            migrationBuilder.DropColumn(
                name: "RunnerEntryId",
                table: "Operation");

            migrationBuilder.DropColumn(
                name: "Tags",
                table: "Operation");

            migrationBuilder.DropColumn(
                name: "Tags",
                table: "Jobs");

            migrationBuilder.DropColumn(
                name: "EmailDeliveryId",
                table: "Error");

            // Being nullable, this column can be added to a Jobs table that already has rows; each
            // existing row gets null, as no data is copied in.
            migrationBuilder.AddColumn<long>(
                name: "PreviousTaskId",
                table: "Jobs",
                type: "INTEGER",
                nullable: true);

            // Sets the seeded account's concurrency stamp to a fixed value and clears its date of
            // birth, deletion and lockout fields.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "b241e4a5-98e2-43fe-9adc-ffc65f171349", null, null, null });

            // No onDelete argument is given, so the default no-action rule applies and deleting a
            // job is not cascaded to the rows that point at it.
            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Jobs_JobEntryId",
                table: "Operation",
                column: "JobEntryId",
                principalTable: "Jobs",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_Jobs_MethodGenericArgumentsId",
                table: "ParamItem",
                column: "MethodGenericArgumentsId",
                principalTable: "Jobs",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_Jobs_MethodParametersId",
                table: "ParamItem",
                column: "MethodParametersId",
                principalTable: "Jobs",
                principalColumn: "Id");
        }
    }
}
