/*
 * Defines how this migration step is rolled back on the SQLite database. The steps run in
 * dependency order: foreign keys that touch the shared invoice table or the renamed columns are
 * dropped first. Then the table, indexes and added columns are removed, columns and indexes take
 * back their earlier names, and indexes and foreign keys are rebuilt against those names.
 * Reordering the steps would make an operation refer to a column, index or table that no longer
 * exists or does not exist yet.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

/// <inheritdoc />
public partial class SharedInvoice : Migration
{
    /// <summary>
    /// EF Core calls this when reverting, and every operation uses names from the forward step, so
    /// the database must be in exactly that state.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropForeignKey(
            name: "FK_CultureSetting_Jobs_BackgroundJobId",
            table: "CultureSetting");

        // This key must be dropped before the GroupInvoice table it points to.
        migrationBuilder.DropForeignKey(
            name: "FK_Enrollments_GroupInvoice_XId",
            table: "Enrollments");

        migrationBuilder.DropForeignKey(
            name: "FK_Invoices_Schools_SchoolId",
            table: "Invoices");

        migrationBuilder.DropForeignKey(
            name: "FK_Jobs_Jobs_PreviousBackgroundJobId",
            table: "Jobs");

        migrationBuilder.DropForeignKey(
            name: "FK_Operation_Jobs_BackgroundJobId",
            table: "Operation");

        migrationBuilder.DropForeignKey(
            name: "FK_Payments_InvoiceItems_ItemId",
            table: "Payments");

        // No step here copies the rows in this table anywhere, so they are lost with it.
        migrationBuilder.DropTable(
            name: "GroupInvoice");

        // The indexes on SchoolId and XId are removed before those columns are dropped below.
        migrationBuilder.DropIndex(
            name: "IX_Invoices_SchoolId",
            table: "Invoices");

        migrationBuilder.DropIndex(
            name: "IX_Enrollments_XId",
            table: "Enrollments");

        // The combined index is replaced further down by separate indexes on Number and SchoolId.
        migrationBuilder.DropIndex(
            name: "IX_Building_SchoolId_Number",
            table: "Building");

        migrationBuilder.DropColumn(
            name: "SchoolId",
            table: "Invoices");

        migrationBuilder.DropColumn(
            name: "XId",
            table: "Enrollments");

        // Each column rename is followed by its index rename, so the foreign keys rebuilt at the
        // end find the old names.
        migrationBuilder.RenameColumn(
            name: "ItemId",
            table: "Payments",
            newName: "InvoiceItemId");

        migrationBuilder.RenameIndex(
            name: "IX_Payments_ItemId",
            table: "Payments",
            newName: "IX_Payments_InvoiceItemId");

        migrationBuilder.RenameColumn(
            name: "BackgroundJobId",
            table: "Operation",
            newName: "JobEntryId");

        migrationBuilder.RenameIndex(
            name: "IX_Operation_BackgroundJobId",
            table: "Operation",
            newName: "IX_Operation_JobEntryId");

        migrationBuilder.RenameColumn(
            name: "PreviousBackgroundJobId",
            table: "Jobs",
            newName: "PreviousJobId");

        migrationBuilder.RenameIndex(
            name: "IX_Jobs_PreviousBackgroundJobId",
            table: "Jobs",
            newName: "IX_Jobs_PreviousJobId");

        migrationBuilder.RenameColumn(
            name: "BackgroundJobId",
            table: "CultureSetting",
            newName: "JobEntryId");

        migrationBuilder.RenameIndex(
            name: "IX_CultureSetting_BackgroundJobId",
            table: "CultureSetting",
            newName: "IX_CultureSetting_JobEntryId");

        // This makes GroupId required again with a column default of 0, and CampaignId below gets
        // the same change.
        migrationBuilder.AlterColumn<long>(
            name: "GroupId",
            table: "Invoices",
            type: "INTEGER",
            nullable: false,
            defaultValue: 0L,
            oldClrType: typeof(long),
            oldType: "INTEGER",
            oldNullable: true);

        migrationBuilder.AlterColumn<long>(
            name: "CampaignId",
            table: "Invoices",
            type: "INTEGER",
            nullable: false,
            defaultValue: 0L,
            oldClrType: typeof(long),
            oldType: "INTEGER",
            oldNullable: true);

        // This resets the seeded account with key 1 to its earlier stamp and null dates, so the
        // seed data matches the earlier model.
        migrationBuilder.UpdateData(
            table: "Accounts",
            keyColumn: "Id",
            keyValue: 1L,
            columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
            values: new object[] { "4b7553d7-3491-458a-9c31-1ff980d05dff", null, null, null });

        migrationBuilder.CreateIndex(
            name: "IX_Invoices_CampaignId",
            table: "Invoices",
            column: "CampaignId");

        migrationBuilder.CreateIndex(
            name: "IX_Invoices_GroupId",
            table: "Invoices",
            column: "GroupId");

        // InvoiceId gets an index but is not added here, so the column must already exist in
        // Enrollments.
        migrationBuilder.CreateIndex(
            name: "IX_Enrollments_InvoiceId",
            table: "Enrollments",
            column: "InvoiceId");

        // The index is unique on Number alone, so if two rows share a Number, say building 3 in
        // two schools, creating it fails and the rollback stops.
        migrationBuilder.CreateIndex(
            name: "IX_Building_Number",
            table: "Building",
            column: "Number",
            unique: true);

        migrationBuilder.CreateIndex(
            name: "IX_Building_SchoolId",
            table: "Building",
            column: "SchoolId");

        // Foreign keys are rebuilt last, once every column they use has its earlier name.
        migrationBuilder.AddForeignKey(
            name: "FK_CultureSetting_Jobs_JobEntryId",
            table: "CultureSetting",
            column: "JobEntryId",
            principalTable: "Jobs",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Enrollments_Invoices_InvoiceId",
            table: "Enrollments",
            column: "InvoiceId",
            principalTable: "Invoices",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Invoices_Campaigns_CampaignId",
            table: "Invoices",
            column: "CampaignId",
            principalTable: "Campaigns",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Invoices_Groups_GroupId",
            table: "Invoices",
            column: "GroupId",
            principalTable: "Groups",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Jobs_Jobs_PreviousJobId",
            table: "Jobs",
            column: "PreviousJobId",
            principalTable: "Jobs",
            principalColumn: "Id");

        // Only this key cascades, so deleting a Jobs row also deletes its Operation rows, while
        // the other rebuilt keys use the builder's default action.
        migrationBuilder.AddForeignKey(
            name: "FK_Operation_Jobs_JobEntryId",
            table: "Operation",
            column: "JobEntryId",
            principalTable: "Jobs",
            principalColumn: "Id",
            onDelete: ReferentialAction.Cascade);

        // InvoiceItemId exists only after the rename near the start of this method.
        migrationBuilder.AddForeignKey(
            name: "FK_Payments_InvoiceItems_InvoiceItemId",
            table: "Payments",
            column: "InvoiceItemId",
            principalTable: "InvoiceItems",
            principalColumn: "Id");
    }
}
