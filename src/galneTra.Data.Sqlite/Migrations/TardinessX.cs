/*
 * Renames a column of the Assiduities table and rewrites the seeded account row; Down undoes
 * exactly what Up does, so the two must stay matched.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    public partial class TardinessX : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Arguments are old name, table, new name; the column's data is kept.
            migrationBuilder.RenameColumn("RetardTime", "Assiduities", "Tardiness");
            // Only the account with Id 1 changes: it gets a new stamp, and its three date columns
            // are set to null.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "4b1892be-9cbe-436a-8f56-265874070b00", null, null, null });
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.RenameColumn("Tardiness", "Assiduities", "RetardTime");
            // Restores the stamp that Up replaced; the date columns stay null in both directions.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "ea76b0d2-812f-469e-836e-86324cae365f", null, null, null });
        }
    }
}
