/*
 * Moves the SQLite schema forward in Up and back in Down. Down undoes Up in the same three phases.
 * First it drops the foreign keys that touch the changed columns. Then it renames columns and
 * indexes and changes nullability. Last it recreates the keys against the new column names. The
 * constraint names carry the column names, so each key is dropped before its column is renamed and
 * rebuilt afterwards under a matching name. Both methods add their operations to the
 * MigrationBuilder that EF Core passes in, in call order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using galneTra.Data.Sqlite;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20231031173111_XBank03")]
    public partial class XBank03 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The Notification key is dropped even though its column keeps its name, because that
            // column's nullability and the key's delete action both change below.
            migrationBuilder.DropForeignKey(
                name: "FK_Notification_NotificationPreference_PreferenceId",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_BankAccounts_AccountingId",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Accounts_PrincipalId",
                table: "Schools");

            migrationBuilder.RenameColumn(
                name: "PrincipalId",
                table: "Schools",
                newName: "OwnerId");

            migrationBuilder.RenameIndex(
                name: "IX_Schools_PrincipalId",
                table: "Schools",
                newName: "IX_Schools_OwnerId");

            // Status becomes State by name only; no index or key covers this column, so nothing
            // around it needs dropping or recreating.
            migrationBuilder.RenameColumn(
                name: "Status",
                table: "Payments",
                newName: "State");

            migrationBuilder.RenameColumn(
                name: "AccountingId",
                table: "Payments",
                newName: "BankAccountId");

            migrationBuilder.RenameIndex(
                name: "IX_Payments_AccountingId",
                table: "Payments",
                newName: "IX_Payments_BankAccountId");

            // Files gets only a column rename; no index or foreign key on this column is renamed
            // or recreated here.
            migrationBuilder.RenameColumn(
                name: "AccountId",
                table: "Files",
                newName: "OwnerId");

            // Making PreferenceId nullable is what lets the recreated key use SetNull, since a
            // required column could not hold the null it would write.
            migrationBuilder.AlterColumn<long>(
                name: "PreferenceId",
                table: "Notification",
                type: "INTEGER",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "INTEGER");

            // With SetNull, deleting a NotificationPreference now clears PreferenceId on its
            // notifications instead of deleting them, as the Cascade key did before.
            migrationBuilder.AddForeignKey(
                name: "FK_Notification_NotificationPreference_PreferenceId",
                table: "Notification",
                column: "PreferenceId",
                principalTable: "NotificationPreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Only the key name and column change; SetNull is the same delete action that Down
            // restores.
            migrationBuilder.AddForeignKey(
                name: "FK_Payments_BankAccounts_BankAccountId",
                table: "Payments",
                column: "BankAccountId",
                principalTable: "BankAccounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Cascade means deleting an account also deletes every school whose OwnerId points at
            // it.
            migrationBuilder.AddForeignKey(
                name: "FK_Schools_Accounts_OwnerId",
                table: "Schools",
                column: "OwnerId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        /// <summary>
        /// Mirrors Up in reverse. Every constraint dropped here is one Up created, and every rename
        /// swaps Up's old and new names.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Notification_NotificationPreference_PreferenceId",
                table: "Notification");

            migrationBuilder.DropForeignKey(
                name: "FK_Payments_BankAccounts_BankAccountId",
                table: "Payments");

            migrationBuilder.DropForeignKey(
                name: "FK_Schools_Accounts_OwnerId",
                table: "Schools");

            migrationBuilder.RenameColumn(
                name: "OwnerId",
                table: "Schools",
                newName: "PrincipalId");

            migrationBuilder.RenameIndex(
                name: "IX_Schools_OwnerId",
                table: "Schools",
                newName: "IX_Schools_PrincipalId");

            migrationBuilder.RenameColumn(
                name: "State",
                table: "Payments",
                newName: "Status");

            migrationBuilder.RenameColumn(
                name: "BankAccountId",
                table: "Payments",
                newName: "AccountingId");

            migrationBuilder.RenameIndex(
                name: "IX_Payments_BankAccountId",
                table: "Payments",
                newName: "IX_Payments_AccountingId");

            migrationBuilder.RenameColumn(
                name: "OwnerId",
                table: "Files",
                newName: "AccountId");

            // PreferenceId must be required again before the Cascade key below is recreated,
            // matching the schema Up started from; the default of 0 fills the column on inserts
            // that give no value.
            migrationBuilder.AlterColumn<long>(
                name: "PreferenceId",
                table: "Notification",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L,
                oldClrType: typeof(long),
                oldType: "INTEGER",
                oldNullable: true);

            // Deleting a NotificationPreference again deletes its notifications, as before Up ran.
            migrationBuilder.AddForeignKey(
                name: "FK_Notification_NotificationPreference_PreferenceId",
                table: "Notification",
                column: "PreferenceId",
                principalTable: "NotificationPreference",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Payments_BankAccounts_AccountingId",
                table: "Payments",
                column: "AccountingId",
                principalTable: "BankAccounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);

            // Added last because it names PrincipalId, which exists only after OwnerId on Schools
            // has been renamed back above.
            migrationBuilder.AddForeignKey(
                name: "FK_Schools_Accounts_PrincipalId",
                table: "Schools",
                column: "PrincipalId",
                principalTable: "Accounts",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
