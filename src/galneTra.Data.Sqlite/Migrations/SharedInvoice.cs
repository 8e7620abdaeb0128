/*
 * Upgrades a SQLite database so that invoices reach groups through a new GroupInvoice link table.
 * Everything happens in one Up step that Entity Framework Core runs in order. Foreign keys and
 * indexes on the affected columns are dropped first. Columns are then renamed, made nullable or
 * added, and the link table and its indexes are created. The foreign keys come back only at the
 * end, each under the name the model expects for its new column. The DbContext and Migration
 * attributes tie the class to SqliteDb so the tooling can find it and record it as applied.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20221126105913_SharedInvoice")]
    public partial class SharedInvoice : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_CultureSetting_Jobs_JobEntryId",
                table: "CultureSetting");

            // Enrollments no longer point at Invoices directly: this key and the index on
            // InvoiceId are dropped and never re-added, and enrollments link through XId to
            // GroupInvoice instead.
            migrationBuilder.DropForeignKey(
                name: "FK_Enrollments_Invoices_InvoiceId",
                table: "Enrollments");

            // The Invoices keys to Campaigns and Groups are not recreated later in Up, so the
            // GroupId and CampaignId columns stay behind as plain nullable values while the real
            // link moves to GroupInvoice.
            migrationBuilder.DropForeignKey(
                name: "FK_Invoices_Campaigns_CampaignId",
                table: "Invoices");

            migrationBuilder.DropForeignKey(
                name: "FK_Invoices_Groups_GroupId",
                table: "Invoices");

            // This key is a self-reference from one Jobs row to another; it is dropped so the
            // column can be renamed and is re-added near the end as
            // FK_Jobs_Jobs_PreviousBackgroundJobId.
            migrationBuilder.DropForeignKey(
                name: "FK_Jobs_Jobs_PreviousJobId",
                table: "Jobs");

            migrationBuilder.DropForeignKey(
                name: "FK_Operation_Jobs_JobEntryId",
                table: "Operation");

            // The Payments key must go before InvoiceItemId is renamed, and it returns at the end
            // on ItemId with the same principal table.
            migrationBuilder.DropForeignKey(
                name: "FK_Payments_InvoiceItems_InvoiceItemId",
                table: "Payments");

            migrationBuilder.DropIndex(
                name: "IX_Invoices_CampaignId",
                table: "Invoices");

            migrationBuilder.DropIndex(
                name: "IX_Invoices_GroupId",
                table: "Invoices");

            migrationBuilder.DropIndex(
                name: "IX_Enrollments_InvoiceId",
                table: "Enrollments");

            // Both Building indexes are replaced by a single composite unique index on SchoolId
            // and Number further down.
            migrationBuilder.DropIndex(
                name: "IX_Building_Number",
                table: "Building");

            migrationBuilder.DropIndex(
                name: "IX_Building_SchoolId",
                table: "Building");

            // Each rename is paired with an index rename so the index keeps the IX_Table_Column
            // form that matches the renamed column.
            migrationBuilder.RenameColumn(
                name: "InvoiceItemId",
                table: "Payments",
                newName: "ItemId");

            migrationBuilder.RenameIndex(
                name: "IX_Payments_InvoiceItemId",
                table: "Payments",
                newName: "IX_Payments_ItemId");

            // Operation and CultureSetting both switch from JobEntryId to BackgroundJobId; their
            // foreign keys to Jobs are re-added after the renames.
            migrationBuilder.RenameColumn(
                name: "JobEntryId",
                table: "Operation",
                newName: "BackgroundJobId");

            migrationBuilder.RenameIndex(
                name: "IX_Operation_JobEntryId",
                table: "Operation",
                newName: "IX_Operation_BackgroundJobId");

            migrationBuilder.RenameColumn(
                name: "PreviousJobId",
                table: "Jobs",
                newName: "PreviousBackgroundJobId");

            migrationBuilder.RenameIndex(
                name: "IX_Jobs_PreviousJobId",
                table: "Jobs",
                newName: "IX_Jobs_PreviousBackgroundJobId");

            migrationBuilder.RenameColumn(
                name: "JobEntryId",
                table: "CultureSetting",
                newName: "BackgroundJobId");

            migrationBuilder.RenameIndex(
                name: "IX_CultureSetting_JobEntryId",
                table: "CultureSetting",
                newName: "IX_CultureSetting_BackgroundJobId");

            // GroupId and CampaignId become nullable so a new invoice can exist without them,
            // since the group and campaign now live on the GroupInvoice row. Existing values are
            // kept.
            migrationBuilder.AlterColumn<long>(
                name: "GroupId",
                table: "Invoices",
                type: "INTEGER",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "INTEGER");

            migrationBuilder.AlterColumn<long>(
                name: "CampaignId",
                table: "Invoices",
                type: "INTEGER",
                nullable: true,
                oldClrType: typeof(long),
                oldType: "INTEGER");

            // SchoolId is added as nullable, so every existing invoice gets NULL here without
            // needing a default value.
            migrationBuilder.AddColumn<long>(
                name: "SchoolId",
                table: "Invoices",
                type: "INTEGER",
                nullable: true);

            // XId is nullable, so existing enrollments start with no GroupInvoice link.
            migrationBuilder.AddColumn<long>(
                name: "XId",
                table: "Enrollments",
                type: "INTEGER",
                nullable: true);

            // GroupInvoice joins one invoice to one group within one campaign, and one invoice can
            // appear in many rows. The audit columns follow the same pattern as elsewhere: times
            // are stored as BIGINT tick counts, CreatedBy and EditedBy are required, and DeletedBy
            // and DeletedOnTicks stay NULL until set.
            migrationBuilder.CreateTable(
                name: "GroupInvoice",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    InvoiceId = table.Column<long>(type: "INTEGER", nullable: false),
                    GroupId = table.Column<long>(type: "INTEGER", nullable: false),
                    CampaignId = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOnTicks = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOnTicks = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOnTicks = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_GroupInvoice", x => x.Id);
                    // None of these keys sets a delete action, so deleting an account, campaign,
                    // group or invoice is never cascaded to its GroupInvoice rows.
                    table.ForeignKey(
                        name: "FK_GroupInvoice_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupInvoice_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupInvoice_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupInvoice_Campaigns_CampaignId",
                        column: x => x.CampaignId,
                        principalTable: "Campaigns",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_GroupInvoice_Groups_GroupId",
                        column: x => x.GroupId,
                        principalTable: "Groups",
                        principalColumn: "Id");
                    // InvoiceId has no unique index, which is what lets several groups share the
                    // same invoice.
                    table.ForeignKey(
                        name: "FK_GroupInvoice_Invoices_InvoiceId",
                        column: x => x.InvoiceId,
                        principalTable: "Invoices",
                        principalColumn: "Id");
                });

            // Rewrites seeded account 1 so its ConcurrencyStamp and its nulled DateOfBirth,
            // DeletedOn and LockoutEnd match the model's seed data; no other account rows are
            // touched.
            migrationBuilder.UpdateData(
                table: "Accounts",
                keyColumn: "Id",
                keyValue: 1L,
                columns: new[] { "ConcurrencyStamp", "DateOfBirth", "DeletedOn", "LockoutEnd" },
                values: new object[] { "fac2ddcd-f525-4a09-b90d-833d51dc3ec4", null, null, null });

            migrationBuilder.CreateIndex(
                name: "IX_Invoices_SchoolId",
                table: "Invoices",
                column: "SchoolId");

            migrationBuilder.CreateIndex(
                name: "IX_Enrollments_XId",
                table: "Enrollments",
                column: "XId");

            // Building numbers now only need to be unique within a school. For example, schools 1
            // and 2 may each have a building 3, but a second building 3 in school 1 is rejected.
            // If duplicates already exist, creating this index fails. Because SchoolId is the
            // leading column, the index also serves lookups by SchoolId alone, replacing the
            // dropped single-column index.
            migrationBuilder.CreateIndex(
                name: "IX_Building_SchoolId_Number",
                table: "Building",
                columns: new[] { "SchoolId", "Number" },
                unique: true);

            // One index per foreign-key column of GroupInvoice, following the
            // IX_GroupInvoice_Column naming used by the rest of the schema.
            migrationBuilder.CreateIndex(
                name: "IX_GroupInvoice_CampaignId",
                table: "GroupInvoice",
                column: "CampaignId");

            migrationBuilder.CreateIndex(
                name: "IX_GroupInvoice_CreatedBy",
                table: "GroupInvoice",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupInvoice_DeletedBy",
                table: "GroupInvoice",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupInvoice_EditedBy",
                table: "GroupInvoice",
                column: "EditedBy");

            migrationBuilder.CreateIndex(
                name: "IX_GroupInvoice_GroupId",
                table: "GroupInvoice",
                column: "GroupId");

            migrationBuilder.CreateIndex(
                name: "IX_GroupInvoice_InvoiceId",
                table: "GroupInvoice",
                column: "InvoiceId");

            migrationBuilder.AddForeignKey(
                name: "FK_CultureSetting_Jobs_BackgroundJobId",
                table: "CultureSetting",
                column: "BackgroundJobId",
                principalTable: "Jobs",
                principalColumn: "Id");

            // Enrollments now reach their invoice through this key: Enrollments.XId points to
            // GroupInvoice.Id, which then points to Invoices.
            migrationBuilder.AddForeignKey(
                name: "FK_Enrollments_GroupInvoice_XId",
                table: "Enrollments",
                column: "XId",
                principalTable: "GroupInvoice",
                principalColumn: "Id");

            // Invoices gain a direct link to a school, and it may be NULL.
            migrationBuilder.AddForeignKey(
                name: "FK_Invoices_Schools_SchoolId",
                table: "Invoices",
                column: "SchoolId",
                principalTable: "Schools",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_Jobs_Jobs_PreviousBackgroundJobId",
                table: "Jobs",
                column: "PreviousBackgroundJobId",
                principalTable: "Jobs",
                principalColumn: "Id");

            // Only this key cascades: deleting a Jobs row also deletes its Operation rows, while
            // the other Jobs references keep the default delete behaviour.
            migrationBuilder.AddForeignKey(
                name: "FK_Operation_Jobs_BackgroundJobId",
                table: "Operation",
                column: "BackgroundJobId",
                principalTable: "Jobs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Recreates the Payments link to InvoiceItems on the renamed ItemId column; the
            // IX_Payments_ItemId index renamed above still backs it.
            migrationBuilder.AddForeignKey(
                name: "FK_Payments_InvoiceItems_ItemId",
                table: "Payments",
                column: "ItemId",
                principalTable: "InvoiceItems",
                principalColumn: "Id");
        }
    }
}
