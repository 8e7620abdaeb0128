/*
 * Makes the Privilege table's StaffId link optional, adds nullable AccountId and EntityId columns
 * and drops IsMutable. Up removes the staff foreign key first, reshapes the columns, then
 * recreates the key so that deleting a Staffs row nulls StaffId instead of deleting the privilege.
 * Down reverses each step.
 */
namespace galneTra.Data.Sqlite.Migrations;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

[DbContext(typeof(SqliteDb))]
[Migration("20230923051429_PrivXed")]
public partial class PrivXed : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The key is removed first so StaffId can be reshaped and the key recreated with a
        // different delete rule.
        migrationBuilder.DropForeignKey(
            name: "FK_Privilege_Staffs_StaffId",
            table: "Privilege");

        migrationBuilder.DropColumn(
            name: "IsMutable",
            table: "Privilege");

        // StaffId must accept null before the key below can use SetNull.
        migrationBuilder.AlterColumn<long>(
            name: "StaffId",
            table: "Privilege",
            type: "INTEGER",
            nullable: true,
            oldClrType: typeof(long),
            oldType: "INTEGER");

        // Both new columns are nullable, so existing rows need no values.
        migrationBuilder.AddColumn<long>(
            name: "AccountId",
            table: "Privilege",
            type: "INTEGER",
            nullable: true);

        migrationBuilder.AddColumn<long>(
            name: "EntityId",
            table: "Privilege",
            type: "INTEGER",
            nullable: true);

        migrationBuilder.AddForeignKey(
            name: "FK_Privilege_Staffs_StaffId",
            table: "Privilege",
            column: "StaffId",
            principalTable: "Staffs",
            principalColumn: "Id",
            onDelete: ReferentialAction.SetNull);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropForeignKey(
            name: "FK_Privilege_Staffs_StaffId",
            table: "Privilege");

        // Dropping these columns discards any account and entity links stored while Up was
        // applied.
        migrationBuilder.DropColumn(
            name: "AccountId",
            table: "Privilege");

        migrationBuilder.DropColumn(
            name: "EntityId",
            table: "Privilege");

        migrationBuilder.AlterColumn<long>(
            name: "StaffId",
            table: "Privilege",
            type: "INTEGER",
            nullable: false,
            defaultValue: 0L,
            oldClrType: typeof(long),
            oldType: "INTEGER",
            oldNullable: true);

        migrationBuilder.AddColumn<bool>(
            name: "IsMutable",
            table: "Privilege",
            type: "INTEGER",
            nullable: false,
            defaultValue: false);

        // Cascade restores the earlier rule: deleting a Staffs row deletes its privileges.
        migrationBuilder.AddForeignKey(
            name: "FK_Privilege_Staffs_StaffId",
            table: "Privilege",
            column: "StaffId",
            principalTable: "Staffs",
            principalColumn: "Id",
            onDelete: ReferentialAction.Cascade);
    }
}
