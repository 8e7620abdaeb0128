/*
 * Reshapes an SQLite schema in one forward migration step. Links to School become links to
 * Organization, and Campaign loses its admission and enrollment date columns and its links from
 * Availability and PaymentPlan. Coefficient becomes Weight, and a new RuleSetting table is
 * created. Up runs its steps strictly in order: foreign keys come off first, then their indexes
 * and columns, then renames and additions, and the new Organization keys go on last, onto the
 * renamed columns. Each call only records an operation on migrationBuilder, and the migrations
 * runner applies the recorded operations in sequence.
 */
using galneTra.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    public partial class M003 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first so that the later index and column drops are not
            // blocked by a constraint that still refers to them. The two School keys go because
            // their columns are renamed and get new keys at the end.
            migrationBuilder.DropForeignKey(
                name: "FK_Availability_Campaign_CampaignId",
                table: "Availability");

            migrationBuilder.DropForeignKey(
                name: "FK_Campaign_School_SchoolId",
                table: "Campaign");

            migrationBuilder.DropForeignKey(
                name: "FK_PaymentPlan_Campaign_CampaignId",
                table: "PaymentPlan");

            migrationBuilder.DropForeignKey(
                name: "FK_Section_School_SchoolId",
                table: "Section");

            // No single-column index on Section.OrganizationId is recreated. Lookups on that
            // column rely on the composite OrganizationId and Name index created further down,
            // whose leading column it is.
            migrationBuilder.DropIndex(
                name: "IX_Section_SchoolId",
                table: "Section");

            migrationBuilder.DropIndex(
                name: "IX_PaymentPlan_CampaignId",
                table: "PaymentPlan");

            migrationBuilder.DropIndex(
                name: "IX_Availability_CampaignId",
                table: "Availability");

            // Term's Coefficient and TermType are dropped, not renamed. Their values are not
            // carried into the Weight and Category columns added below, which start as NULL for
            // every existing Term row.
            migrationBuilder.DropColumn(
                name: "Coefficient",
                table: "Term");

            migrationBuilder.DropColumn(
                name: "TermType",
                table: "Term");

            migrationBuilder.DropColumn(
                name: "CampaignId",
                table: "PaymentPlan");

            // The four admission and enrollment date columns are removed along with their data,
            // and no step here copies them anywhere else.
            migrationBuilder.DropColumn(
                name: "AdmissionEnd",
                table: "Campaign");

            migrationBuilder.DropColumn(
                name: "AdmissionStart",
                table: "Campaign");

            migrationBuilder.DropColumn(
                name: "EnrollmentEnd",
                table: "Campaign");

            migrationBuilder.DropColumn(
                name: "EnrollmentStart",
                table: "Campaign");

            migrationBuilder.DropColumn(
                name: "CampaignId",
                table: "Availability");

            // A rename keeps each row's stored value, so every Section keeps its old id number,
            // now read as an organization id. The key added at the end points these values at
            // Organization.Id.
            migrationBuilder.RenameColumn(
                name: "SchoolId",
                table: "Section",
                newName: "OrganizationId");

            // Unlike Term, Mark, Course and Activity rename Coefficient to Weight, so their stored
            // values carry over unchanged.
            migrationBuilder.RenameColumn(
                name: "Coefficient",
                table: "Mark",
                newName: "Weight");

            migrationBuilder.RenameColumn(
                name: "Coefficient",
                table: "Course",
                newName: "Weight");

            migrationBuilder.RenameColumn(
                name: "SchoolId",
                table: "Campaign",
                newName: "OrganizationId");

            // Campaign's existing index is renamed to match its renamed column, so it is kept
            // rather than dropped and rebuilt.
            migrationBuilder.RenameIndex(
                name: "IX_Campaign_SchoolId",
                table: "Campaign",
                newName: "IX_Campaign_OrganizationId");

            migrationBuilder.RenameColumn(
                name: "Coefficient",
                table: "Activity",
                newName: "Weight");

            // Category and Weight are nullable, which lets existing Term rows stay without any
            // default value.
            migrationBuilder.AddColumn<string>(
                name: "Category",
                table: "Term",
                type: "TEXT",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "Weight",
                table: "Term",
                type: "INTEGER",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Number",
                table: "Section",
                type: "TEXT",
                nullable: true);

            // Type and nullability stay the same. The only change is that the new definition
            // leaves off the Sqlite:Autoincrement annotation the column had before.
            migrationBuilder.AlterColumn<long>(
                name: "Id",
                table: "EnrollmentSetting",
                type: "INTEGER",
                nullable: false,
                oldClrType: typeof(long),
                oldType: "INTEGER")
                .OldAnnotation("Sqlite:Autoincrement", true);

            // A RuleSetting row always belongs to one organization and can optionally be tied to a
            // zone and a campaign. CreatedBy, CreatedOn, EditedBy and EditedOn are required, while
            // the deleted pair is nullable. The BIGINT and INTEGER columns both map to long.
            migrationBuilder.CreateTable(
                name: "RuleSetting",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ZoneId = table.Column<long>(type: "INTEGER", nullable: true),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: true),
                    EntityKind = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Affix = table.Column<long>(type: "BIGINT", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_RuleSetting", x => x.Id);
                    table.ForeignKey(
                        name: "FK_RuleSetting_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_RuleSetting_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_RuleSetting_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    // Keys declared without onDelete do not cascade. Deleting a referenced
                    // Account, Campaign or Zone therefore does not remove RuleSetting rows.
                    table.ForeignKey(
                        name: "FK_RuleSetting_Campaign_CampaignId",
                        column: x => x.CampaignId,
                        principalTable: "Campaign",
                        principalColumn: "Id");
                    // This is the only cascading key on RuleSetting: deleting an organization
                    // deletes its RuleSetting rows.
                    table.ForeignKey(
                        name: "FK_RuleSetting_Organization_OrganizationId",
                        column: x => x.OrganizationId,
                        principalTable: "Organization",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_RuleSetting_Zone_ZoneId",
                        column: x => x.ZoneId,
                        principalTable: "Zone",
                        principalColumn: "Id");
                });

            // Seed account 1 is given a fixed ConcurrencyStamp so the stored row matches the
            // model's seed data.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                column: "ConcurrencyStamp",
                value: "c672fcba-54f2-492c-8bf5-d7bd0821bdb6");

            // Number is unique only among rows that have one and whose DeletedOn is NULL. Two
            // sections with Number NULL can coexist, and so can a deleted and a live section
            // sharing a Number, but two live sections with the same Number cannot.
            migrationBuilder.CreateIndex(
                name: "IX_Section_Number",
                table: "Section",
                column: "Number",
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            // This index has no filter, so a name stays taken within an organization even after
            // its section's DeletedOn is set.
            migrationBuilder.CreateIndex(
                name: "IX_Section_OrganizationId_Name",
                table: "Section",
                columns: new[] { "OrganizationId", "Name" },
                unique: true);

            // SQLite treats NULLs in a unique index as distinct, so rows with a NULL in any of the
            // four columns never collide. For example, two rows with CampaignId NULL, ZoneId 5 and
            // the same EntityKind and Number are both accepted.
            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_CampaignId_ZoneId_EntityKind_Number",
                table: "RuleSetting",
                columns: new[] { "CampaignId", "ZoneId", "EntityKind", "Number" },
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_CreatedBy",
                table: "RuleSetting",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_DeletedBy",
                table: "RuleSetting",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_EditedBy",
                table: "RuleSetting",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_OrganizationId",
                table: "RuleSetting",
                column: "OrganizationId");

            migrationBuilder.CreateIndex(
                name: "IX_RuleSetting_ZoneId",
                table: "RuleSetting",
                column: "ZoneId");

            // The new keys are added after the renames so they reference the OrganizationId
            // columns. Campaign's key does not cascade, so deleting an organization is not carried
            // over to its campaigns.
            migrationBuilder.AddForeignKey(
                name: "FK_Campaign_Organization_OrganizationId",
                table: "Campaign",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id");

            // Section's key cascades, so deleting an organization deletes its sections.
            migrationBuilder.AddForeignKey(
                name: "FK_Section_Organization_OrganizationId",
                table: "Section",
                column: "OrganizationId",
                principalTable: "Organization",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
