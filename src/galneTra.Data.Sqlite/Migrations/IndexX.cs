/*
 * Moves the uniqueness of Number from the whole table to each school for Tracks, Students, Staffs
 * and IdentityGroup, and to each track for Groups, by swapping single-column unique indexes for
 * two-column ones. It also makes Money.Country required with a default, and rewrites the
 * ConcurrencyStamp of the Accounts row whose Id is 1. Up and Down mirror each other step for step,
 * so rolling back restores the old indexes, the nullable column and the earlier stamp.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20221108200916_IndexX")]
    public partial class IndexX : Migration
    {
        /// <summary>
        /// The old single-column unique indexes are dropped first because, while they exist, they
        /// would still reject the same Number in two different schools or tracks.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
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
                name: "IX_IdentityGroup_Number",
                table: "IdentityGroup");

            migrationBuilder.DropIndex(
                name: "IX_Groups_Number",
                table: "Groups");

            // Country becomes NOT NULL. Inserts that leave it out get the default value rather
            // than null, so code creating Money rows no longer has to set it.
            migrationBuilder.AlterColumn<string>(
                name: "Country",
                table: "Money",
                type: "TEXT",
                nullable: false,
                defaultValue: "USA",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            // Only ConcurrencyStamp gets a new value here. The other three listed columns are
            // written as null, the same values that Down writes.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "4b7553d7-3491-458a-9c31-1ff980d05dff", null, null, null });

            // Because Number comes first in each composite key, lookups by Number alone can still
            // use the index. Uniqueness now applies to the pair, so Number 7 may appear in school
            // 1 and school 2, but not twice in school 1.
            migrationBuilder.CreateIndex(
                name: "IX_Tracks_Number_SchoolId",
                table: "Tracks",
                columns: new[] { "Number", "SchoolId" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Students_Number_SchoolId",
                table: "Students",
                columns: new[] { "Number", "SchoolId" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Staffs_Number_SchoolId",
                table: "Staffs",
                columns: new[] { "Number", "SchoolId" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_Number_SchoolId",
                table: "IdentityGroup",
                columns: new[] { "Number", "SchoolId" },
                unique: true);

            // Groups are keyed by TrackId rather than SchoolId, so a group number repeats freely
            // across tracks but not within one.
            migrationBuilder.CreateIndex(
                name: "IX_Groups_Number_TrackId",
                table: "Groups",
                columns: new[] { "Number", "TrackId" },
                unique: true);
        }

        /// <summary>
        /// Rebuilding the single-column unique indexes needs every Number to be unique across its
        /// whole table again. Rows that share a Number under different schools or tracks will make
        /// these CreateIndex calls fail.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_Tracks_Number_SchoolId",
                table: "Tracks");

            migrationBuilder.DropIndex(
                name: "IX_Students_Number_SchoolId",
                table: "Students");

            migrationBuilder.DropIndex(
                name: "IX_Staffs_Number_SchoolId",
                table: "Staffs");

            migrationBuilder.DropIndex(
                name: "IX_IdentityGroup_Number_SchoolId",
                table: "IdentityGroup");

            migrationBuilder.DropIndex(
                name: "IX_Groups_Number_TrackId",
                table: "Groups");

            // No default is given here, so after rollback Country accepts null and inserts no
            // longer fill it in.
            migrationBuilder.AlterColumn<string>(
                name: "Country",
                table: "Money",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "348d30e8-3974-4577-852b-a039a4d91bce", null, null, null });

            migrationBuilder.CreateIndex(
                name: "IX_Tracks_Number",
                table: "Tracks",
                column: "Number",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Students_Number",
                table: "Students",
                column: "Number",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Staffs_Number",
                table: "Staffs",
                column: "Number",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_IdentityGroup_Number",
                table: "IdentityGroup",
                column: "Number",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Groups_Number",
                table: "Groups",
                column: "Number",
                unique: true);
        }
    }
}
