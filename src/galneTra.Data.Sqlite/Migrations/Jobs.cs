/*
 * Brings an existing SQLite database in line with the current model when the migration is applied.
 * Up first drops every foreign key, index and primary key that touches a table or column about to
 * change. It then renames the payment table and several columns, drops and adds columns, and
 * alters one. Last, it recreates keys, indexes and foreign keys under names that match the new
 * table and column names. The order matters: a constraint is only removed once nothing depends on
 * it, and is only added back once its columns and principal tables exist.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations;

[DbContext(typeof(galneTra.Data.Sqlite.SqliteDb))]
[Migration("20221012203745_Jobs")]
public partial class Jobs : Migration
{
    /// <summary>
    /// EF Core's Sqlite provider cannot alter constraints in place, so it carries out the key,
    /// foreign key and column-type changes below by rebuilding the affected tables.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Foreign keys go first, because later steps drop or rename the columns, indexes and keys
        // they rely on.
        migrationBuilder.DropForeignKey(
            name: "FK_Addresses_Emails_EmailDeliveryId",
            table: "Addresses");

        migrationBuilder.DropForeignKey(
            name: "FK_CultureSetting_TaskEntry_TaskEntryId",
            table: "CultureSetting");

        migrationBuilder.DropForeignKey(
            name: "FK_Emails_Notification_NotificationId",
            table: "Emails");

        migrationBuilder.DropForeignKey(
            name: "FK_Operation_TaskEntry_TaskEntryId",
            table: "Operation");

        migrationBuilder.DropForeignKey(
            name: "FK_Paychecks_Payment_PaymentId",
            table: "Paychecks");

        migrationBuilder.DropForeignKey(
            name: "FK_Payment_Accounts_CreatedBy",
            table: "Payment");

        migrationBuilder.DropForeignKey(
            name: "FK_Payment_Accounts_DeletedBy",
            table: "Payment");

        migrationBuilder.DropForeignKey(
            name: "FK_Payment_Accounts_EditedBy",
            table: "Payment");

        migrationBuilder.DropForeignKey(
            name: "FK_Payment_InvoiceItems_InvoiceItemId",
            table: "Payment");

        migrationBuilder.DropForeignKey(
            name: "FK_Payment_Staffs_StaffId",
            table: "Payment");

        migrationBuilder.DropForeignKey(
            name: "FK_Payment_Students_StudentId",
            table: "Payment");

        migrationBuilder.DropForeignKey(
            name: "FK_TaskEntry_TaskEntry_PreviousTaskId",
            table: "TaskEntry");

        // The indexes are removed only after the foreign keys above, since those keys were built
        // on these columns.
        migrationBuilder.DropIndex(
            name: "IX_TaskEntry_PreviousTaskId",
            table: "TaskEntry");

        migrationBuilder.DropIndex(
            name: "IX_Operation_TaskEntryId",
            table: "Operation");

        migrationBuilder.DropIndex(
            name: "IX_Emails_NotificationId",
            table: "Emails");

        migrationBuilder.DropIndex(
            name: "IX_Addresses_EmailDeliveryId",
            table: "Addresses");

        // The old key is dropped before the rename so it can be recreated as PK_Payments once the
        // table has its new name.
        migrationBuilder.DropPrimaryKey(
            name: "PK_Payment",
            table: "Payment");

        // IsEnabled (ServiceProviderId until its rename below) takes each row's IsUsed flag, not
        // its provider id.
        migrationBuilder.Sql("UPDATE Providers SET ServiceProviderId = IsUsed");

        // Dropping a column discards its stored values; apart from IsUsed, copied just above,
        // nothing in Up copies them elsewhere first.
        migrationBuilder.DropColumn(
            name: "IsUsed",
            table: "Providers");

        migrationBuilder.DropColumn(
            name: "ServiceType",
            table: "Providers");

        migrationBuilder.DropColumn(
            name: "SmsProvider",
            table: "Providers");

        // Email deliveries are no longer referenced from Addresses; TaskEntry gets its own
        // EmailDeliveryId further down.
        migrationBuilder.DropColumn(
            name: "EmailDeliveryId",
            table: "Addresses");

        // A rename keeps all rows and the Id values that Paychecks.PaymentId points to, so the
        // foreign key added later still matches existing data.
        migrationBuilder.RenameTable(
            name: "Payment",
            newName: "Payments");

        // Column renames keep each column's existing stored values under the new name; only the
        // name changes.
        migrationBuilder.RenameColumn(
            name: "UseOrder",
            table: "Providers",
            newName: "Rating");

        migrationBuilder.RenameColumn(
            name: "ServiceProviderId",
            table: "Providers",
            newName: "IsEnabled");

        migrationBuilder.RenameColumn(
            name: "Name",
            table: "ParamItem",
            newName: "TypeName");

        migrationBuilder.RenameColumn(
            name: "TaskEntryId",
            table: "Operation",
            newName: "JobEntryId");

        migrationBuilder.RenameColumn(
            name: "NotificationId",
            table: "Emails",
            newName: "JobEntryId");

        migrationBuilder.RenameColumn(
            name: "Discipline",
            table: "Emails",
            newName: "Subject");

        migrationBuilder.RenameColumn(
            name: "Delivered",
            table: "Emails",
            newName: "SentOn");

        migrationBuilder.RenameColumn(
            name: "TaskEntryId",
            table: "CultureSetting",
            newName: "JobEntryId");

        // This index is renamed to follow its column, which was renamed from TaskEntryId to
        // JobEntryId just above.
        migrationBuilder.RenameIndex(
            name: "IX_CultureSetting_TaskEntryId",
            table: "CultureSetting",
            newName: "IX_CultureSetting_JobEntryId");

        // The table has already been renamed, so these renames address it as Payments while giving
        // the indexes names based on the new table.
        migrationBuilder.RenameIndex(
            name: "IX_Payment_StudentId",
            table: "Payments",
            newName: "IX_Payments_StudentId");

        migrationBuilder.RenameIndex(
            name: "IX_Payment_StaffId",
            table: "Payments",
            newName: "IX_Payments_StaffId");

        migrationBuilder.RenameIndex(
            name: "IX_Payment_InvoiceItemId",
            table: "Payments",
            newName: "IX_Payments_InvoiceItemId");

        migrationBuilder.RenameIndex(
            name: "IX_Payment_EditedBy",
            table: "Payments",
            newName: "IX_Payments_EditedBy");

        migrationBuilder.RenameIndex(
            name: "IX_Payment_DeletedBy",
            table: "Payments",
            newName: "IX_Payments_DeletedBy");

        migrationBuilder.RenameIndex(
            name: "IX_Payment_CreatedBy",
            table: "Payments",
            newName: "IX_Payments_CreatedBy");

        // New link columns are nullable, so rows that already exist receive NULL; PreviousJobId
        // then takes each row's PreviousTaskId link.
        migrationBuilder.AddColumn<long>(
            name: "EmailDeliveryId",
            table: "TaskEntry",
            type: "INTEGER",
            nullable: true);

        migrationBuilder.AddColumn<long>(
            name: "PreviousJobId",
            table: "TaskEntry",
            type: "INTEGER",
            nullable: true);

        migrationBuilder.Sql("UPDATE TaskEntry SET PreviousJobId = PreviousTaskId");

        migrationBuilder.AddColumn<string>(
            name: "Description",
            table: "Providers",
            type: "TEXT",
            nullable: true);

        // Priority goes from required to optional; values already stored are kept.
        migrationBuilder.AlterColumn<string>(
            name: "Priority",
            table: "Operation",
            type: "TEXT",
            nullable: true,
            oldClrType: typeof(string),
            oldType: "TEXT");

        // EF Core's Sqlite provider stores TimeSpan values as TEXT, which is why Delay and Timeout
        // use that column type.
        migrationBuilder.AddColumn<TimeSpan>(
            name: "Delay",
            table: "Operation",
            type: "TEXT",
            nullable: true);

        migrationBuilder.AddColumn<int>(
            name: "RetryCount",
            table: "Operation",
            type: "INTEGER",
            nullable: true);

        migrationBuilder.AddColumn<TimeSpan>(
            name: "Timeout",
            table: "Operation",
            type: "TEXT",
            nullable: true);

        // Action is required, so a default is given to fill existing Emails rows and keep the NOT
        // NULL rule satisfied.
        migrationBuilder.AddColumn<string>(
            name: "Action",
            table: "Emails",
            type: "TEXT",
            nullable: false,
            defaultValue: "");

        // DeliveredOn holds a 64-bit integer and may be NULL for emails with no recorded delivery.
        migrationBuilder.AddColumn<long>(
            name: "DeliveredOn",
            table: "Emails",
            type: "BIGINT",
            nullable: true);

        // SQLite stores REAL as a floating-point value, so the declared precision of 18 and scale
        // of 4 only describe the model's column and are not enforced by the database.
        migrationBuilder.AddColumn<double>(
            name: "DeliveryCost",
            table: "Emails",
            type: "REAL",
            precision: 18,
            scale: 4,
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "DeliveryReference",
            table: "Emails",
            type: "TEXT",
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "Email",
            table: "Emails",
            type: "TEXT",
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "Name",
            table: "Emails",
            type: "TEXT",
            nullable: true);

        // State is required like Action, and existing rows are filled with the same default.
        migrationBuilder.AddColumn<string>(
            name: "State",
            table: "Emails",
            type: "TEXT",
            nullable: false,
            defaultValue: "");

        // The primary key is restored on Id before any foreign key below points at Payments.
        migrationBuilder.AddPrimaryKey(
            name: "PK_Payments",
            table: "Payments",
            column: "Id");

        // Only the account whose Id is 1 is updated: its concurrency stamp is replaced and
        // DateOfBirth, DeletedOn and LockoutEnd are set to NULL.
        migrationBuilder.UpdateData(
            table: "Accounts",
            keyColumn: "Id",
            keyValue: 1L,
            columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
            values: new object[] { "7b3665c4-9ffd-4a89-81b5-54f314846ef4", null, null, null });

        // The unique index lets each email delivery be linked from at most one TaskEntry. SQLite
        // treats NULLs as distinct, so many entries can still have no delivery.
        migrationBuilder.CreateIndex(
            name: "IX_TaskEntry_EmailDeliveryId",
            table: "TaskEntry",
            column: "EmailDeliveryId",
            unique: true);

        // Because this index is unique, a TaskEntry can be the previous job of at most one other
        // entry, which keeps the previous-job links a single chain rather than a branching tree.
        migrationBuilder.CreateIndex(
            name: "IX_TaskEntry_PreviousJobId",
            table: "TaskEntry",
            column: "PreviousJobId",
            unique: true);

        // This index is not unique, so many Operation rows may share one JobEntryId.
        migrationBuilder.CreateIndex(
            name: "IX_Operation_JobEntryId",
            table: "Operation",
            column: "JobEntryId");

        // Foreign keys are added last, after every column, key and index they need exists under
        // its final name.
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

        // Paychecks now point at the renamed Payments table; PaymentId values still match because
        // the Id values survived the rename.
        migrationBuilder.AddForeignKey(
            name: "FK_Paychecks_Payments_PaymentId",
            table: "Paychecks",
            column: "PaymentId",
            principalTable: "Payments",
            principalColumn: "Id");

        // The audit columns CreatedBy, DeletedBy and EditedBy each reference Accounts again, now
        // under foreign key names that use Payments.
        migrationBuilder.AddForeignKey(
            name: "FK_Payments_Accounts_CreatedBy",
            table: "Payments",
            column: "CreatedBy",
            principalTable: "Accounts",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Payments_Accounts_DeletedBy",
            table: "Payments",
            column: "DeletedBy",
            principalTable: "Accounts",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Payments_Accounts_EditedBy",
            table: "Payments",
            column: "EditedBy",
            principalTable: "Accounts",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Payments_InvoiceItems_InvoiceItemId",
            table: "Payments",
            column: "InvoiceItemId",
            principalTable: "InvoiceItems",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Payments_Staffs_StaffId",
            table: "Payments",
            column: "StaffId",
            principalTable: "Staffs",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Payments_Students_StudentId",
            table: "Payments",
            column: "StudentId",
            principalTable: "Students",
            principalColumn: "Id");

        // The TaskEntry-to-Emails link, together with the unique index on EmailDeliveryId, gives a
        // one-to-one link from a task entry to its email.
        migrationBuilder.AddForeignKey(
            name: "FK_TaskEntry_Emails_EmailDeliveryId",
            table: "TaskEntry",
            column: "EmailDeliveryId",
            principalTable: "Emails",
            principalColumn: "Id");

        // This self-reference lets a TaskEntry point to another TaskEntry row through
        // PreviousJobId, which the unique index above keeps to one successor per entry.
        migrationBuilder.AddForeignKey(
            name: "FK_TaskEntry_TaskEntry_PreviousJobId",
            table: "TaskEntry",
            column: "PreviousJobId",
            principalTable: "TaskEntry",
            principalColumn: "Id");
    }
}
