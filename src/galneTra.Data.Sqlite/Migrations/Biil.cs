/*
 * Moves invoices from referring to a school and a group to referring to a campaign, and removes
 * the campaign link from group billing plans. Up drops the old foreign keys first, then their
 * indexes and columns, then indexes and links the invoice campaign column. Up never adds
 * Invoices.CampaignId, so that column must already exist before it runs. Down undoes each step in
 * reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20230409155213_Biil")]
    public partial class Biil : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign keys go first because the columns they constrain are dropped further
            // down.
            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Campaigns_CampaignId",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoices_Schools_SchoolId",
                table: "Invoices");

            migrationBuilder.DropIndex(
                name: "IX_Invoices_SchoolId",
                table: "Invoices");

            migrationBuilder.DropIndex(
                name: "IX_GroupBillingPlan_CampaignId",
                table: "GroupBillingPlan");

            // Dropping a column discards its values, so the group and school of every existing
            // invoice are lost here.
            migrationBuilder.DropColumn(
                name: "GroupId",
                table: "Invoices");

            migrationBuilder.DropColumn(
                name: "SchoolId",
                table: "Invoices");

            migrationBuilder.DropColumn(
                name: "CampaignId",
                table: "GroupBillingPlan");

            // The index is created before the foreign key that uses the same column.
            migrationBuilder.CreateIndex(
                name: "IX_Invoices_CampaignId",
                table: "Invoices",
                column: "CampaignId");

            // With NoAction, deleting a campaign that invoices still reference is not cascaded to
            // those invoices.
            migrationBuilder.AddForeignKey(
                name: "FK_Invoices_Campaigns_CampaignId",
                table: "Invoices",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The invoice campaign key and index are removed before the old columns come back.
            migrationBuilder.DropForeignKey(
                name: "FK_Invoices_Campaigns_CampaignId",
                table: "Invoices");

            migrationBuilder.DropIndex(
                name: "IX_Invoices_CampaignId",
                table: "Invoices");

            // GroupId and SchoolId return as nullable because Up threw away their values, so every
            // existing invoice gets null in both.
            migrationBuilder.AddColumn<long>(
                name: "GroupId",
                table: "Invoices",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "SchoolId",
                table: "Invoices",
                type: "INTEGER",
                nullable: true);

            // The column is non-nullable, so every existing plan row is filled with the default
            // value.
            migrationBuilder.AddColumn<long>(
                name: "CampaignId",
                table: "GroupBillingPlan",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.CreateIndex(
                name: "IX_Invoices_SchoolId",
                table: "Invoices",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_GroupBillingPlan_CampaignId",
                table: "GroupBillingPlan",
                column: "CampaignId");

            // Foreign keys are added last, once their columns and indexes exist.
            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Campaigns_CampaignId",
                table: "GroupBillingPlan",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Invoices_Schools_SchoolId",
                table: "Invoices",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }
    }
}
