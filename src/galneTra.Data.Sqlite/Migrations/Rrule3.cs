/*
 * Removes the Summary column from the RRule table when applied and restores it as nullable TEXT
 * when reverted, for the SqliteDb context.
 */
using galneTra.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20230129183720_Rrule3")]
    public partial class Rrule3 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Stored summaries are lost here; Down does not bring them back.
            migrationBuilder.DropColumn(
                name: "Summary",
                table: "RRule");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no default and start empty.
            migrationBuilder.AddColumn<string>(
                name: "Summary",
                table: "RRule",
                type: "TEXT",
                nullable: true);
        }
    }
}
