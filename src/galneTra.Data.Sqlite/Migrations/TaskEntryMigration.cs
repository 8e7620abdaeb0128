/*
 * Undoes one schema update on the local SQLite database through the migration's Down method, with
 * each builder call queuing one operation that runs in the written order. Foreign keys leave
 * first, then the Error, ParamItem and TaskEntry tables, then the Operation indexes and columns
 * they served. The culture fields, the ChangeItem table and a cascading Operation link are then
 * put back.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

public partial class TaskEntryMigration : Migration
{
	protected override void Down(MigrationBuilder migrationBuilder)
	{
		// Every key pointing at TaskEntry goes before that table is dropped, so no constraint
		// still references it.
		migrationBuilder.DropForeignKey(
		  name: "FK_CultureSetting_TaskEntry_TaskEntryId",
		  table: "CultureSetting");

		migrationBuilder.DropForeignKey(
		  name: "FK_Operation_Accounts_CreatedBy",
		  table: "Operation");

		migrationBuilder.DropForeignKey(
		  name: "FK_Operation_Accounts_DeletedBy",
		  table: "Operation");

		migrationBuilder.DropForeignKey(
		  name: "FK_Operation_Accounts_EditedBy",
		  table: "Operation");

		// This link is re-created at the end with cascade delete, after NotificationSettingId has
		// become non-nullable.
		migrationBuilder.DropForeignKey(
		  name: "FK_Operation_NotificationSetting_NotificationSettingId",
		  table: "Operation");

		migrationBuilder.DropForeignKey(
		  name: "FK_Operation_TaskEntry_TaskEntryId",
		  table: "Operation");

		migrationBuilder.DropTable(
		  name: "Error");

		migrationBuilder.DropTable(
		  name: "ParamItem");

		migrationBuilder.DropTable(
		  name: "TaskEntry");

		// Indexes go before the columns they cover, so each column is free of indexes when
		// removed.
		migrationBuilder.DropIndex(
		  name: "IX_Operation_CreatedBy",
		  table: "Operation");

		migrationBuilder.DropIndex(
		  name: "IX_Operation_DeletedBy",
		  table: "Operation");

		migrationBuilder.DropIndex(
		  name: "IX_Operation_EditedBy",
		  table: "Operation");

		migrationBuilder.DropIndex(
		  name: "IX_Operation_TaskEntryId",
		  table: "Operation");

		migrationBuilder.DropIndex(
		  name: "IX_CultureSetting_TaskEntryId",
		  table: "CultureSetting");

		migrationBuilder.DropColumn(
		  name: "CreatedBy",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "CreatedOn",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "DeletedBy",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "DeletedOn",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "Description",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "EditedBy",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "EditedOn",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "ErrorId",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "Name",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "Priority",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "TaskEntryId",
		  table: "Operation");

		migrationBuilder.DropColumn(
		  name: "Flash",
		  table: "NotificationSetting");

		migrationBuilder.DropColumn(
		  name: "Vibrate",
		  table: "NotificationSetting");

		migrationBuilder.DropColumn(
		  name: "TaskEntryId",
		  table: "CultureSetting");

		// A rename keeps the stored values, unlike a drop and add.
		migrationBuilder.RenameColumn(
		  name: "CurrencySymbol",
		  table: "CultureSetting",
		  newName: "Currency");

		// The column becomes non-nullable with a default of 0L.
		migrationBuilder.AlterColumn<long>(
		  name: "NotificationSettingId",
		  table: "Operation",
		  type: "INTEGER",
		  nullable: false,
		  defaultValue: 0L,
		  oldClrType: typeof(long),
		  oldType: "INTEGER",
		  oldNullable: true);

		// Existing CultureSetting rows get LCID 0, since the column is required and defaults to 0.
		migrationBuilder.AddColumn<int>(
		  name: "LCID",
		  table: "CultureSetting",
		  type: "INTEGER",
		  nullable: false,
		  defaultValue: 0);

		migrationBuilder.CreateTable(
		  name: "ChangeItem",
		  columns: table => new
		  {
			  Id = table.Column<long>(type: "INTEGER", nullable: false)
				  .Annotation("Sqlite:Autoincrement", true),
			  AuditEntryId = table.Column<long>(type: "INTEGER", nullable: true),
			  NotificationId = table.Column<string>(type: "TEXT", nullable: true),
			  AccountId = table.Column<string>(type: "TEXT", nullable: true),
			  Timestamp = table.Column<long>(type: "INTEGER", nullable: true),
			  AvatarUrl = table.Column<string>(type: "TEXT", nullable: false),
			  Changes = table.Column<string>(type: "TEXT", nullable: true)
		  },
		  constraints: table =>
		  {
			  // Id uses SQLite AUTOINCREMENT, so ids of deleted rows are not handed out again.
			  table.PrimaryKey("PK_ChangeItem", x => x.Id);
			  // No onDelete is given for either link, so deleting an Audits or Notification row
			  // does not cascade to ChangeItem.
			  table.ForeignKey(
					name: "FK_ChangeItem_Audits_AuditEntryId",
					column: x => x.AuditEntryId,
					principalTable: "Audits",
					principalColumn: "Id");
			  table.ForeignKey(
					name: "FK_ChangeItem_Notification_NotificationId",
					column: x => x.NotificationId,
					principalTable: "Notification",
					principalColumn: "Id");
		  });

		// Indexes on both foreign key columns serve lookups of change items by audit entry or
		// notification.
		migrationBuilder.CreateIndex(
		  name: "IX_ChangeItem_AuditEntryId",
		  table: "ChangeItem",
		  column: "AuditEntryId");

		migrationBuilder.CreateIndex(
		  name: "IX_ChangeItem_NotificationId",
		  table: "ChangeItem",
		  column: "NotificationId");

		// With Cascade, deleting a NotificationSetting row also deletes every Operation row
		// referencing it.
		migrationBuilder.AddForeignKey(
		  name: "FK_Operation_NotificationSetting_NotificationSettingId",
		  table: "Operation",
		  column: "NotificationSettingId",
		  principalTable: "NotificationSetting",
		  principalColumn: "Id",
		  onDelete: ReferentialAction.Cascade);
	}
}
