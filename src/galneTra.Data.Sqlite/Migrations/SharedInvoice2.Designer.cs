using galneTra.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace galneTra.Data.Sqlite.Migrations;

[DbContext(typeof(SqliteDb))]
[Migration("20221126111945_SharedInvoice2")]
public partial class SharedInvoice2 : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        _ = migrationBuilder.DropForeignKey("FK_Enrollments_GroupInvoice_XId", "Enrollments");

        _ = migrationBuilder.RenameColumn("XId", "Enrollments", "GroupInvoiceId");

        _ = migrationBuilder.RenameIndex("IX_Enrollments_XId", "IX_Enrollments_GroupInvoiceId", "Enrollments");

        _ = migrationBuilder.UpdateData("Accounts", "Id", 1L, ["ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd"], ["52074353-0c39-436a-bafc-5f14e85a1828", null, null, null]);

        _ = migrationBuilder.AddForeignKey("FK_Enrollments_GroupInvoice_GroupInvoiceId", "Enrollments", "GroupInvoiceId", "GroupInvoice", null, null, "Id");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        _ = migrationBuilder.DropForeignKey("FK_Enrollments_GroupInvoice_GroupInvoiceId", "Enrollments");

        _ = migrationBuilder.RenameColumn("GroupInvoiceId", "Enrollments", "XId");

        _ = migrationBuilder.RenameIndex("IX_Enrollments_GroupInvoiceId", "IX_Enrollments_XId", "Enrollments");

        _ = migrationBuilder.UpdateData("Accounts", "Id", 1L, ["ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd"], ["fac2ddcd-f525-4a09-b90d-833d51dc3ec4", null, null, null]);

        _ = migrationBuilder.AddForeignKey("FK_Enrollments_GroupInvoice_XId", "Enrollments", "XId", "GroupInvoice", null, null, "Id");
    }
}
