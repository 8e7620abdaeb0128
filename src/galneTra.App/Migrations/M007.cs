/*
 * Reverts the database schema to how it stood before this migration, as EF Core's Down step does
 * when a migration is rolled back. Eight foreign keys are dropped first. Then ten tables, seven
 * indexes, the join table's primary key and ten columns are removed. The MembershipSubGroups join
 * table and the Permission grantor column then get their earlier names back, and the primary key
 * is rebuilt under those names. Last, the MembershipAccounts table, two indexes and three foreign
 * keys are recreated.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations
{
    public partial class M007 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go before anything else because later steps drop or rename the columns
            // and tables they tie together; for example, this one sits on AccountBook, whose
            // BankId column is dropped below.
            migrationBuilder.DropForeignKey(
                name: "FK_AccountBook_BankAccount_BankId",
                table: "AccountBook");

            migrationBuilder.DropForeignKey(
                name: "FK_Accounts_Membership_MembershipId",
                table: "Accounts");

            migrationBuilder.DropForeignKey(
                name: "FK_MembershipSubGroups_Membership_MembershipId",
                table: "MembershipSubGroups");

            migrationBuilder.DropForeignKey(
                name: "FK_MembershipSubGroups_Membership_SubId",
                table: "MembershipSubGroups");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_JobAgent_RunnerEntryId",
                table: "Operation");

            migrationBuilder.DropForeignKey(
                name: "FK_Organization_LegalProfile_LegalProfileId",
                table: "Organization");

            migrationBuilder.DropForeignKey(
                name: "FK_Organization_Membership_MembershipId",
                table: "Organization");

            migrationBuilder.DropForeignKey(
                name: "FK_Permission_Membership_GrantorId",
                table: "Permission");

            // Ten tables are removed outright along with any rows they hold, so rolling back
            // discards that data.
            migrationBuilder.DropTable(
                name: "BankAccount");

            migrationBuilder.DropTable(
                name: "DiscountPricing");

            migrationBuilder.DropTable(
                name: "Draft");

            migrationBuilder.DropTable(
                name: "JobAgent");

            migrationBuilder.DropTable(
                name: "LegalProfile");

            migrationBuilder.DropTable(
                name: "PricingAttribute");

            migrationBuilder.DropTable(
                name: "PricingLimit");

            migrationBuilder.DropTable(
                name: "ProceedingStep");

            migrationBuilder.DropTable(
                name: "Discount");

            migrationBuilder.DropTable(
                name: "Pricing");

            // Drops indexes on columns that are removed or renamed further down, such as
            // Organization.LegalProfileId and Organization.MembershipId, taking each index away
            // before its column changes.
            migrationBuilder.DropIndex(
                name: "IX_Permission_GrantorId_MembershipId_Entity_EntityId_Action",
                table: "Permission");

            migrationBuilder.DropIndex(
                name: "IX_Organization_LegalProfileId",
                table: "Organization");

            migrationBuilder.DropIndex(
                name: "IX_Organization_MembershipId",
                table: "Organization");

            migrationBuilder.DropIndex(
                name: "IX_Operation_RunnerEntryId",
                table: "Operation");

            // This Membership index is replaced at the CreateIndex below by one over the same
            // three columns in another order. Column order decides which lookups an index can
            // serve: the restored one can seek on EntityId alone, and this one on Entity alone.
            migrationBuilder.DropIndex(
                name: "IX_Membership_Entity_Action_EntityId",
                table: "Membership");

            migrationBuilder.DropIndex(
                name: "IX_Accounts_MembershipId",
                table: "Accounts");

            migrationBuilder.DropIndex(
                name: "IX_AccountBook_BankId",
                table: "AccountBook");

            // The join table's composite key is dropped before its table and SubId column are
            // renamed, and it is re-added afterwards under the new names.
            migrationBuilder.DropPrimaryKey(
                name: "PK_MembershipSubGroups",
                table: "MembershipSubGroups");

            // Six columns sharing the PaystackDetails_ prefix leave Payment together, and whatever
            // values they held are discarded.
            migrationBuilder.DropColumn(
                name: "PaystackDetails_AuthorizationCode",
                table: "Payment");

            migrationBuilder.DropColumn(
                name: "PaystackDetails_Channel",
                table: "Payment");

            migrationBuilder.DropColumn(
                name: "PaystackDetails_Id",
                table: "Payment");

            migrationBuilder.DropColumn(
                name: "PaystackDetails_Provider",
                table: "Payment");

            migrationBuilder.DropColumn(
                name: "PaystackDetails_Reference",
                table: "Payment");

            migrationBuilder.DropColumn(
                name: "PaystackDetails_SubaccountCode",
                table: "Payment");

            // With their indexes and foreign keys already gone, these four link columns can now be
            // removed.
            migrationBuilder.DropColumn(
                name: "LegalProfileId",
                table: "Organization");

            migrationBuilder.DropColumn(
                name: "MembershipId",
                table: "Organization");

            migrationBuilder.DropColumn(
                name: "MembershipId",
                table: "Accounts");

            migrationBuilder.DropColumn(
                name: "BankId",
                table: "AccountBook");

            // The renames must come before the AddPrimaryKey and AddForeignKey calls below,
            // because those calls refer to the table and its columns by their restored names.
            migrationBuilder.RenameTable(
                name: "MembershipSubGroups",
                newName: "MembershipMemberships");

            // Permission's GrantorId takes back the OrganizationId name. The foreign key restored
            // at the end points it at Organization rather than Membership.
            migrationBuilder.RenameColumn(
                name: "GrantorId",
                table: "Permission",
                newName: "OrganizationId");

            // Renames the surviving Permission index so its name matches the renamed column. Only
            // the name changes; the indexed columns stay as they are.
            migrationBuilder.RenameIndex(
                name: "IX_Permission_GrantorId_Entity_EntityId_Action",
                table: "Permission",
                newName: "IX_Permission_OrganizationId_Entity_EntityId_Action");

            // SubId becomes MembershipsId, so the two link columns read MembershipId and
            // MembershipsId, the names the restored primary key and foreign keys expect.
            migrationBuilder.RenameColumn(
                name: "SubId",
                table: "MembershipMemberships",
                newName: "MembershipsId");

            migrationBuilder.RenameIndex(
                name: "IX_MembershipSubGroups_SubId",
                table: "MembershipMemberships",
                newName: "IX_MembershipMemberships_MembershipsId");

            // The key spans both columns, so a given pair, say membership 3 linked to membership
            // 8, can be stored only once, while 3 may still pair with many other memberships.
            migrationBuilder.AddPrimaryKey(
                name: "PK_MembershipMemberships",
                table: "MembershipMemberships",
                columns: new[] { "MembershipId", "MembershipsId" });

            // Both columns are non-null 64-bit integers. The constraints block is empty, so this
            // table gets no key or foreign key constraints in this step.
            migrationBuilder.CreateTable(
                name: "MembershipAccounts",
                columns: table => new
                {
                    MembershipId = table.Column<long>(type: "INTEGER", nullable: false),
                    AccountId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                });

            migrationBuilder.CreateIndex(
                name: "IX_Membership_EntityId_Entity_Action",
                table: "Membership",
                columns: new[] { "EntityId", "Entity", "Action" });

            // Indexes MembershipId so that fetching one membership's account links does not
            // require a scan of the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_MembershipAccounts_MembershipId",
                table: "MembershipAccounts",
                column: "MembershipId");

            // Cascade means that deleting a Membership row also deletes its link rows, on either
            // side of the join, here and in the next key.
            migrationBuilder.AddForeignKey(
                name: "FK_MembershipMemberships_Membership_MembershipId",
                table: "MembershipMemberships",
                column: "MembershipId",
                principalTable: "Membership",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_MembershipMemberships_Membership_MembershipsId",
                table: "MembershipMemberships",
                column: "MembershipsId",
                principalTable: "Membership",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // No onDelete is given, so this key takes the builder's default of NoAction, and
            // deleting an Organization is not cascaded to the Permission rows that reference it.
            migrationBuilder.AddForeignKey(
                name: "FK_Permission_Organization_OrganizationId",
                table: "Permission",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id");
        }
    }
}
