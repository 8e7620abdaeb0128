/*
 * Renames the invoice-link columns on GroupInvoice and Enrollments to PlanId and BillingPlanId and
 * renames their indexes to match, keeping the stored values. Up drops the two foreign keys first,
 * does the renames, then adds the keys back under names built from the new columns. Down runs the
 * same sequence back to the earlier names. The Migration attribute id is what EF Core records to
 * know whether this step has been applied.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20230402200033_VoicngX")]
    public partial class VoicngX : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both foreign keys are dropped before any rename because their names embed the old
            // column names, so they are recreated afterwards to match.
            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_GroupInvoice_GroupInvoiceId",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupInvoice_Invoices_InvoiceId",
                table: "GroupInvoice");

            // Renaming keeps the column's existing values, so each group billing row still refers
            // to the same Invoices row.
            migrationBuilder.RenameColumn(
                name: "InvoiceId",
                table: "GroupInvoice",
                newName: "PlanId");

            // Index names follow the IX_Table_Column pattern, so each column rename is paired with
            // an index rename.
            migrationBuilder.RenameIndex(
                name: "IX_GroupInvoice_InvoiceId",
                table: "GroupInvoice",
                newName: "IX_GroupInvoice_PlanId");

            migrationBuilder.RenameColumn(
                name: "GroupInvoiceId",
                table: "Enrollments",
                newName: "BillingPlanId");

            migrationBuilder.RenameIndex(
                name: "IX_Enrollments_GroupInvoiceId",
                table: "Enrollments",
                newName: "IX_Enrollments_BillingPlanId");

            // No delete action is given, so the AddForeignKey default of no referential action
            // applies. Both keys point at the Id column of their principal table.
            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_GroupInvoice_BillingPlanId",
                table: "Enrollments",
                column: "BillingPlanId",
                principalTable: "GroupInvoice",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupInvoice_Invoices_PlanId",
                table: "GroupInvoice",
                column: "PlanId",
                principalTable: "Invoices",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down mirrors Up step for step: drop the keys carrying the new names, rename back,
            // then recreate the keys under their earlier names.
            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_GroupInvoice_BillingPlanId",
                table: "Enrollments");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupInvoice_Invoices_PlanId",
                table: "GroupInvoice");

            migrationBuilder.RenameColumn(
                name: "PlanId",
                table: "GroupInvoice",
                newName: "InvoiceId");

            migrationBuilder.RenameIndex(
                name: "IX_GroupInvoice_PlanId",
                table: "GroupInvoice",
                newName: "IX_GroupInvoice_InvoiceId");

            migrationBuilder.RenameColumn(
                name: "BillingPlanId",
                table: "Enrollments",
                newName: "GroupInvoiceId");

            migrationBuilder.RenameIndex(
                name: "IX_Enrollments_BillingPlanId",
                table: "Enrollments",
                newName: "IX_Enrollments_GroupInvoiceId");

            // These names must equal the ones Up drops at its start, so that applying and then
            // reverting leaves the same constraint names.
            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_GroupInvoice_GroupInvoiceId",
                table: "Enrollments",
                column: "GroupInvoiceId",
                principalTable: "GroupInvoice",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupInvoice_Invoices_InvoiceId",
                table: "GroupInvoice",
                column: "InvoiceId",
                principalTable: "Invoices",
                principalColumn: "Id");
        }
    }
}
