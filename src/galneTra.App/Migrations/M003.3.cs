/*
 * Reverts the M003 schema change when Entity Framework Core rolls this migration back, reshaping
 * the SQLite tables into their earlier form. Constraints and indexes that depend on columns about
 * to change are dropped first. Columns are then renamed, removed or re-added, and one seeded value
 * is reset. Indexes and foreign keys are created last, once every column they reference exists.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations;

public partial class M003 : Migration
{
    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Both Organization foreign keys go first because their OrganizationId columns are renamed
        // further down, and a constraint cannot outlive the name it points at.
        migrationBuilder.DropForeignKey(
            name: "FK_Campaign_Organization_OrganizationId",
            table: "Campaign");

        migrationBuilder.DropForeignKey(
            name: "FK_Section_Organization_OrganizationId",
            table: "Section");

        // Dropping RuleSetting removes its rows along with the table.
        migrationBuilder.DropTable(
            name: "RuleSetting");

        // Both Section indexes are removed before their columns change: IX_Section_Number covers
        // the Number column dropped below, and the other covers OrganizationId, which is renamed.
        migrationBuilder.DropIndex(
            name: "IX_Section_Number",
            table: "Section");

        migrationBuilder.DropIndex(
            name: "IX_Section_OrganizationId_Name",
            table: "Section");

        // Dropping Category and Weight discards their stored values, and the later AddColumn calls
        // do not bring them back.
        migrationBuilder.DropColumn(
            name: "Category",
            table: "Term");

        migrationBuilder.DropColumn(
            name: "Weight",
            table: "Term");

        migrationBuilder.DropColumn(
            name: "Number",
            table: "Section");

        // The renamed SchoolId is what the new IX_Section_SchoolId index and the
        // FK_Section_School_SchoolId key refer to.
        migrationBuilder.RenameColumn(
            name: "OrganizationId",
            table: "Section",
            newName: "SchoolId");

        migrationBuilder.RenameColumn(
            name: "Weight",
            table: "Mark",
            newName: "Coefficient");

        migrationBuilder.RenameColumn(
            name: "Weight",
            table: "Course",
            newName: "Coefficient");

        migrationBuilder.RenameColumn(
            name: "OrganizationId",
            table: "Campaign",
            newName: "SchoolId");

        // The index is renamed only after its column, so its name matches the SchoolId column it
        // now covers.
        migrationBuilder.RenameIndex(
            name: "IX_Campaign_OrganizationId",
            table: "Campaign",
            newName: "IX_Campaign_SchoolId");

        migrationBuilder.RenameColumn(
            name: "Weight",
            table: "Activity",
            newName: "Coefficient");

        // Existing Term rows need a value in these non-nullable columns, so Coefficient becomes 0
        // and TermType an empty string in each of them.
        migrationBuilder.AddColumn<int>(
            name: "Coefficient",
            table: "Term",
            type: "INTEGER",
            nullable: false,
            defaultValue: 0);

        migrationBuilder.AddColumn<string>(
            name: "TermType",
            table: "Term",
            type: "TEXT",
            nullable: false,
            defaultValue: "");

        // The column is nullable, so existing PaymentPlan rows get null, which the foreign key
        // added later accepts.
        migrationBuilder.AddColumn<long>(
            name: "CampaignId",
            table: "PaymentPlan",
            type: "INTEGER",
            nullable: true);

        // Only the annotation changes here: Id keeps its INTEGER type and non-null rule and
        // regains SQLite autoincrement.
        migrationBuilder.AlterColumn<long>(
            name: "Id",
            table: "EnrollmentSetting",
            type: "INTEGER",
            nullable: false,
            oldClrType: typeof(long),
            oldType: "INTEGER")
            .Annotation("Sqlite:Autoincrement", true);

        // The four Campaign window columns are nullable BIGINT values, so every existing campaign
        // starts with all four empty.
        migrationBuilder.AddColumn<long>(
            name: "AdmissionEnd",
            table: "Campaign",
            type: "BIGINT",
            nullable: true);

        migrationBuilder.AddColumn<long>(
            name: "AdmissionStart",
            table: "Campaign",
            type: "BIGINT",
            nullable: true);

        migrationBuilder.AddColumn<long>(
            name: "EnrollmentEnd",
            table: "Campaign",
            type: "BIGINT",
            nullable: true);

        migrationBuilder.AddColumn<long>(
            name: "EnrollmentStart",
            table: "Campaign",
            type: "BIGINT",
            nullable: true);

        migrationBuilder.AddColumn<long>(
            name: "CampaignId",
            table: "Availability",
            type: "INTEGER",
            nullable: true);

        // Resets the ConcurrencyStamp on the seeded Accounts row with Id 1 to this fixed value.
        migrationBuilder.UpdateData(
            table: "Accounts",
            keyColumn: "Id",
            keyValue: 1L,
            column: "ConcurrencyStamp",
            value: "17e14c1e-2220-4218-892f-3d57c768791b");

        migrationBuilder.CreateIndex(
            name: "IX_Section_SchoolId",
            table: "Section",
            column: "SchoolId");

        migrationBuilder.CreateIndex(
            name: "IX_PaymentPlan_CampaignId",
            table: "PaymentPlan",
            column: "CampaignId");

        migrationBuilder.CreateIndex(
            name: "IX_Availability_CampaignId",
            table: "Availability",
            column: "CampaignId");

        // No onDelete is passed to these foreign keys, so each one uses the provider's default
        // delete behavior.
        migrationBuilder.AddForeignKey(
            name: "FK_Availability_Campaign_CampaignId",
            table: "Availability",
            column: "CampaignId",
            principalTable: "Campaign",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_Campaign_School_SchoolId",
            table: "Campaign",
            column: "SchoolId",
            principalTable: "School",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_PaymentPlan_Campaign_CampaignId",
            table: "PaymentPlan",
            column: "CampaignId",
            principalTable: "Campaign",
            principalColumn: "Id");

        // This key relies on the SchoolId rename and the IX_Section_SchoolId index created above,
        // so it has to stay after both.
        migrationBuilder.AddForeignKey(
            name: "FK_Section_School_SchoolId",
            table: "Section",
            column: "SchoolId",
            principalTable: "School",
            principalColumn: "Id");
    }
}
