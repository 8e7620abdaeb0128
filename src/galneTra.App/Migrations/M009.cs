/*
 * Adds two nullable TEXT columns to the BillingPreference table when applied, and drops the same
 * two columns when rolled back.
 */
using galneTra.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations;

[DbContext(typeof(Db))]
[Migration("20260503105415_M009")]
/// <inheritdoc />
public partial class M009 : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Nullable, so rows that already exist need no default value and are left holding null.
        migrationBuilder.AddColumn<string>(
            name: "StripeSubscriptionId",
            table: "BillingPreference",
            type: "TEXT",
            nullable: true);

        // Also nullable and independent of the column above, so a row may have either, both or
        // neither set.
        migrationBuilder.AddColumn<string>(
            name: "StripeSubscriptionItemId",
            table: "BillingPreference",
            type: "TEXT",
            nullable: true);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Rolling back deletes both columns together with any values stored in them.
        migrationBuilder.DropColumn(
            name: "StripeSubscriptionId",
            table: "BillingPreference");

        migrationBuilder.DropColumn(
            name: "StripeSubscriptionItemId",
            table: "BillingPreference");
    }
}
