/*
 * Rolls back the examination schema for SQLite: detaches Activities, Disciplines and Schedules
 * from the examination tables, drops those tables, removes the link indexes and columns, then
 * resets the account with key 1. Steps run in dependency order, constraints before tables and
 * indexes before columns.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    public partial class Examination1 : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first, since a referenced table cannot be dropped while a constraint
            // still points at it.
            migrationBuilder.DropForeignKey(
                name: "FK_Activities_ExaminationReportModel_ExaminationReportModelId",
                table: "Activities");

            migrationBuilder.DropForeignKey(
                name: "FK_Disciplines_ExaminationReportModel_ExaminationReportModelId",
                table: "Disciplines");

            migrationBuilder.DropForeignKey(
                name: "FK_Schedules_Examination_ExaminationId",
                table: "Schedules");

            // Examination and ExaminationReportModel can now be dropped because nothing references
            // them.
            migrationBuilder.DropTable(
                name: "Examination");

            migrationBuilder.DropTable(
                name: "ExaminationReportModel");

            // Each index is removed before the column it covers.
            migrationBuilder.DropIndex(
                name: "IX_Schedules_ExaminationId",
                table: "Schedules");

            migrationBuilder.DropIndex(
                name: "IX_Disciplines_ExaminationReportModelId",
                table: "Disciplines");

            migrationBuilder.DropIndex(
                name: "IX_Activities_ExaminationReportModelId",
                table: "Activities");

            migrationBuilder.DropColumn(
                name: "ExaminationId",
                table: "Schedules");

            migrationBuilder.DropColumn(
                name: "ExaminationReportModelId",
                table: "Disciplines");

            migrationBuilder.DropColumn(
                name: "ExaminationReportModelId",
                table: "Activities");

            // Sets a fixed concurrency stamp and clears date of birth, deletion and lockout end on
            // that seeded row.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "d882b7ff-d90b-4612-a7c2-b5d6d21afb63", null, null, null });
        }
    }
}
