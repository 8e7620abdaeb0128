/*
 * Restructures the SQLite schema so that several links point the other way. The Preferences table
 * gains columns naming its auth, billing, email and notification sub-records, and Operation gains
 * a column naming its Error; these replace the old back-references from those tables.
 * Notifications lose their account and entity columns and instead point to an operation, a
 * notification preference and a delivery order, with separate times for SMS, email, push and
 * reading. Accounts drop their guardian fields and gain a marital status and a link to a parent
 * account. Up runs in a fixed order: it drops constraints, indexes and columns, then renames, then
 * adds columns, then builds indexes and finally the new foreign keys.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20230408182531_GloZ")]
    public partial class GloZ : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first because the indexes and columns removed later back
            // these constraints. A column still named by a constraint can't be dropped cleanly.
            migrationBuilder.DropForeignKey(
                name: "FK_AuthPreference_Preferences_PreferenceId",
                table: "AuthPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_BillingPreference_Preferences_PreferenceId",
                table: "BillingPreference");

            migrationBuilder.DropForeignKey(
                name: "FK_EmailPreference_Preferences_PreferenceId",
                table: "EmailPreference");

            // Error stops pointing to its Operation here; the link is rebuilt in the opposite
            // direction as Operation.ErrorId further down.
            migrationBuilder.DropForeignKey(
                name: "FK_Error_Operation_OperationId",
                table: "Error");

            // This key is dropped only so its column can be renamed to PlanId. A key to Invoices
            // is added again near the end under the new column name.
            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Invoices_InvoiceId",
                table: "InvoiceItems");

            migrationBuilder.DropForeignKey(
                name: "FK_NotificationPreference_Preferences_PreferenceId",
                table: "NotificationPreference");

            // ParamItem loses its link to Notification entirely, and nothing below restores it.
            migrationBuilder.DropForeignKey(
                name: "FK_ParamItem_Notification_NotificationId",
                table: "ParamItem");

            migrationBuilder.DropTable(
                name: "NotificationReport");

            // These indexes served the foreign key columns being removed, so they must go before
            // the columns themselves.
            migrationBuilder.DropIndex(
                name: "IX_ParamItem_NotificationId",
                table: "ParamItem");

            migrationBuilder.DropIndex(
                name: "IX_NotificationPreference_PreferenceId",
                table: "NotificationPreference");

            migrationBuilder.DropIndex(
                name: "IX_Error_OperationId",
                table: "Error");

            migrationBuilder.DropIndex(
                name: "IX_EmailPreference_PreferenceId",
                table: "EmailPreference");

            migrationBuilder.DropIndex(
                name: "IX_BillingPreference_PreferenceId",
                table: "BillingPreference");

            migrationBuilder.DropIndex(
                name: "IX_AuthPreference_PreferenceId",
                table: "AuthPreference");

            migrationBuilder.DropColumn(
                name: "NotificationId",
                table: "ParamItem");

            // AccountId, Action, Entity and State are removed together with their data. A
            // notification now reaches its context through the OperationId and PreferenceId
            // columns set up below.
            migrationBuilder.DropColumn(
                name: "AccountId",
                table: "Notification");

            migrationBuilder.DropColumn(
                name: "Action",
                table: "Notification");

            migrationBuilder.DropColumn(
                name: "Entity",
                table: "Notification");

            migrationBuilder.DropColumn(
                name: "State",
                table: "Notification");

            migrationBuilder.DropColumn(
                name: "OperationId",
                table: "Error");

            // With this column gone, each sub-preference row is reachable only through the new
            // Preferences columns added below.
            migrationBuilder.DropColumn(
                name: "PreferenceId",
                table: "EmailPreference");

            migrationBuilder.DropColumn(
                name: "PreferenceId",
                table: "BillingPreference");

            migrationBuilder.DropColumn(
                name: "PreferenceId",
                table: "AuthPreference");

            // Guardian names and relation values are discarded. The ParentId column added below
            // links an account to another account row instead.
            migrationBuilder.DropColumn(
                name: "GuardianFirstName",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "GuardianLastName",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "GuardianRelation",
                table: "Accounts");

            // Renaming keeps a column's type and stored values and changes only its name. Here a
            // former preference key becomes the SMS delivery flag.
            migrationBuilder.RenameColumn(
                name: "PreferenceId",
                table: "NotificationPreference",
                newName: "ShouldDeliverBySms");

            // The same holds for these Notification renames, except that the old percentages left
            // in OperationId are cleared. OperationId and PreferenceId then receive the new
            // indexes and foreign keys created below.
            migrationBuilder.RenameColumn(
                name: "Percent",
                table: "Notification",
                newName: "OperationId");

            migrationBuilder.Sql("UPDATE \"Notification\" SET \"OperationId\" = NULL;");

            migrationBuilder.RenameColumn(
                name: "NotifyOn",
                table: "Notification",
                newName: "SmsSentOn");

            migrationBuilder.RenameColumn(
                name: "EntityId",
                table: "Notification",
                newName: "PreferenceId");

            // The index at 149 is renamed along with the column, so its name keeps the
            // IX_<table>_<column> pattern used by every other index here.
            migrationBuilder.RenameColumn(
                name: "InvoiceId",
                table: "InvoiceItems",
                newName: "PlanId");

            migrationBuilder.RenameIndex(
                name: "IX_InvoiceItems_InvoiceId",
                table: "InvoiceItems",
                newName: "IX_InvoiceItems_PlanId");

            // All four columns are nullable, so existing Preferences rows start with no linked
            // sub-preference.
            migrationBuilder.AddColumn<long>(
                name: "AuthId",
                table: "Preferences",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "BillingId",
                table: "Preferences",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "EmailPreferenceId",
                table: "Preferences",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "NotificationId",
                table: "Preferences",
                type: "INTEGER",
                nullable: true);

            // Both columns are nullable, so an operation without an error holds null. The unique
            // index below still allows many such nulls.
            migrationBuilder.AddColumn<long>(
                name: "ErrorId",
                table: "Operation",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "Percent",
                table: "Operation",
                type: "INTEGER",
                nullable: true);

            // The column is non-null with a default of false, so every existing
            // NotificationPreference row gets false, stored as 0, for email and likewise for push.
            migrationBuilder.AddColumn<bool>(
                name: "ShouldDeliverByEmail",
                table: "NotificationPreference",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "ShouldDeliverByPush",
                table: "NotificationPreference",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<long>(
                name: "DeliveryOrderId",
                table: "Notification",
                type: "INTEGER",
                nullable: true);

            // These are stored as BIGINT and are nullable, so existing notifications get null in
            // all three columns.
            migrationBuilder.AddColumn<long>(
                name: "EmailedOn",
                table: "Notification",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "PushedOn",
                table: "Notification",
                type: "BIGINT",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "ReadOn",
                table: "Notification",
                type: "BIGINT",
                nullable: true);

            // The column is nullable, so existing marks start without a notification.
            migrationBuilder.AddColumn<long>(
                name: "NotificationId",
                table: "Marks",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "Percent",
                table: "Audits",
                type: "INTEGER",
                nullable: true);

            // The column is non-null, so each existing account receives the empty-string default.
            migrationBuilder.AddColumn<string>(
                name: "MaritalStatus",
                table: "Accounts",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            // This nullable column references the same table, so an account with no parent keeps
            // null.
            migrationBuilder.AddColumn<long>(
                name: "ParentId",
                table: "Accounts",
                type: "INTEGER",
                nullable: true);

            // These unique indexes let each sub-preference belong to at most one Preferences row,
            // which makes the links one-to-one. SQLite treats NULLs as distinct in a unique index,
            // so many rows may leave a column null.
            migrationBuilder.CreateIndex(
                name: "IX_Preferences_AuthId",
                table: "Preferences",
                column: "AuthId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_BillingId",
                table: "Preferences",
                column: "BillingId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_EmailPreferenceId",
                table: "Preferences",
                column: "EmailPreferenceId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Preferences_NotificationId",
                table: "Preferences",
                column: "NotificationId",
                unique: true);

            // In the same way, each Error can be named by at most one Operation.
            migrationBuilder.CreateIndex(
                name: "IX_Operation_ErrorId",
                table: "Operation",
                column: "ErrorId",
                unique: true);

            // This index is not unique, so many notifications can share one delivery order. The
            // same applies to one preference at 294.
            migrationBuilder.CreateIndex(
                name: "IX_Notification_DeliveryOrderId",
                table: "Notification",
                column: "DeliveryOrderId");

            // This index is unique, so an operation backs at most one notification.
            migrationBuilder.CreateIndex(
                name: "IX_Notification_OperationId",
                table: "Notification",
                column: "OperationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Notification_PreferenceId",
                table: "Notification",
                column: "PreferenceId");

            // This index is unique, so a notification is tied to at most one mark, while marks
            // without one stay null.
            migrationBuilder.CreateIndex(
                name: "IX_Marks_NotificationId",
                table: "Marks",
                column: "NotificationId",
                unique: true);

            // This index is not unique, so one parent account can have many child accounts. It
            // also serves lookups by parent.
            migrationBuilder.CreateIndex(
                name: "IX_Accounts_ParentId",
                table: "Accounts",
                column: "ParentId");

            // Foreign keys are added last so that their columns and indexes already exist. None of
            // them sets an onDelete rule, so the default of no action applies: while SQLite
            // enforces foreign keys, deleting a row that is still referenced fails.
            migrationBuilder.AddForeignKey(
                name: "FK_Accounts_Accounts_ParentId",
                table: "Accounts",
                column: "ParentId",
                principalTable: "Accounts",
                principalColumn: "Id");

            // This recreates the invoice link on the renamed column. It still targets Invoices.Id.
            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Invoices_PlanId",
                table: "InvoiceItems",
                column: "PlanId",
                principalTable: "Invoices",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Marks_Notification_NotificationId",
                table: "Marks",
                column: "NotificationId",
                principalTable: "Notification",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_DeliveryOrder_DeliveryOrderId",
                table: "Notification",
                column: "DeliveryOrderId",
                principalTable: "DeliveryOrder",
                principalColumn: "Id");

            // Notification.PreferenceId refers to NotificationPreference, not to Preferences, even
            // though Preferences also links to NotificationPreference at 380.
            migrationBuilder.AddForeignKey(
                name: "FK_Notification_NotificationPreference_PreferenceId",
                table: "Notification",
                column: "PreferenceId",
                principalTable: "NotificationPreference",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Notification_Operation_OperationId",
                table: "Notification",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id");

            // This completes the inverted link: the Operation now holds the key, and the Error row
            // no longer records its operation.
            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Error_ErrorId",
                table: "Operation",
                column: "ErrorId",
                principalTable: "Error",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_AuthPreference_AuthId",
                table: "Preferences",
                column: "AuthId",
                principalTable: "AuthPreference",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_BillingPreference_BillingId",
                table: "Preferences",
                column: "BillingId",
                principalTable: "BillingPreference",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_EmailPreference_EmailPreferenceId",
                table: "Preferences",
                column: "EmailPreferenceId",
                principalTable: "EmailPreference",
                principalColumn: "Id");

            // This column is named NotificationId, yet it references NotificationPreference, not
            // Notification.
            migrationBuilder.AddForeignKey(
                name: "FK_Preferences_NotificationPreference_NotificationId",
                table: "Preferences",
                column: "NotificationId",
                principalTable: "NotificationPreference",
                principalColumn: "Id");
        }
    }
}
