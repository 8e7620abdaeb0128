/*
 * Reshapes the SQLite schema in one step and reverses it in the other. Up renames two Emails
 * columns, adds two nullable integer columns, then builds indexes and foreign keys on them. Down
 * undoes this in reverse order: constraints first, then indexes and columns, then the old names
 * and the earlier seed stamp. The attributes bind the class to the SqliteDb context and give it an
 * ordered id, so EF Core applies it after the earlier entries.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20221220230638_Email3")]
    public partial class Email3 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The renames come before the index and foreign key on AccountId, which refer to the
            // new name; renaming keeps the existing values in both columns.
            migrationBuilder.RenameColumn(
                name: "JobEntryId",
                table: "Emails",
                newName: "BackgroundJobId");

            migrationBuilder.RenameColumn(
                name: "CustomerId",
                table: "Emails",
                newName: "AccountId");

            // Both new columns are nullable, so existing Money and report rows get null and need
            // no default value.
            migrationBuilder.AddColumn<long>(
                name: "OperationId",
                table: "Money",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "TermId",
                table: "ExaminationReportModel",
                type: "INTEGER",
                nullable: true);

            // Sets the seeded account with Id 1 to a new ConcurrencyStamp and nulls its three date
            // fields, so the stored row matches the model's seed data.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "f0cd88a5-81be-4a8b-bc73-a743ea8033aa", null, null, null });

            // The unique index lets each operation be linked from at most one Money row; SQLite
            // lets many rows hold null here, so the existing rows do not clash.
            migrationBuilder.CreateIndex(
                name: "IX_Money_OperationId",
                table: "Money",
                column: "OperationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_ExaminationReportModel_TermId",
                table: "ExaminationReportModel",
                column: "TermId");

            migrationBuilder.CreateIndex(
                name: "IX_Emails_AccountId",
                table: "Emails",
                column: "AccountId");

            // None of the three keys sets a delete action. Because SQLite cannot add a constraint
            // through ALTER TABLE, EF Core rebuilds each table to add these keys.
            migrationBuilder.AddForeignKey(
                name: "FK_Emails_Accounts_AccountId",
                table: "Emails",
                column: "AccountId",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ExaminationReportModel_Terms_TermId",
                table: "ExaminationReportModel",
                column: "TermId",
                principalTable: "Terms",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Money_Operation_OperationId",
                table: "Money",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped before the indexes and columns they rely on.
            migrationBuilder.DropForeignKey(
                name: "FK_Emails_Accounts_AccountId",
                table: "Emails");

            migrationBuilder.DropForeignKey(
                name: "FK_ExaminationReportModel_Terms_TermId",
                table: "ExaminationReportModel");

            migrationBuilder.DropForeignKey(
                name: "FK_Money_Operation_OperationId",
                table: "Money");

            migrationBuilder.DropIndex(
                name: "IX_Money_OperationId",
                table: "Money");

            migrationBuilder.DropIndex(
                name: "IX_ExaminationReportModel_TermId",
                table: "ExaminationReportModel");

            migrationBuilder.DropIndex(
                name: "IX_Emails_AccountId",
                table: "Emails");

            migrationBuilder.DropColumn(
                name: "OperationId",
                table: "Money");

            migrationBuilder.DropColumn(
                name: "TermId",
                table: "ExaminationReportModel");

            // The names are restored only after the AccountId index and key are gone.
            migrationBuilder.RenameColumn(
                name: "BackgroundJobId",
                table: "Emails",
                newName: "JobEntryId");

            migrationBuilder.RenameColumn(
                name: "AccountId",
                table: "Emails",
                newName: "CustomerId");

            // Restores the earlier stamp, so the seed row matches the previous model again.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "78c22c77-cf20-4bb9-9722-608b01c467d6", null, null, null });
        }
    }
}
