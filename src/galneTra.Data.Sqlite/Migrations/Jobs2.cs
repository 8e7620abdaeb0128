/*
 * Renames the table of job entries from TaskEntry to Jobs and renames every key, index and link
 * that carries the table name, while Down puts the earlier names back. Up first drops the nine
 * foreign keys that touch the table and then its primary key, so nothing refers to the table while
 * it is renamed. It then renames the table and its five indexes, restores the primary key on Id
 * and recreates each link under a Jobs name. The account row with Id 1 gets a new fixed
 * concurrency stamp, and Down mirrors every step in the same drop, rename and re-add order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20221012204543_Jobs2")]
    public partial class Jobs2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The four links from CultureSetting, Operation and ParamItem into TaskEntry go first,
            // because each one names TaskEntry.Id as its principal and would block the primary key
            // drop further down.
            migrationBuilder.DropForeignKey(
                name: "FK_CultureSetting_TaskEntry_JobEntryId",
                table: "CultureSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_TaskEntry_JobEntryId",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_TaskEntry_MethodGenericArgumentsId",
                table: "ParamItem");

            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_TaskEntry_MethodParametersId",
                table: "ParamItem");

            // The table's own outgoing links to Accounts and Emails carry TaskEntry in their
            // names, so they are dropped and later recreated under Jobs names, on the same
            // columns.
            migrationBuilder.DropForeignKey(
                name: "FK_TaskEntry_Accounts_CreatedBy",
                table: "TaskEntry");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskEntry_Accounts_DeletedBy",
                table: "TaskEntry");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskEntry_Accounts_EditedBy",
                table: "TaskEntry");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskEntry_Emails_EmailDeliveryId",
                table: "TaskEntry");

            // PreviousJobId points back into this same table, so this link also depends on
            // PK_TaskEntry and has to go before the key.
            migrationBuilder.DropForeignKey(
                name: "FK_TaskEntry_TaskEntry_PreviousJobId",
                table: "TaskEntry");

            // The key can only be dropped once no foreign key names it as principal, which is why
            // all nine drops above come first.
            migrationBuilder.DropPrimaryKey(
                name: "PK_TaskEntry",
                table: "TaskEntry");

            // Only the name changes here. Rows, columns and Id values stay as they were, and no
            // key or link exists on the table at this point.
            migrationBuilder.RenameTable(
                name: "TaskEntry",
                newName: "Jobs");

            // The table argument already reads Jobs because the rename above has run. The index
            // keeps its column and content, and only its name is changed. The five indexes match
            // the five columns that hold outgoing links.
            migrationBuilder.RenameIndex(
                name: "IX_TaskEntry_PreviousJobId",
                table: "Jobs",
                newName: "IX_Jobs_PreviousJobId");

            migrationBuilder.RenameIndex(
                name: "IX_TaskEntry_EmailDeliveryId",
                table: "Jobs",
                newName: "IX_Jobs_EmailDeliveryId");

            migrationBuilder.RenameIndex(
                name: "IX_TaskEntry_EditedBy",
                table: "Jobs",
                newName: "IX_Jobs_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_TaskEntry_DeletedBy",
                table: "Jobs",
                newName: "IX_Jobs_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_TaskEntry_CreatedBy",
                table: "Jobs",
                newName: "IX_Jobs_CreatedBy");

            // The key comes back on the same Id column under the new name. It must exist before
            // the AddForeignKey calls below, which all use Jobs.Id or Accounts/Emails as
            // principal.
            migrationBuilder.AddPrimaryKey(
                name: "PK_Jobs",
                table: "Jobs",
                column: "Id");

            // Only the Accounts row with Id 1 is touched. The stamp gets a fixed value, and
            // DateOfBirth, DeletedOn and LockoutEnd are set to null, so any value they held before
            // Up is lost.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "b241e4a5-98e2-43fe-9adc-ffc65f171349", null, null, null });

            // Each link is recreated on its old column with Jobs.Id as principal. None passes an
            // onDelete argument, so AddForeignKey applies its default action.
            migrationBuilder.AddForeignKey(
                name: "FK_CultureSetting_Jobs_JobEntryId",
                table: "CultureSetting",
                column: "JobEntryId",
                principalTable: "Jobs",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Jobs_Accounts_CreatedBy",
                table: "Jobs",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Jobs_Accounts_DeletedBy",
                table: "Jobs",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Jobs_Accounts_EditedBy",
                table: "Jobs",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Jobs_Emails_EmailDeliveryId",
                table: "Jobs",
                column: "EmailDeliveryId",
                principalTable: "Emails",
                principalColumn: "Id");

            // This self link lets one Jobs row refer to another through PreviousJobId. It relies
            // on PK_Jobs added above.
            migrationBuilder.AddForeignKey(
                name: "FK_Jobs_Jobs_PreviousJobId",
                table: "Jobs",
                column: "PreviousJobId",
                principalTable: "Jobs",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Jobs_JobEntryId",
                table: "Operation",
                column: "JobEntryId",
                principalTable: "Jobs",
                principalColumn: "Id");

            // ParamItem has two separate columns that each hold a Jobs Id, and each column gets
            // its own link.
            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_Jobs_MethodGenericArgumentsId",
                table: "ParamItem",
                column: "MethodGenericArgumentsId",
                principalTable: "Jobs",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_Jobs_MethodParametersId",
                table: "ParamItem",
                column: "MethodParametersId",
                principalTable: "Jobs",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down reverses Up. It drops all nine Jobs-named links first, because PK_Jobs cannot
            // go while any of them still names it as principal.
            migrationBuilder.DropForeignKey(
                name: "FK_CultureSetting_Jobs_JobEntryId",
                table: "CultureSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_Jobs_Accounts_CreatedBy",
                table: "Jobs");

            migrationBuilder.DropForeignKey(
                name: "FK_Jobs_Accounts_DeletedBy",
                table: "Jobs");

            migrationBuilder.DropForeignKey(
                name: "FK_Jobs_Accounts_EditedBy",
                table: "Jobs");

            migrationBuilder.DropForeignKey(
                name: "FK_Jobs_Emails_EmailDeliveryId",
                table: "Jobs");

            migrationBuilder.DropForeignKey(
                name: "FK_Jobs_Jobs_PreviousJobId",
                table: "Jobs");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Jobs_JobEntryId",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_Jobs_MethodGenericArgumentsId",
                table: "ParamItem");

            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_Jobs_MethodParametersId",
                table: "ParamItem");

            // Nothing refers to PK_Jobs any more, so it can be dropped before the rename back.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Jobs",
                table: "Jobs");

            // The rows and Id values carry over unchanged. Only the table name returns to
            // TaskEntry.
            migrationBuilder.RenameTable(
                name: "Jobs",
                newName: "TaskEntry");

            // As in Up, the table argument is already the new name, TaskEntry, because the table
            // rename has just run.
            migrationBuilder.RenameIndex(
                name: "IX_Jobs_PreviousJobId",
                table: "TaskEntry",
                newName: "IX_TaskEntry_PreviousJobId");

            migrationBuilder.RenameIndex(
                name: "IX_Jobs_EmailDeliveryId",
                table: "TaskEntry",
                newName: "IX_TaskEntry_EmailDeliveryId");

            migrationBuilder.RenameIndex(
                name: "IX_Jobs_EditedBy",
                table: "TaskEntry",
                newName: "IX_TaskEntry_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Jobs_DeletedBy",
                table: "TaskEntry",
                newName: "IX_TaskEntry_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Jobs_CreatedBy",
                table: "TaskEntry",
                newName: "IX_TaskEntry_CreatedBy");

            // The key is restored before any link is re-added, since every TaskEntry link below
            // needs it as principal.
            migrationBuilder.AddPrimaryKey(
                name: "PK_TaskEntry",
                table: "TaskEntry",
                column: "Id");

            // Writes the earlier fixed stamp back to account 1. It also sets the three other
            // columns to null again, so a round trip of Up and Down leaves them null whatever they
            // held before.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "7b3665c4-9ffd-4a89-81b5-54f314846ef4", null, null, null });

            // The links come back in a different order than Up dropped them. Order does not matter
            // here, because every principal key already exists at this point.
            migrationBuilder.AddForeignKey(
                name: "FK_CultureSetting_TaskEntry_JobEntryId",
                table: "CultureSetting",
                column: "JobEntryId",
                principalTable: "TaskEntry",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Operation_TaskEntry_JobEntryId",
                table: "Operation",
                column: "JobEntryId",
                principalTable: "TaskEntry",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_TaskEntry_MethodGenericArgumentsId",
                table: "ParamItem",
                column: "MethodGenericArgumentsId",
                principalTable: "TaskEntry",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_TaskEntry_MethodParametersId",
                table: "ParamItem",
                column: "MethodParametersId",
                principalTable: "TaskEntry",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_TaskEntry_Accounts_CreatedBy",
                table: "TaskEntry",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_TaskEntry_Accounts_DeletedBy",
                table: "TaskEntry",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_TaskEntry_Accounts_EditedBy",
                table: "TaskEntry",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_TaskEntry_Emails_EmailDeliveryId",
                table: "TaskEntry",
                column: "EmailDeliveryId",
                principalTable: "Emails",
                principalColumn: "Id");

            // The self link is recreated last. It points PreviousJobId at TaskEntry.Id on the same
            // table, just as before Up ran.
            migrationBuilder.AddForeignKey(
                name: "FK_TaskEntry_TaskEntry_PreviousJobId",
                table: "TaskEntry",
                column: "PreviousJobId",
                principalTable: "TaskEntry",
                principalColumn: "Id");
        }
    }
}
