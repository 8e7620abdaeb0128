/*
 * Reverts the Jobs schema step on the SQLite store by running one ordered sequence of
 * MigrationBuilder operations inside Down. It first removes every foreign key, index and primary
 * key that refers to a column or table about to be dropped or renamed. It then drops the job and
 * e-mail delivery columns and renames the payment table, its columns and its indexes. Last, it
 * adds the earlier columns and re-creates the primary key, indexes and foreign keys against the
 * final names. Constraints must go before their columns and come back only after the renames, or
 * the operations would point at names that no longer exist.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using galneTra.Data;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class Jobs : Migration
    {
        /// <inheritdoc />
#pragma warning disable CA1861 // Prefer 'static readonly' fields over constant array arguments if the called method is called repeatedly and is not mutating the passed array
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The CultureSetting and Operation links to TaskEntry depend on JobEntryId columns
            // that are renamed or dropped below, so these keys are removed first and re-created
            // later under the TaskEntryId names.
            migrationBuilder.DropForeignKey(
                name: "FK_CultureSetting_TaskEntry_JobEntryId",
                table: "CultureSetting");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_TaskEntry_JobEntryId",
                table: "Operation");

            // Paychecks points at the Payments table, whose name and primary key change below, so
            // this link is dropped before the key and restored afterwards against Payment.
            migrationBuilder.DropForeignKey(
                name: "FK_Paychecks_Payments_PaymentId",
                table: "Paychecks");

            // The six Payments keys carry the old table prefix. They are dropped here and
            // re-created under the Payment prefix on the same CreatedBy, DeletedBy, EditedBy,
            // InvoiceItemId, StaffId and StudentId columns.
            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Accounts_CreatedBy",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Accounts_DeletedBy",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Accounts_EditedBy",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_InvoiceItems_InvoiceItemId",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Staffs_StaffId",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_Students_StudentId",
                table: "Payments");

            // The TaskEntry links to Emails and to itself depend on EmailDeliveryId and
            // PreviousJobId, both dropped below, so these keys and their indexes must go first.
            migrationBuilder.DropForeignKey(
                name: "FK_TaskEntry_Emails_EmailDeliveryId",
                table: "TaskEntry");

            migrationBuilder.DropForeignKey(
                name: "FK_TaskEntry_TaskEntry_PreviousJobId",
                table: "TaskEntry");

            migrationBuilder.DropIndex(
                name: "IX_TaskEntry_EmailDeliveryId",
                table: "TaskEntry");

            migrationBuilder.DropIndex(
                name: "IX_TaskEntry_PreviousJobId",
                table: "TaskEntry");

            migrationBuilder.DropIndex(
                name: "IX_Operation_JobEntryId",
                table: "Operation");

            // The primary key is named after the table, so it is dropped before the rename and
            // added back as PK_Payment on the same Id column.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Payments",
                table: "Payments");

            // With their keys and indexes gone, these columns can be dropped, and the values they
            // held are discarded with them.
            migrationBuilder.DropColumn(
                name: "EmailDeliveryId",
                table: "TaskEntry");

            migrationBuilder.DropColumn(
                name: "PreviousJobId",
                table: "TaskEntry");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "Providers");

            migrationBuilder.DropColumn(
                name: "Delay",
                table: "Operation");

            migrationBuilder.DropColumn(
                name: "RetryCount",
                table: "Operation");

            migrationBuilder.DropColumn(
                name: "Timeout",
                table: "Operation");

            // Seven delivery fields are removed from Emails. Subject, SentOn and JobEntryId are
            // renamed further down instead of dropped, so their values survive.
            migrationBuilder.DropColumn(
                name: "Action",
                table: "Emails");

            migrationBuilder.DropColumn(
                name: "DeliveredOn",
                table: "Emails");

            migrationBuilder.DropColumn(
                name: "DeliveryCost",
                table: "Emails");

            migrationBuilder.DropColumn(
                name: "DeliveryReference",
                table: "Emails");

            migrationBuilder.DropColumn(
                name: "Email",
                table: "Emails");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "Emails");

            migrationBuilder.DropColumn(
                name: "State",
                table: "Emails");

            // From here on, every operation on the payment table uses the name Payment, including
            // the index renames and the restored keys.
            migrationBuilder.RenameTable(
                name: "Payments",
                newName: "Payment");

            // Column renames keep stored values: a Providers row with Rating 3 ends with UseOrder
            // 3, and IsEnabled values carry into ServiceProviderId unchanged.
            migrationBuilder.RenameColumn(
                name: "Rating",
                table: "Providers",
                newName: "UseOrder");

            migrationBuilder.RenameColumn(
                name: "IsEnabled",
                table: "Providers",
                newName: "ServiceProviderId");

            migrationBuilder.RenameColumn(
                name: "TypeName",
                table: "ParamItem",
                newName: "Name");

            // Operation.JobEntryId becomes TaskEntryId, which is then indexed and linked to
            // TaskEntry near the end.
            migrationBuilder.RenameColumn(
                name: "JobEntryId",
                table: "Operation",
                newName: "TaskEntryId");

            migrationBuilder.RenameColumn(
                name: "Subject",
                table: "Emails",
                newName: "Discipline");

            migrationBuilder.RenameColumn(
                name: "SentOn",
                table: "Emails",
                newName: "Delivered");

            // Emails.JobEntryId becomes NotificationId, which later gets a unique index and a link
            // to Notification.
            migrationBuilder.RenameColumn(
                name: "JobEntryId",
                table: "Emails",
                newName: "NotificationId");

            migrationBuilder.RenameColumn(
                name: "JobEntryId",
                table: "CultureSetting",
                newName: "TaskEntryId");

            // Index renames change only the names; the indexed columns and their contents stay as
            // they are.
            migrationBuilder.RenameIndex(
                name: "IX_CultureSetting_JobEntryId",
                table: "CultureSetting",
                newName: "IX_CultureSetting_TaskEntryId");

            migrationBuilder.RenameIndex(
                name: "IX_Payments_StudentId",
                table: "Payment",
                newName: "IX_Payment_StudentId");

            migrationBuilder.RenameIndex(
                name: "IX_Payments_StaffId",
                table: "Payment",
                newName: "IX_Payment_StaffId");

            migrationBuilder.RenameIndex(
                name: "IX_Payments_InvoiceItemId",
                table: "Payment",
                newName: "IX_Payment_InvoiceItemId");

            migrationBuilder.RenameIndex(
                name: "IX_Payments_EditedBy",
                table: "Payment",
                newName: "IX_Payment_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Payments_DeletedBy",
                table: "Payment",
                newName: "IX_Payment_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Payments_CreatedBy",
                table: "Payment",
                newName: "IX_Payment_CreatedBy");

            // These Providers columns are non-nullable, so existing rows need defaults: false for
            // IsUsed and an empty string for ServiceType and SmsProvider.
            migrationBuilder.AddColumn<bool>(
                name: "IsUsed",
                table: "Providers",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<string>(
                name: "ServiceType",
                table: "Providers",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "SmsProvider",
                table: "Providers",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            // Priority becomes non-nullable again, and the empty-string default applies when a row
            // gives no value.
            migrationBuilder.AlterColumn<string>(
                name: "Priority",
                table: "Operation",
                type: "TEXT",
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "TEXT",
                oldNullable: true);

            // The column is nullable, so existing Addresses rows start with no link to an Emails
            // row.
            migrationBuilder.AddColumn<long>(
                name: "EmailDeliveryId",
                table: "Addresses",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddPrimaryKey(
                name: "PK_Payment",
                table: "Payment",
                column: "Id");

            // Resets the seeded account row with Id 1: the stamp gets the fixed string shown, and
            // DateOfBirth, DeletedOn and LockoutEnd are cleared to null.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "3c16fb06-e5c3-46bb-9d56-7dfd013fcb71", null, null, null });

            // The index is unique, so no two TaskEntry rows may name the same previous task.
            // Creating a unique index fails if the column already holds duplicate values.
            migrationBuilder.CreateIndex(
                name: "IX_TaskEntry_PreviousTaskId",
                table: "TaskEntry",
                column: "PreviousTaskId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Operation_TaskEntryId",
                table: "Operation",
                column: "TaskEntryId");

            // This index is also unique: each Notification row can be the target of at most one
            // Emails row. Existing duplicate NotificationId values would make this step fail.
            migrationBuilder.CreateIndex(
                name: "IX_Emails_NotificationId",
                table: "Emails",
                column: "NotificationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Addresses_EmailDeliveryId",
                table: "Addresses",
                column: "EmailDeliveryId");

            // Foreign keys come last, after every referenced table and column has its final name.
            // No onDelete is passed to any of them, so the builder's default delete behaviour
            // applies.
            migrationBuilder.AddForeignKey(
                name: "FK_Addresses_Emails_EmailDeliveryId",
                table: "Addresses",
                column: "EmailDeliveryId",
                principalTable: "Emails",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_CultureSetting_TaskEntry_TaskEntryId",
                table: "CultureSetting",
                column: "TaskEntryId",
                principalTable: "TaskEntry",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Emails_Notification_NotificationId",
                table: "Emails",
                column: "NotificationId",
                principalTable: "Notification",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Operation_TaskEntry_TaskEntryId",
                table: "Operation",
                column: "TaskEntryId",
                principalTable: "TaskEntry",
                principalColumn: "Id");

            // Paychecks now references the renamed Payment table through the restored PK_Payment
            // key.
            migrationBuilder.AddForeignKey(
                name: "FK_Paychecks_Payment_PaymentId",
                table: "Paychecks",
                column: "PaymentId",
                principalTable: "Payment",
                principalColumn: "Id");

            // The six payment links are restored under Payment names. The audit columns point at
            // Accounts, and the rest point at InvoiceItems, Staffs and Students.
            migrationBuilder.AddForeignKey(
                name: "FK_Payment_Accounts_CreatedBy",
                table: "Payment",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Payment_Accounts_DeletedBy",
                table: "Payment",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Payment_Accounts_EditedBy",
                table: "Payment",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Payment_InvoiceItems_InvoiceItemId",
                table: "Payment",
                column: "InvoiceItemId",
                principalTable: "InvoiceItems",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Payment_Staffs_StaffId",
                table: "Payment",
                column: "StaffId",
                principalTable: "Staffs",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Payment_Students_StudentId",
                table: "Payment",
                column: "StudentId",
                principalTable: "Students",
                principalColumn: "Id");

            // This self-reference on TaskEntry, together with the unique index on PreviousTaskId,
            // lets entries form a chain in which each entry is named as previous by at most one
            // other.
            migrationBuilder.AddForeignKey(
                name: "FK_TaskEntry_TaskEntry_PreviousTaskId",
                table: "TaskEntry",
                column: "PreviousTaskId",
                principalTable: "TaskEntry",
                principalColumn: "Id");
        }
    }
}
