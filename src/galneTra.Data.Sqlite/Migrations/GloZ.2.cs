/*
 * Reverts the database schema to its earlier shape in a single Down pass with a fixed order. It
 * first removes the foreign keys and then the indexes that refer to columns about to change. It
 * then drops or renames those columns, adds the earlier columns back and re-creates the
 * NotificationReport table. Only at the end does it create indexes and foreign keys over the
 * restored columns. Each step depends on the earlier ones: a column cannot be dropped or renamed
 * cleanly while a key or index still names it, and a key cannot be added before its column exists.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    public partial class GloZ : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first because the columns they cover, such as Accounts.ParentId
            // dropped below, cannot be removed while a constraint still names them. On SQLite the
            // provider carries out dropping a foreign key or a column by rebuilding the table.
            migrationBuilder.DropForeignKey(
                name: "FK_Accounts_Accounts_ParentId",
                table: "Accounts");

            // This key is removed so that PlanId can be renamed to InvoiceId further down. An
            // equivalent key under the new column name is added back near the end.
            migrationBuilder.DropForeignKey(
                name: "FK_InvoiceItems_Invoices_PlanId",
                table: "InvoiceItems");

            migrationBuilder.DropForeignKey(
                name: "FK_Marks_Notification_NotificationId",
                table: "Marks");

            // The three Notification keys cover DeliveryOrderId, which is dropped, and
            // PreferenceId and OperationId, which are renamed to columns that carry no foreign
            // key.
            migrationBuilder.DropForeignKey(
                name: "FK_Notification_DeliveryOrder_DeliveryOrderId",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_NotificationPreference_PreferenceId",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Notification_Operation_OperationId",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Error_ErrorId",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_AuthPreference_AuthId",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_BillingPreference_BillingId",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_EmailPreference_EmailPreferenceId",
                table: "Preferences");

            migrationBuilder.DropForeignKey(
                name: "FK_Preferences_NotificationPreference_NotificationId",
                table: "Preferences");

            // Indexes are dropped after their foreign keys and before the columns they cover. The
            // four Preferences indexes match the four Preferences columns removed below.
            migrationBuilder.DropIndex(
                name: "IX_Preferences_AuthId",
                table: "Preferences");

            migrationBuilder.DropIndex(
                name: "IX_Preferences_BillingId",
                table: "Preferences");

            migrationBuilder.DropIndex(
                name: "IX_Preferences_EmailPreferenceId",
                table: "Preferences");

            migrationBuilder.DropIndex(
                name: "IX_Preferences_NotificationId",
                table: "Preferences");

            migrationBuilder.DropIndex(
                name: "IX_Operation_ErrorId",
                table: "Operation");

            migrationBuilder.DropIndex(
                name: "IX_Notification_DeliveryOrderId",
                table: "Notification");

            migrationBuilder.DropIndex(
                name: "IX_Notification_OperationId",
                table: "Notification");

            migrationBuilder.DropIndex(
                name: "IX_Notification_PreferenceId",
                table: "Notification");

            migrationBuilder.DropIndex(
                name: "IX_Marks_NotificationId",
                table: "Marks");

            migrationBuilder.DropIndex(
                name: "IX_Accounts_ParentId",
                table: "Accounts");

            // From here on, the newer columns are dropped together with every value stored in
            // them; none of those values is copied into a restored column.
            migrationBuilder.DropColumn(
                name: "AuthId",
                table: "Preferences");

            migrationBuilder.DropColumn(
                name: "BillingId",
                table: "Preferences");

            migrationBuilder.DropColumn(
                name: "EmailPreferenceId",
                table: "Preferences");

            migrationBuilder.DropColumn(
                name: "NotificationId",
                table: "Preferences");

            migrationBuilder.DropColumn(
                name: "ErrorId",
                table: "Operation");

            // Percent is dropped from Operation and Audits, while Notification gets a Percent
            // column back by renaming OperationId below.
            migrationBuilder.DropColumn(
                name: "Percent",
                table: "Operation");

            migrationBuilder.DropColumn(
                name: "ShouldDeliverByEmail",
                table: "NotificationPreference");

            migrationBuilder.DropColumn(
                name: "ShouldDeliverByPush",
                table: "NotificationPreference");

            migrationBuilder.DropColumn(
                name: "DeliveryOrderId",
                table: "Notification");

            migrationBuilder.DropColumn(
                name: "EmailedOn",
                table: "Notification");

            migrationBuilder.DropColumn(
                name: "PushedOn",
                table: "Notification");

            migrationBuilder.DropColumn(
                name: "ReadOn",
                table: "Notification");

            migrationBuilder.DropColumn(
                name: "NotificationId",
                table: "Marks");

            migrationBuilder.DropColumn(
                name: "Percent",
                table: "Audits");

            // ParentId can be dropped only because its self-referencing key and its index were
            // already removed at the top.
            migrationBuilder.DropColumn(
                name: "MaritalStatus",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "ParentId",
                table: "Accounts");

            // A rename keeps the column's type and its stored values, so whatever
            // ShouldDeliverBySms held becomes each row's PreferenceId. The unique index created
            // later on PreferenceId fails if two rows end up with the same value.
            migrationBuilder.RenameColumn(
                name: "ShouldDeliverBySms",
                table: "NotificationPreference",
                newName: "PreferenceId");

            migrationBuilder.RenameColumn(
                name: "SmsSentOn",
                table: "Notification",
                newName: "NotifyOn");

            // This rename and the next are possible only because their foreign keys and indexes
            // were dropped above. Each row keeps its stored number under the new name; for
            // example, a row with OperationId 7 ends up with Percent 7.
            migrationBuilder.RenameColumn(
                name: "PreferenceId",
                table: "Notification",
                newName: "EntityId");

            migrationBuilder.RenameColumn(
                name: "OperationId",
                table: "Notification",
                newName: "Percent");

            // The index on this column is renamed right after, so that its name follows the new
            // column name; the foreign key re-added at the end uses that same name.
            migrationBuilder.RenameColumn(
                name: "PlanId",
                table: "InvoiceItems",
                newName: "InvoiceId");

            migrationBuilder.RenameIndex(
                name: "IX_InvoiceItems_PlanId",
                table: "InvoiceItems",
                newName: "IX_InvoiceItems_InvoiceId");

            // Nullable columns such as this one are added without a default, so every existing
            // ParamItem row gets NULL.
            migrationBuilder.AddColumn<long>(
                name: "NotificationId",
                table: "ParamItem",
                type: "INTEGER",
                nullable: true);

            // SQLite needs a non-NULL default when a NOT NULL column is added to a table that may
            // already hold rows. Every existing Notification row therefore gets AccountId 0 here,
            // and the three text columns that follow are filled with their given defaults in the
            // same way.
            migrationBuilder.AddColumn<long>(
                name: "AccountId",
                table: "Notification",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "Action",
                table: "Notification",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Entity",
                table: "Notification",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "State",
                table: "Notification",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            // Error.OperationId is nullable, so existing errors get NULL. The unique index added
            // below still succeeds, because SQLite lets any number of rows share NULL in a unique
            // index. After that, at most one error can point at any given operation.
            migrationBuilder.AddColumn<long>(
                name: "OperationId",
                table: "Error",
                type: "INTEGER",
                nullable: true);

            // Every existing EmailPreference row gets PreferenceId 0, and the same happens for
            // BillingPreference and AuthPreference below. Because these columns later get unique
            // indexes, a table holding two rows would end up with two zeros and index creation
            // would fail. With zero rows or one row it succeeds.
            migrationBuilder.AddColumn<long>(
                name: "PreferenceId",
                table: "EmailPreference",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<long>(
                name: "PreferenceId",
                table: "BillingPreference",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<long>(
                name: "PreferenceId",
                table: "AuthPreference",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            // The guardian name and relation columns come back as nullable text, so existing
            // accounts get NULL in all three.
            migrationBuilder.AddColumn<string>(
                name: "GuardianFirstName",
                table: "Accounts",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuardianLastName",
                table: "Accounts",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuardianRelation",
                table: "Accounts",
                type: "TEXT",
                nullable: true);

            // The table is created empty. Columns typed INTEGER and BIGINT both get integer
            // affinity in SQLite, so they store the long values the same way. Only Id,
            // NotificationId, the Created and Edited pairs and the Deleted flag are required;
            // every other column accepts NULL.
            migrationBuilder.CreateTable(
                name: "NotificationReport",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    NotificationId = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedAt = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedAt = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedBy = table.Column<long>(type: "BIGINT", nullable: true),
                    EditedAt = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedBy = table.Column<long>(type: "BIGINT", nullable: false),
                    EntityId = table.Column<long>(type: "BIGINT", nullable: true),
                    FinancialYear = table.Column<long>(type: "BIGINT", nullable: true),
                    GuardianId = table.Column<long>(type: "BIGINT", nullable: true),
                    Notes = table.Column<string>(type: "TEXT", nullable: true),
                    ReceiptId = table.Column<long>(type: "BIGINT", nullable: true),
                    State = table.Column<long>(type: "INTEGER", nullable: true),
                    Redacted = table.Column<bool>(type: "INTEGER", nullable: true),
                    Deleted = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // With the autoincrement annotation on Id, SQLite never reuses the id of a
                    // deleted row.
                    table.PrimaryKey("PK_NotificationReport", x => x.Id);
                    // These keys give no delete action, so deleting an account or a notification
                    // does not cascade to its reports. CreatedBy and EditedBy must always name an
                    // account, while DeletedBy may be NULL.
                    table.ForeignKey(
                        name: "FK_NotificationReport_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_NotificationReport_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_NotificationReport_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    // Each report must point at one notification, which is why NotificationId is
                    // non-null. Many reports may share a notification, since its index below is
                    // not unique.
                    table.ForeignKey(
                        name: "FK_NotificationReport_Notification_NotificationId",
                        column: x => x.NotificationId,
                        principalTable: "Notification",
                        principalColumn: "Id");
                });

            // Indexes are created only after the table and the restored columns exist. The unique
            // ones make the preference and error links one-to-one; for example, only one
            // NotificationPreference row may carry a given PreferenceId.
            migrationBuilder.CreateIndex(
                name: "IX_ParamItem_NotificationId",
                table: "ParamItem",
                column: "NotificationId");

            migrationBuilder.CreateIndex(
                name: "IX_NotificationPreference_PreferenceId",
                table: "NotificationPreference",
                column: "PreferenceId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_Error_OperationId",
                table: "Error",
                column: "OperationId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_EmailPreference_PreferenceId",
                table: "EmailPreference",
                column: "PreferenceId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_BillingPreference_PreferenceId",
                table: "BillingPreference",
                column: "PreferenceId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_AuthPreference_PreferenceId",
                table: "AuthPreference",
                column: "PreferenceId",
                unique: true);

            // Each foreign key column of NotificationReport gets its own non-unique index, so
            // reports can be looked up by account or by notification.
            migrationBuilder.CreateIndex(
                name: "IX_NotificationReport_CreatedBy",
                table: "NotificationReport",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_NotificationReport_DeletedBy",
                table: "NotificationReport",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_NotificationReport_EditedBy",
                table: "NotificationReport",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_NotificationReport_NotificationId",
                table: "NotificationReport",
                column: "NotificationId");

            // Foreign keys are added last, once every column and index they use is in place. They
            // link the four preference tables back to Preferences.Id, Error to Operation,
            // InvoiceItems to Invoices and ParamItem to Notification.
            migrationBuilder.AddForeignKey(
                name: "FK_AuthPreference_Preferences_PreferenceId",
                table: "AuthPreference",
                column: "PreferenceId",
                principalTable: "Preferences",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_BillingPreference_Preferences_PreferenceId",
                table: "BillingPreference",
                column: "PreferenceId",
                principalTable: "Preferences",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_EmailPreference_Preferences_PreferenceId",
                table: "EmailPreference",
                column: "PreferenceId",
                principalTable: "Preferences",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Error_Operation_OperationId",
                table: "Error",
                column: "OperationId",
                principalTable: "Operation",
                principalColumn: "Id");

            // This matches the key dropped at the top: the same link from invoice items to
            // invoices, now on the renamed InvoiceId column.
            migrationBuilder.AddForeignKey(
                name: "FK_InvoiceItems_Invoices_InvoiceId",
                table: "InvoiceItems",
                column: "InvoiceId",
                principalTable: "Invoices",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_NotificationPreference_Preferences_PreferenceId",
                table: "NotificationPreference",
                column: "PreferenceId",
                principalTable: "Preferences",
                principalColumn: "Id");

            // All ParamItem rows hold NULL NotificationId when this key is added, so no existing
            // row conflicts with it.
            migrationBuilder.AddForeignKey(
                name: "FK_ParamItem_Notification_NotificationId",
                table: "ParamItem",
                column: "NotificationId",
                principalTable: "Notification",
                principalColumn: "Id");
        }
    }
}
