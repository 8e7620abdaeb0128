/*
 * Up adds a nullable PaymentId column to Operation, then a unique index on it, then a foreign key
 * to Payments.Id; Down undoes these in reverse order so no constraint outlives its column.
 */
#nullable disable

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

[DbContext(typeof(SqliteDb))]
[Migration("20230527174729_OpPaymentX")]
public partial class OpPaymentX : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Nullable, so existing operation rows get NULL and need no default value.
        migrationBuilder.AddColumn<long>(
            name: "PaymentId",
            table: "Operation",
            type: "INTEGER",
            nullable: true);

        // SQLite treats NULLs as distinct here, so many operations may lack a payment, yet each
        // payment id can appear on at most one operation.
        migrationBuilder.CreateIndex(
            name: "IX_Operation_PaymentId",
            table: "Operation",
            column: "PaymentId",
            unique: true);

        migrationBuilder.AddForeignKey(
            name: "FK_Operation_Payments_PaymentId",
            table: "Operation",
            column: "PaymentId",
            principalTable: "Payments",
            principalColumn: "Id");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropForeignKey(
            name: "FK_Operation_Payments_PaymentId",
            table: "Operation");

        migrationBuilder.DropIndex(
            name: "IX_Operation_PaymentId",
            table: "Operation");

        // Dropping the column discards any payment links stored in it.
        migrationBuilder.DropColumn(
            name: "PaymentId",
            table: "Operation");
    }
}
