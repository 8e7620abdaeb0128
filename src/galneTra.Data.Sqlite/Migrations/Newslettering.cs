/*
 * Changes the SQLite schema in one direction and back again. Up renames and adds task columns,
 * adds timing and number columns to operations and an errors column to errors, seeds account 1 and
 * links each task to a preceding task through a self-referencing key. Down undoes these steps in
 * roughly the reverse order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace galneTra.Data.Sqlite.Migrations
{
    /// <summary>
    /// The attribute ties the migration to the SqliteDb context, and the timestamped id fixes its
    /// place in the migration history.
    /// </summary>
    [DbContext(typeof(SqliteDb))]
    [Migration("20220917123935_Newslettering")]
    public partial class Newslettering : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping Type discards its stored values, and Down cannot bring them back.
            migrationBuilder.DropColumn(
                name: "Type",
                table: "ParamItem");

            migrationBuilder.RenameColumn(
                name: "Method",
                table: "TaskEntry",
                newName: "MethodName");

            // The column is renamed rather than dropped and re-added, so existing ExpiresOn values
            // carry over as StartOn.
            migrationBuilder.RenameColumn(
                name: "ExpiresOn",
                table: "TaskEntry",
                newName: "StartOn");

            migrationBuilder.AddColumn<string>(
                name: "CronExpression",
                table: "TaskEntry",
                type: "TEXT",
                nullable: true);

            // Time columns are nullable BIGINT, so rows that already exist get null rather than a
            // made-up time.
            migrationBuilder.AddColumn<long>(
                name: "EndsOn",
                table: "TaskEntry",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "PreviousTaskId",
                table: "TaskEntry",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AssemblyName",
                table: "ParamItem",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "EndsOn",
                table: "Operation",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Number",
                table: "Operation",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "StartOn",
                table: "Operation",
                type: "BIGINT",
                nullable: true);

            // Making Status nullable lets Error rows be written without a status.
            migrationBuilder.AlterColumn<string>(
                name: "Status",
                table: "Error",
                type: "TEXT",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "TEXT");

            migrationBuilder.AddColumn<string>(
                name: "Errors",
                table: "Error",
                type: "TEXT",
                nullable: true);

            // OR IGNORE leaves an existing row with Id 1 untouched, so running it again inserts
            // nothing. Ticks count 100-nanosecond steps since 0001-01-01 and are read when the
            // migration runs. The two UtcNow reads are separate, so CreatedOn and EditedOn can
            // differ slightly. CreatedBy and EditedBy point at the account's own Id 1.
            migrationBuilder.Sql($"INSERT OR IGNORE INTO Accounts (Id, ConcurrencyStamp, CreatedBy, CreatedOn, EditedBy, EditedOn, FirstName, Gender, HealthState, EmailConfirmed, PhoneNumberConfirmed, TwoFactorEnabled, LockoutEnabled, AccessFailedCount) VALUES (1, '87c96fed-a21e-4775-8f5c-17a226a10360', 1, {DateTimeOffset.UtcNow.Ticks}, 1, {DateTimeOffset.UtcNow.Ticks}, 'System', 0, 0, 0, 0, 0, 0, 0)");

            // The index is unique, so two tasks cannot name the same preceding task. Rows with a
            // null PreviousTaskId do not clash, because SQLite unique indexes allow many nulls.
            migrationBuilder.CreateIndex(
                 name: "IX_TaskEntry_PreviousTaskId",
                 table: "TaskEntry",
                 column: "PreviousTaskId",
                 unique: true);

            // With NoAction, deleting a task does not cascade to the task that names it as its
            // predecessor.
            migrationBuilder.AddForeignKey(
                name: "FK_TaskEntry_TaskEntry_PreviousTaskId",
                table: "TaskEntry",
                column: "PreviousTaskId",
                principalTable: "TaskEntry",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key and the index depend on PreviousTaskId, so they must be removed before that
            // column is dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_TaskEntry_TaskEntry_PreviousTaskId",
                table: "TaskEntry");

            migrationBuilder.DropIndex(
                name: "IX_TaskEntry_PreviousTaskId",
                table: "TaskEntry");

            // Removes the seeded system account by its key value 1.
            migrationBuilder.DeleteData("Accounts", "Id", 1L);

            migrationBuilder.DropColumn(
                name: "CronExpression",
                table: "TaskEntry");

            migrationBuilder.DropColumn(
                name: "EndsOn",
                table: "TaskEntry");

            migrationBuilder.DropColumn(
                name: "PreviousTaskId",
                table: "TaskEntry");

            migrationBuilder.DropColumn(
                name: "AssemblyName",
                table: "ParamItem");

            migrationBuilder.DropColumn(
                name: "EndsOn",
                table: "Operation");

            migrationBuilder.DropColumn(
                name: "Number",
                table: "Operation");

            migrationBuilder.DropColumn(
                name: "StartOn",
                table: "Operation");

            migrationBuilder.DropColumn(
                name: "Errors",
                table: "Error");

            // Runs after the added columns are dropped and restores the original names of the
            // columns Up renamed.
            migrationBuilder.RenameColumn(
                name: "StartOn",
                table: "TaskEntry",
                newName: "ExpiresOn");

            migrationBuilder.RenameColumn(
                name: "MethodName",
                table: "TaskEntry",
                newName: "Method");

            // The column comes back as non-null TEXT, so every existing row gets the empty-string
            // default.
            migrationBuilder.AddColumn<string>(
                name: "Type",
                table: "ParamItem",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            // The non-null constraint comes back, with an empty string as the default value.
            migrationBuilder.AlterColumn<string>(
                name: "Status",
                table: "Error",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);
        }
    }
}
