/*
 * Up removes the four foreign keys from FeedBacks to Accounts and then their indexes, drops the
 * autoincrement flag from Payments.Id, and writes a new ConcurrencyStamp literal into the Accounts
 * row whose Id is 1. Down undoes every step in mirror order. It restores the flag and the earlier
 * stamp, then recreates the indexes before the foreign keys that use those columns. The attributes
 * bind the class to the SqliteDb context and to this migration id.
 */
using galneTra.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

[DbContext(typeof(SqliteDb))]
[Migration("20240301172403_XFeedB01")]
public partial class XFeedB01 : Migration
{
    /// <summary>
    /// Constraints are removed before their indexes, the reverse of the order in which Down builds
    /// them.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Once this and the next three keys are gone, the FeedBacks columns ApprovedBy, CreatedBy,
        // DeletedBy and EditedBy are no longer checked against Accounts.Id.
        migrationBuilder.DropForeignKey(
            name: "FK_FeedBacks_Accounts_ApprovedBy",
            table: "FeedBacks");

        migrationBuilder.DropForeignKey(
            name: "FK_FeedBacks_Accounts_CreatedBy",
            table: "FeedBacks");

        migrationBuilder.DropForeignKey(
            name: "FK_FeedBacks_Accounts_DeletedBy",
            table: "FeedBacks");

        migrationBuilder.DropForeignKey(
            name: "FK_FeedBacks_Accounts_EditedBy",
            table: "FeedBacks");

        // Each index covers one of the columns the dropped keys used; the column data itself is
        // kept.
        migrationBuilder.DropIndex(
            name: "IX_FeedBacks_ApprovedBy",
            table: "FeedBacks");

        migrationBuilder.DropIndex(
            name: "IX_FeedBacks_CreatedBy",
            table: "FeedBacks");

        migrationBuilder.DropIndex(
            name: "IX_FeedBacks_DeletedBy",
            table: "FeedBacks");

        migrationBuilder.DropIndex(
            name: "IX_FeedBacks_EditedBy",
            table: "FeedBacks");

        // Type and nullability stay the same. Only OldAnnotation is given and no new Annotation,
        // so the net change is the removal of the Autoincrement flag.
        migrationBuilder.AlterColumn<long>(
            name: "Id",
            table: "Payments",
            type: "INTEGER",
            nullable: false,
            oldClrType: typeof(long),
            oldType: "INTEGER")
            .OldAnnotation("Sqlite:Autoincrement", true);

        // Targets only the Accounts row whose Id is 1, with the key typed as long to match the key
        // column.
        migrationBuilder.UpdateData(
            table: "Accounts",
            keyColumn: "Id",
            keyValue: 1L,
            column: "ConcurrencyStamp",
            value: "40e4faf0-3c3d-49b6-9c5d-2c3b730e9155");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Annotation, instead of OldAnnotation, puts the Autoincrement flag back and reverses Up.
        migrationBuilder.AlterColumn<long>(
            name: "Id",
            table: "Payments",
            type: "INTEGER",
            nullable: false,
            oldClrType: typeof(long),
            oldType: "INTEGER")
            .Annotation("Sqlite:Autoincrement", true);

        // Writes back the stamp value that Up replaced, so a rollback leaves row 1 as it was.
        migrationBuilder.UpdateData(
            table: "Accounts",
            keyColumn: "Id",
            keyValue: 1L,
            column: "ConcurrencyStamp",
            value: "afc7ea74-946d-4d1d-9b70-451bc28d3fea");

        migrationBuilder.CreateIndex(
            name: "IX_FeedBacks_ApprovedBy",
            table: "FeedBacks",
            column: "ApprovedBy");

        migrationBuilder.CreateIndex(
            name: "IX_FeedBacks_CreatedBy",
            table: "FeedBacks",
            column: "CreatedBy");

        migrationBuilder.CreateIndex(
            name: "IX_FeedBacks_DeletedBy",
            table: "FeedBacks",
            column: "DeletedBy");

        migrationBuilder.CreateIndex(
            name: "IX_FeedBacks_EditedBy",
            table: "FeedBacks",
            column: "EditedBy");

        // Only the column and principal are given, so no onDelete rule is passed here; the same
        // holds for the three keys below.
        migrationBuilder.AddForeignKey(
            name: "FK_FeedBacks_Accounts_ApprovedBy",
            table: "FeedBacks",
            column: "ApprovedBy",
            principalTable: "Accounts",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_FeedBacks_Accounts_CreatedBy",
            table: "FeedBacks",
            column: "CreatedBy",
            principalTable: "Accounts",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_FeedBacks_Accounts_DeletedBy",
            table: "FeedBacks",
            column: "DeletedBy",
            principalTable: "Accounts",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_FeedBacks_Accounts_EditedBy",
            table: "FeedBacks",
            column: "EditedBy",
            principalTable: "Accounts",
            principalColumn: "Id");
    }
}
