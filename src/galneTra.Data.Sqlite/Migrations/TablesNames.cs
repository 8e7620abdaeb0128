/*
 * Renames the tables Classe and GroupInvoice to Classes and GroupBillingPlan, and renames
 * ParamItem's Position column to ListingOrder; Up applies the change and Down reverts it step for
 * step. Both directions follow the same sequence. First every foreign key whose name or target
 * carries the outgoing table name is dropped, then the two primary keys. Next the tables, the
 * column and the indexes are renamed, and finally the keys and links are recreated under names
 * built from the incoming table names. The order matters because each later call names the tables
 * as they stand after the earlier calls, and no column values are set anywhere.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20230402200333_TablesNames")]
    public partial class TablesNames : Migration
    {
        /// <summary>
        /// Applies the rename by dropping constraints, renaming tables and indexes, and rebuilding
        /// the constraints, in that order.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The three Accounts links record who created, deleted and edited a row. All six
            // Classe links are dropped first because their names carry the old table name and
            // would no longer match once the table is renamed.
            migrationBuilder.DropForeignKey("FK_Classe_Accounts_CreatedBy", "Classe");

            migrationBuilder.DropForeignKey("FK_Classe_Accounts_DeletedBy", "Classe");

            migrationBuilder.DropForeignKey("FK_Classe_Accounts_EditedBy", "Classe");

            migrationBuilder.DropForeignKey("FK_Classe_Activities_ActivityId", "Classe");

            migrationBuilder.DropForeignKey("FK_Classe_Campaigns_CampaignId", "Classe");

            migrationBuilder.DropForeignKey("FK_Classe_Disciplines_DisciplineId", "Classe");

            // Enrollments itself is not renamed, but its link points at GroupInvoice and is named
            // after it. It must be dropped before that table is renamed, and it is re-added
            // against GroupBillingPlan further down.
            migrationBuilder.DropForeignKey("FK_Enrollments_GroupInvoice_BillingPlanId", "Enrollments");

            // The GroupInvoice links cover the same three audit columns as Classe, plus
            // CampaignId, GroupId and PlanId.
            migrationBuilder.DropForeignKey("FK_GroupInvoice_Accounts_CreatedBy", "GroupInvoice");

            migrationBuilder.DropForeignKey("FK_GroupInvoice_Accounts_DeletedBy", "GroupInvoice");

            migrationBuilder.DropForeignKey("FK_GroupInvoice_Accounts_EditedBy", "GroupInvoice");

            migrationBuilder.DropForeignKey("FK_GroupInvoice_Campaigns_CampaignId", "GroupInvoice");

            migrationBuilder.DropForeignKey("FK_GroupInvoice_Groups_GroupId", "GroupInvoice");

            // PlanId points at Invoices. This link is dropped only so it can be recreated under a
            // name that starts with the new table name.
            migrationBuilder.DropForeignKey("FK_GroupInvoice_Invoices_PlanId", "GroupInvoice");

            // Primary keys are dropped after the links that may depend on them, such as the
            // Enrollments link to GroupInvoice.Id. They are also dropped before the rename, so
            // they can be re-added as PK_GroupBillingPlan and PK_Classes.
            migrationBuilder.DropPrimaryKey("PK_GroupInvoice", "GroupInvoice");

            migrationBuilder.DropPrimaryKey("PK_Classe", "Classe");

            // From here on the table exists only as GroupBillingPlan, which is why every later
            // call in Up passes that name.
            migrationBuilder.RenameTable(
                name: "GroupInvoice",
                newName: "GroupBillingPlan");

            migrationBuilder.RenameTable(
                name: "Classe",
                newName: "Classes");

            // This rename is independent of the two tables, since no key or index in this
            // migration involves ParamItem. Only code and queries that still use the name Position
            // are affected.
            migrationBuilder.RenameColumn(
                name: "Position",
                table: "ParamItem",
                newName: "ListingOrder");

            // Index renames must come after the table renames because each call passes the table's
            // new name. The indexed columns stay the same; only the index name changes to follow
            // the IX_Table_Column pattern used throughout.
            migrationBuilder.RenameIndex(
                name: "IX_GroupInvoice_PlanId",
                table: "GroupBillingPlan",
                newName: "IX_GroupBillingPlan_PlanId");

            migrationBuilder.RenameIndex(
                name: "IX_GroupInvoice_GroupId",
                table: "GroupBillingPlan",
                newName: "IX_GroupBillingPlan_GroupId");

            migrationBuilder.RenameIndex(
                name: "IX_GroupInvoice_EditedBy",
                table: "GroupBillingPlan",
                newName: "IX_GroupBillingPlan_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_GroupInvoice_DeletedBy",
                table: "GroupBillingPlan",
                newName: "IX_GroupBillingPlan_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_GroupInvoice_CreatedBy",
                table: "GroupBillingPlan",
                newName: "IX_GroupBillingPlan_CreatedBy");

            migrationBuilder.RenameIndex(
                name: "IX_GroupInvoice_CampaignId",
                table: "GroupBillingPlan",
                newName: "IX_GroupBillingPlan_CampaignId");

            // Classes carries indexes on the same three audit columns plus ActivityId, CampaignId
            // and DisciplineId, matching the six links recreated below.
            migrationBuilder.RenameIndex(
                name: "IX_Classe_EditedBy",
                table: "Classes",
                newName: "IX_Classes_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Classe_DisciplineId",
                table: "Classes",
                newName: "IX_Classes_DisciplineId");

            migrationBuilder.RenameIndex(
                name: "IX_Classe_DeletedBy",
                table: "Classes",
                newName: "IX_Classes_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Classe_CreatedBy",
                table: "Classes",
                newName: "IX_Classes_CreatedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Classe_CampaignId",
                table: "Classes",
                newName: "IX_Classes_CampaignId");

            migrationBuilder.RenameIndex(
                name: "IX_Classe_ActivityId",
                table: "Classes",
                newName: "IX_Classes_ActivityId");

            // Both keys are on the single column Id, as before they were dropped. They must exist
            // before the Enrollments link that references GroupBillingPlan.Id is added.
            migrationBuilder.AddPrimaryKey("PK_GroupBillingPlan", "GroupBillingPlan", "Id");

            migrationBuilder.AddPrimaryKey("PK_Classes", "Classes", "Id");

            // No onDelete action is passed for any link recreated in this migration, so none of
            // them cascades a deletion from Accounts or the other referenced tables.
            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Accounts_CreatedBy",
                table: "Classes",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Accounts_DeletedBy",
                table: "Classes",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Accounts_EditedBy",
                table: "Classes",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Activities_ActivityId",
                table: "Classes",
                column: "ActivityId",
                principalTable: "Activities",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Campaigns_CampaignId",
                table: "Classes",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classes_Disciplines_DisciplineId",
                table: "Classes",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id");

            // The dependent column is still BillingPlanId. Only the principal table name and the
            // link name change, so existing enrollment values still refer to the same Id values in
            // the renamed table.
            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_GroupBillingPlan_BillingPlanId",
                table: "Enrollments",
                column: "BillingPlanId",
                principalTable: "GroupBillingPlan",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Accounts_CreatedBy",
                table: "GroupBillingPlan",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Accounts_DeletedBy",
                table: "GroupBillingPlan",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Accounts_EditedBy",
                table: "GroupBillingPlan",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Campaigns_CampaignId",
                table: "GroupBillingPlan",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Groups_GroupId",
                table: "GroupBillingPlan",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id");

            // This is the last step of Up. After it, every constraint dropped at the start exists
            // again under a name that matches its renamed table.
            migrationBuilder.AddForeignKey(
                name: "FK_GroupBillingPlan_Invoices_PlanId",
                table: "GroupBillingPlan",
                column: "PlanId",
                principalTable: "Invoices",
                principalColumn: "Id");
        }

        /// <summary>
        /// Reverses Up in mirrored order: it drops the links named after the new tables, drops both
        /// primary keys, renames everything back, then recreates the keys and links under the old
        /// names. Running it after Up restores the names, columns and links that existed before
        /// this migration.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The Classes links are dropped first because their names embed Classes and must be
            // replaced by names that embed Classe.
            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Accounts_CreatedBy",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Accounts_DeletedBy",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Accounts_EditedBy",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Activities_ActivityId",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Campaigns_CampaignId",
                table: "Classes");

            migrationBuilder.DropForeignKey(
                name: "FK_Classes_Disciplines_DisciplineId",
                table: "Classes");

            // This link must be dropped before GroupBillingPlan is renamed back, for the same
            // reason the GroupInvoice link was dropped early in Up.
            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_GroupBillingPlan_BillingPlanId",
                table: "Enrollments");

            // The GroupBillingPlan links, including the PlanId link to Invoices, are dropped so
            // they can return under GroupInvoice names.
            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Accounts_CreatedBy",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Accounts_DeletedBy",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Accounts_EditedBy",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Campaigns_CampaignId",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Groups_GroupId",
                table: "GroupBillingPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_GroupBillingPlan_Invoices_PlanId",
                table: "GroupBillingPlan");

            // Both keys go before the renames so they can be re-added as PK_GroupInvoice and
            // PK_Classe, matching the restored table names.
            migrationBuilder.DropPrimaryKey(
                name: "PK_GroupBillingPlan",
                table: "GroupBillingPlan");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Classes",
                table: "Classes");

            // After this rename the later calls refer to GroupInvoice and Classe, so the index
            // renames below pass the old table names.
            migrationBuilder.RenameTable(
                name: "GroupBillingPlan",
                newName: "GroupInvoice");

            migrationBuilder.RenameTable(
                name: "Classes",
                newName: "Classe");

            // This restores the column name Position. No constraint in this migration depends on
            // it.
            migrationBuilder.RenameColumn(
                name: "ListingOrder",
                table: "ParamItem",
                newName: "Position");

            // Each index goes back to its IX_GroupInvoice or IX_Classe name on the same columns,
            // passing the table name as it stands after the rename above.
            migrationBuilder.RenameIndex(
                name: "IX_GroupBillingPlan_PlanId",
                table: "GroupInvoice",
                newName: "IX_GroupInvoice_PlanId");

            migrationBuilder.RenameIndex(
                name: "IX_GroupBillingPlan_GroupId",
                table: "GroupInvoice",
                newName: "IX_GroupInvoice_GroupId");

            migrationBuilder.RenameIndex(
                name: "IX_GroupBillingPlan_EditedBy",
                table: "GroupInvoice",
                newName: "IX_GroupInvoice_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_GroupBillingPlan_DeletedBy",
                table: "GroupInvoice",
                newName: "IX_GroupInvoice_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_GroupBillingPlan_CreatedBy",
                table: "GroupInvoice",
                newName: "IX_GroupInvoice_CreatedBy");

            migrationBuilder.RenameIndex(
                name: "IX_GroupBillingPlan_CampaignId",
                table: "GroupInvoice",
                newName: "IX_GroupInvoice_CampaignId");

            migrationBuilder.RenameIndex(
                name: "IX_Classes_EditedBy",
                table: "Classe",
                newName: "IX_Classe_EditedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Classes_DisciplineId",
                table: "Classe",
                newName: "IX_Classe_DisciplineId");

            migrationBuilder.RenameIndex(
                name: "IX_Classes_DeletedBy",
                table: "Classe",
                newName: "IX_Classe_DeletedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Classes_CreatedBy",
                table: "Classe",
                newName: "IX_Classe_CreatedBy");

            migrationBuilder.RenameIndex(
                name: "IX_Classes_CampaignId",
                table: "Classe",
                newName: "IX_Classe_CampaignId");

            migrationBuilder.RenameIndex(
                name: "IX_Classes_ActivityId",
                table: "Classe",
                newName: "IX_Classe_ActivityId");

            // Keys come back before links, so that the Enrollments link re-added below can
            // reference GroupInvoice.Id.
            migrationBuilder.AddPrimaryKey("PK_GroupInvoice", "GroupInvoice", "Id");

            migrationBuilder.AddPrimaryKey("PK_Classe", "Classe", "Id");

            // These links match the ones dropped at the start of Up, again with no delete action
            // given.
            migrationBuilder.AddForeignKey(
                name: "FK_Classe_Accounts_CreatedBy",
                table: "Classe",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classe_Accounts_DeletedBy",
                table: "Classe",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classe_Accounts_EditedBy",
                table: "Classe",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classe_Activities_ActivityId",
                table: "Classe",
                column: "ActivityId",
                principalTable: "Activities",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classe_Campaigns_CampaignId",
                table: "Classe",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Classe_Disciplines_DisciplineId",
                table: "Classe",
                column: "DisciplineId",
                principalTable: "Disciplines",
                principalColumn: "Id");

            // This points the Enrollments link on BillingPlanId back at GroupInvoice under its old
            // name.
            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_GroupInvoice_BillingPlanId",
                table: "Enrollments",
                column: "BillingPlanId",
                principalTable: "GroupInvoice",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupInvoice_Accounts_CreatedBy",
                table: "GroupInvoice",
                column: "CreatedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupInvoice_Accounts_DeletedBy",
                table: "GroupInvoice",
                column: "DeletedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupInvoice_Accounts_EditedBy",
                table: "GroupInvoice",
                column: "EditedBy",
                principalTable: "Accounts",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupInvoice_Campaigns_CampaignId",
                table: "GroupInvoice",
                column: "CampaignId",
                principalTable: "Campaigns",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_GroupInvoice_Groups_GroupId",
                table: "GroupInvoice",
                column: "GroupId",
                principalTable: "Groups",
                principalColumn: "Id");

            // This completes the restore: GroupInvoice again has all six links it had before Up
            // ran, ending with PlanId referencing Invoices.
            migrationBuilder.AddForeignKey(
                name: "FK_GroupInvoice_Invoices_PlanId",
                table: "GroupInvoice",
                column: "PlanId",
                principalTable: "Invoices",
                principalColumn: "Id");
        }
    }
}
