/*
 * Changes the schema in Up and returns it to its earlier shape in Down; EF Core runs them by the
 * migration id and records applied ids in its history table.
 */
#region Using Directives

using galneTra.Databases;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
#endregion

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20220911163838_InitPr")]
    public partial class InitPr : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping ErrorId discards its stored values, so the column that Down adds back
            // starts empty.
            migrationBuilder.DropColumn(
                name: "ErrorId",
                table: "Operation");

            // Being nullable lets existing Error rows take null without a default.
            migrationBuilder.AddColumn<string>(
                name: "StackTrace",
                table: "Error",
                type: "TEXT",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "StackTrace",
                table: "Error");

            // The long type maps to SQLite INTEGER, and nullable lets existing Operation rows stay
            // valid with no value.
            migrationBuilder.AddColumn<long>(
                name: "ErrorId",
                table: "Operation",
                type: "INTEGER",
                nullable: true);
        }
    }
}
