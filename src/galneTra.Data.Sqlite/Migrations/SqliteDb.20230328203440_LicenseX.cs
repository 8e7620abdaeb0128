/*
 * Adds a nullable BIGINT RefundedOn column to Payments when applied and drops it when reverted.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations;

[DbContext(typeof(SqliteDb))]
[Migration("20230328203440_LicenseX")]
public partial class LicenseX : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Nullable, so existing payment rows need no default and read as null.
        migrationBuilder.AddColumn<long>(name: "RefundedOn", table: "Payments",
            type: "BIGINT", nullable: true);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Reverting discards any RefundedOn values already stored.
        migrationBuilder.DropColumn(name: "RefundedOn", table: "Payments");
    }
}
