/*
 * Adds five nullable TEXT columns to the Accounts table with raw SQL when the SqliteDb context
 * applies this migration.
 */
using galneTra.Data.Handling.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Update.Internal;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20221001090348_AccountAdress")]
    public partial class AccountAdress : Migration
    {
		/// <summary>
		/// Running Up again after this empty Down fails, because the columns still exist.
		/// </summary>
		protected override void Down(MigrationBuilder migrationBuilder)
		{
			
		}

		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// SQLite's ALTER TABLE adds only one column per statement, hence five calls; with no
			// default or NOT NULL, existing rows get NULL in each new column.
			migrationBuilder.Sql("ALTER TABLE Accounts ADD COLUMN Province TEXT;");
			migrationBuilder.Sql("ALTER TABLE Accounts ADD COLUMN District TEXT;");
			migrationBuilder.Sql("ALTER TABLE Accounts ADD COLUMN Commune TEXT;");
			migrationBuilder.Sql("ALTER TABLE Accounts ADD COLUMN Locality TEXT;");
			migrationBuilder.Sql("ALTER TABLE Accounts ADD COLUMN Address TEXT;");
		}
	}
}
