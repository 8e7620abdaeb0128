/*
 * Moves the campaign link from GroupPaymentPlan to PaymentPlan and adds disable tracking to Staff.
 * Up drops the group plan's CampaignId with its key and index. It then adds a nullable CampaignId
 * to PaymentPlan and nullable DisabledBy and DisabledOn columns to Staff, and indexes and links
 * the two new reference columns. Down reverses these steps and puts back a required CampaignId on
 * GroupPaymentPlan.
 */
#pragma warning disable CS1591

namespace galneTra.App.Migrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using galneTra.Data;

    /// <inheritdoc />
    [DbContext(typeof(Db))]
    [Migration("20251006155523_M004")]
    public partial class M004 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key goes first, then the index, then the column, because each of the
            // first two depends on the column being dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_GroupPaymentPlan_Campaign_CampaignId",
                table: "GroupPaymentPlan");

            migrationBuilder.DropIndex(
                name: "IX_GroupPaymentPlan_CampaignId",
                table: "GroupPaymentPlan");

            migrationBuilder.DropColumn(
                name: "CampaignId",
                table: "GroupPaymentPlan");

            // Nullable, so existing staff rows need no value; its key to Accounts is added only
            // after the column and its index exist.
            migrationBuilder.AddColumn<long>(
                name: "DisabledBy",
                table: "Staff",
                type: "INTEGER",
                nullable: true);

            // DisabledOn is a nullable BIGINT with no index or key.
            migrationBuilder.AddColumn<long>(
                name: "DisabledOn",
                table: "Staff",
                type: "BIGINT",
                nullable: true);

            // Nullable, so existing payment plans start with no campaign; no values are copied
            // from the dropped GroupPaymentPlan column.
            migrationBuilder.AddColumn<long>(
                name: "CampaignId",
                table: "PaymentPlan",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Staff_DisabledBy",
                table: "Staff",
                column: "DisabledBy");

            migrationBuilder.CreateIndex(
                name: "IX_PaymentPlan_CampaignId",
                table: "PaymentPlan",
                column: "CampaignId");

            // No delete action is given here, while the group plan key restored in Down cascades.
            migrationBuilder.AddForeignKey(
                name: "FK_PaymentPlan_Campaign_CampaignId",
                table: "PaymentPlan",
                column: "CampaignId",
                principalTable: "Campaign",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Staff_Accounts_DisabledBy",
                table: "Staff",
                column: "DisabledBy",
                principalTable: "Accounts",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Undoes Up in reverse order: keys first, then indexes, then columns, so nothing still
            // refers to a column when it is dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_PaymentPlan_Campaign_CampaignId",
                table: "PaymentPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_Staff_Accounts_DisabledBy",
                table: "Staff");

            migrationBuilder.DropIndex(
                name: "IX_Staff_DisabledBy",
                table: "Staff");

            migrationBuilder.DropIndex(
                name: "IX_PaymentPlan_CampaignId",
                table: "PaymentPlan");

            migrationBuilder.DropColumn(
                name: "DisabledBy",
                table: "Staff");

            migrationBuilder.DropColumn(
                name: "DisabledOn",
                table: "Staff");

            migrationBuilder.DropColumn(
                name: "CampaignId",
                table: "PaymentPlan");

            // Required with default 0, so every existing group plan row gets CampaignId 0 before
            // the key is added below; links dropped in Up are not recovered.
            migrationBuilder.AddColumn<long>(
                name: "CampaignId",
                table: "GroupPaymentPlan",
                type: "INTEGER",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.CreateIndex(
                name: "IX_GroupPaymentPlan_CampaignId",
                table: "GroupPaymentPlan",
                column: "CampaignId");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupPaymentPlan_Campaign_CampaignId",
                table: "GroupPaymentPlan",
                column: "CampaignId",
                principalTable: "Campaign",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
