/*
 * Migration that reshapes the RRule table and rewrites the seeded account row with Id 1. Entity
 * Framework Core runs Up when applying it and Down when rolling it back, and each method reverses
 * the other's schema steps. The only shared link between them is the table and column names they
 * both use.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20221219140747_RRule2")]
    public partial class RRule2 : Migration
    {
        /// <summary>
        /// The dropped columns' data is lost here, so rolling back cannot bring it back.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "ByWeekday",
                table: "RRule");

            migrationBuilder.DropColumn(
                name: "ExDate",
                table: "RRule");

            migrationBuilder.RenameColumn(
                name: "Sequence",
                table: "RRule",
                newName: "Tzid");

            migrationBuilder.RenameColumn(
                name: "ExRule",
                table: "RRule",
                newName: "Excludes");

            // SQLite has no in-place column type change, so the Entity Framework Core SQLite
            // provider carries this out by rebuilding the table.
            migrationBuilder.AlterColumn<string>(
                name: "Freq",
                table: "RRule",
                type: "TEXT",
                oldClrType: typeof(int),
                oldType: "INTEGER");

            // The row is found by Id 1, and the four column names pair with the four values by
            // position, so both arrays must keep the same length and order.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "10823c52-7080-4949-abac-561a62f5a5c7", null, null, null });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.RenameColumn(
                name: "Tzid",
                table: "RRule",
                newName: "Sequence");

            migrationBuilder.RenameColumn(
                name: "Excludes",
                table: "RRule",
                newName: "ExRule");

            migrationBuilder.AlterColumn<int>(
                name: "Freq",
                table: "RRule",
                type: "INTEGER",
                oldClrType: typeof(string),
                oldType: "TEXT");

            // The columns come back as nullable, so existing rows can hold them with no value.
            migrationBuilder.AddColumn<string>(
                name: "ByWeekday",
                table: "RRule",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ExDate",
                table: "RRule",
                type: "TEXT",
                nullable: true);

            // This sets the stamp back to the value it had before Up ran.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "d129b145-e9eb-4580-808e-cb775764351a", null, null, null });
        }
    }
}
