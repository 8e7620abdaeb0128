/*
 * Moves the database schema forward and back. Up keeps the existing ParamItem link to TaskEntry
 * but gives its column and index new names. It also renames ActionKind to Action in three tables,
 * adds a second nullable ParamItem link to TaskEntry and a nullable Number column on Notification,
 * and rewrites the seeded account row with Id 1. Down undoes these steps in roughly reverse order
 * and writes the account row's earlier stamp back. Each foreign key is dropped before the columns
 * it covers change and is added again only after they are in their final form.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20220924191848_NewX")]
    public partial class NewX : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropped first because the constraint is named after and tied to the old column. It
            // is re-created under the new name at the end of Up, once the column and its index
            // have been renamed.
            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_TaskEntry_TaskEntryId",
                table: "ParamItem");

            migrationBuilder.RenameColumn(
                name: "TaskEntryId",
                table: "ParamItem",
                newName: "MethodParametersId");

            // Renaming the index with its column keeps the index name matching the column it
            // covers. Down depends on this name when it renames the index back.
            migrationBuilder.RenameIndex(
                name: "IX_ParamItem_TaskEntryId",
                table: "ParamItem",
                newName: "IX_ParamItem_MethodParametersId");

            // The same rename is applied to three tables. Down reverses all three, so the table
            // list must stay the same in both methods.
            migrationBuilder.RenameColumn(
                name: "ActionKind",
                table: "Operation",
                newName: "Action");

            migrationBuilder.RenameColumn(
                name: "ActionKind",
                table: "Notification",
                newName: "Action");

            migrationBuilder.RenameColumn(
                name: "ActionKind",
                table: "Audits",
                newName: "Action");

            // Nullable, so rows already in ParamItem get null here and need no default or
            // backfill.
            migrationBuilder.AddColumn<long>(
                name: "MethodGenericArgumentsId",
                table: "ParamItem",
                type: "INTEGER",
                nullable: true);

            // Nullable TEXT, so existing notifications get null without a default value.
            migrationBuilder.AddColumn<string>(
                name: "Number",
                table: "Notification",
                type: "TEXT",
                nullable: true);

            // The three date columns are written as null in both Up and Down. Only the concurrency
            // stamp differs between the two directions.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "61dafb5f-6c5b-48d9-bc96-03cf560fdfe1", null, null, null });

            // The index is created before the foreign key that uses this column is added.
            migrationBuilder.CreateIndex(
                name: "IX_ParamItem_MethodGenericArgumentsId",
                table: "ParamItem",
                column: "MethodGenericArgumentsId");

            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_TaskEntry_MethodGenericArgumentsId",
                table: "ParamItem",
                column: "MethodGenericArgumentsId",
                principalTable: "TaskEntry",
                principalColumn: "Id");

            // Re-adds the link dropped at the start of Up, now on the renamed column.
            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_TaskEntry_MethodParametersId",
                table: "ParamItem",
                column: "MethodParametersId",
                principalTable: "TaskEntry",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both constraints are removed before the index and columns they depend on are dropped
            // or renamed.
            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_TaskEntry_MethodGenericArgumentsId",
                table: "ParamItem");

            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_TaskEntry_MethodParametersId",
                table: "ParamItem");

            migrationBuilder.DropIndex(
                name: "IX_ParamItem_MethodGenericArgumentsId",
                table: "ParamItem");

            // Any values stored in this column and in Notification.Number are lost on rollback.
            // Running Up again brings both columns back empty.
            migrationBuilder.DropColumn(
                name: "MethodGenericArgumentsId",
                table: "ParamItem");

            migrationBuilder.DropColumn(
                name: "Number",
                table: "Notification");

            migrationBuilder.RenameColumn(
                name: "MethodParametersId",
                table: "ParamItem",
                newName: "TaskEntryId");

            migrationBuilder.RenameIndex(
                name: "IX_ParamItem_MethodParametersId",
                table: "ParamItem",
                newName: "IX_ParamItem_TaskEntryId");

            migrationBuilder.RenameColumn(
                name: "Action",
                table: "Operation",
                newName: "ActionKind");

            migrationBuilder.RenameColumn(
                name: "Action",
                table: "Notification",
                newName: "ActionKind");

            migrationBuilder.RenameColumn(
                name: "Action",
                table: "Audits",
                newName: "ActionKind");

            // Puts back the earlier concurrency stamp for the seeded account.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "87c96fed-a21e-4775-8f5c-17a226a10360", null, null, null });

            // Only the original link is restored. Its index already exists again through the index
            // rename above.
            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_TaskEntry_TaskEntryId",
                table: "ParamItem",
                column: "TaskEntryId",
                principalTable: "TaskEntry",
                principalColumn: "Id");
        }
    }
}
