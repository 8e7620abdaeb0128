/*
 * Schema migration that adds a nullable Organization number and reworks indexes. Up swaps the
 * single-column Mark and Assiduity indexes for unique composite ones, indexes RRule start values,
 * and indexes the new number; Down undoes each step, dropping the new indexes before their column
 * and the old indexes' replacements.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(galneTra.Data.Db))]
    [Migration("20260627153630_M010")]
    public partial class M010 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The new composite index leads with StudentId, so it still serves lookups by student
            // alone.
            migrationBuilder.DropIndex(
                name: "IX_Mark_StudentId",
                table: "Mark");

            migrationBuilder.DropIndex(
                name: "IX_Assiduity_AccountId",
                table: "Assiduity");

            // Nullable, so existing Organization rows need no value.
            migrationBuilder.AddColumn<string>(
                name: "Number",
                table: "Organization",
                type: "TEXT",
                nullable: true);

            // Only rows whose DeletedOn is null enter this index.
            migrationBuilder.CreateIndex(
                name: "IX_RRule_StartOn_StartAt",
                table: "RRule",
                columns: new[] { "StartOn", "StartAt" },
                filter: "DeletedOn IS NULL");

            // Several rows may lack a number, and soft-deleted rows are ignored, so only two live
            // organizations with the same number conflict.
            migrationBuilder.CreateIndex(
                name: "IX_Organization_Number",
                table: "Organization",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            // Each non-deleted student and schedule pair may appear once; a soft-deleted mark does
            // not block a new one.
            migrationBuilder.CreateIndex(
                name: "IX_Mark_StudentId_ScheduleId",
                table: "Mark",
                columns: new[] { "StudentId", "ScheduleId" },
                unique: true,
                filter: "DeletedOn IS NULL");

            // Allows one live attendance row per account, schedule and event date.
            migrationBuilder.CreateIndex(
                name: "IX_Assiduity_AccountId_ScheduleId_EventDate",
                table: "Assiduity",
                columns: new[] { "AccountId", "ScheduleId", "EventDate" },
                unique: true,
                filter: "DeletedOn IS NULL");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_RRule_StartOn_StartAt",
                table: "RRule");

            // Dropped before the column below, since the index refers to it.
            migrationBuilder.DropIndex(
                name: "IX_Organization_Number",
                table: "Organization");

            migrationBuilder.DropIndex(
                name: "IX_Mark_StudentId_ScheduleId",
                table: "Mark");

            migrationBuilder.DropIndex(
                name: "IX_Assiduity_AccountId_ScheduleId_EventDate",
                table: "Assiduity");

            migrationBuilder.DropColumn(
                name: "Number",
                table: "Organization");

            // Restores the single-column indexes only after their composite replacements are gone.
            migrationBuilder.CreateIndex(
                name: "IX_Mark_StudentId",
                table: "Mark",
                column: "StudentId");

            migrationBuilder.CreateIndex(
                name: "IX_Assiduity_AccountId",
                table: "Assiduity",
                column: "AccountId");
        }
    }
}
