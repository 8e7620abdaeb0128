/*
 * Drops delivery tracking from the Emails table and the EmailDeliveryId links from Money and
 * Error, and Down puts them back in reverse dependency order. Both directions also rewrite seeded
 * account 1 with a fixed ConcurrencyStamp and null DateOfBirth, DeletedOn and LockoutEnd. Down
 * restores only the schema, not the values dropped by Up.
 */
namespace galneTra.Data.Sqlite.Migrations;

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

/// <summary>
/// Отправляемые по почте сообщения.
/// </summary>
[DbContext (typeof (SqliteDb))]
[Migration ("20221221130434_Email4")]
public class Email4: Migration
{
    /// <summary>
    /// Выполнить прямую миграцию.
    /// </summary>
    /// <param name="migrationBuilder">Построитель миграций.</param>
    protected override void Up (MigrationBuilder migrationBuilder)
    {
        // The foreign keys go first, because their columns and indexes cannot be removed while a
        // constraint still uses them.
        migrationBuilder.DropForeignKey ("FK_Error_Emails_EmailDeliveryId", "Error");

        migrationBuilder.DropForeignKey ("FK_Money_Emails_EmailDeliveryId", "Money");

        migrationBuilder.DropIndex ("IX_Money_EmailDeliveryId", "Money");

        migrationBuilder.DropIndex ("IX_Error_EmailDeliveryId", "Error");

        // Dropping the column discards every stored link from a Money or Error row to an e-mail.
        migrationBuilder.DropColumn ("EmailDeliveryId", "Money");

        migrationBuilder.DropColumn ("EmailDeliveryId", "Error");

        // Tracking columns are removed one at a time; none of them takes part in a key or index.
        migrationBuilder.DropColumn ("Action", "Emails");

        migrationBuilder.DropColumn ("DeliveredOn", "Emails");

        migrationBuilder.DropColumn ("DeliveryCost", "Emails");

        migrationBuilder.DropColumn ("DeliveryReference", "Emails");

        migrationBuilder.DropColumn ("SentOn", "Emails");

        migrationBuilder.DropColumn ("State", "Emails");

        // Row 1 gets the stamp literal shown here, and Down writes back its own literal.
        migrationBuilder.UpdateData ("Accounts", "Id", 1L, ["ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd"], ["ea76b0d2-812f-469e-836e-86324cae365f", null, null, null]);
    }

    /// <summary>
    /// Выполнить обратную миграцию.
    /// </summary>
    /// <param name="migrationBuilder">Построитель миграций.</param>
    protected override void Down (MigrationBuilder migrationBuilder)
    {
        // The link columns come back nullable, so existing Money and Error rows stay unlinked.
        migrationBuilder.AddColumn<long> ("EmailDeliveryId", "Money", "INTEGER", null, null, false, null, true);

        migrationBuilder.AddColumn<long> ("EmailDeliveryId", "Error", "INTEGER", null, null, false, null, true);

        // Action and State are non-nullable, so existing e-mails receive the supplied default.
        migrationBuilder.AddColumn<string> ("Action", "Emails", "TEXT", null, null, false, null, false, "");

        migrationBuilder.AddColumn<long> ("DeliveredOn", "Emails", "BIGINT", null, null, false, null, true);

        // Precision 18 and scale 4 are mapping metadata; SQLite stores the value as REAL.
        migrationBuilder.AddColumn<double> ("DeliveryCost", "Emails", "REAL", null, null, false, null, true, precision: 18, scale: 4);

        migrationBuilder.AddColumn<string> ("DeliveryReference", "Emails", "TEXT", null, null, false, null, true);

        migrationBuilder.AddColumn<long> ("SentOn", "Emails", "BIGINT", null, null, false, null, true);

        migrationBuilder.AddColumn<string> ("State", "Emails", "TEXT", null, null, false, null, false, "");

        migrationBuilder.UpdateData ("Accounts", "Id", 1L, ["ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd"], ["f0cd88a5-81be-4a8b-bc73-a743ea8033aa", null, null, null]);

        // These indexes are unique, so an e-mail can be linked by at most one Money row and one
        // Error row; SQLite still allows many NULLs.
        migrationBuilder.CreateIndex ("IX_Money_EmailDeliveryId", "Money", "EmailDeliveryId", null, true);

        migrationBuilder.CreateIndex ("IX_Error_EmailDeliveryId", "Error", "EmailDeliveryId", null, true);

        // The keys are added last because they need both the columns and the indexes, and NoAction
        // leaves linked rows untouched when an e-mail changes or is deleted.
        migrationBuilder.AddForeignKey ("FK_Error_Emails_EmailDeliveryId", "Error", "EmailDeliveryId", "Emails", null, null, "Id", ReferentialAction.NoAction, ReferentialAction.NoAction);

        migrationBuilder.AddForeignKey ("FK_Money_Emails_EmailDeliveryId", "Money", "EmailDeliveryId", "Emails", null, null, "Id", ReferentialAction.NoAction, ReferentialAction.NoAction);
    }
}
