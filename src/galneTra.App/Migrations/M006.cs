/*
 * Adds the DocumentTemplate table for per-organization templates that can hold text parts, an
 * optional file and an optional owner, plus creation, edit and deletion audit columns. Up creates
 * the table with its three account links, indexes each key column, then adds the file and owner
 * links. Down drops the whole table, data included.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    public partial class M006 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Format is the only text column that cannot be null. The three ...On times are BIGINT
            // and only DeletedOn may be null, which the unique Number index below treats as a live
            // row.
            migrationBuilder.CreateTable(
                name: "DocumentTemplate",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    OrganizationId = table.Column<long>(type: "INTEGER", nullable: false),
                    OwnerId = table.Column<long>(type: "INTEGER", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Number = table.Column<string>(type: "TEXT", nullable: true),
                    Header = table.Column<string>(type: "TEXT", nullable: true),
                    Body = table.Column<string>(type: "TEXT", nullable: true),
                    Footer = table.Column<string>(type: "TEXT", nullable: true),
                    Template = table.Column<string>(type: "TEXT", nullable: true),
                    Format = table.Column<string>(type: "TEXT", nullable: false),
                    FileId = table.Column<long>(type: "INTEGER", nullable: true),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true)
                },
                constraints: table =>
                {
                    // Id comes from SQLite autoincrement, so an insert need not supply it.
                    table.PrimaryKey("PK_DocumentTemplate", x => x.Id);
                    // CreatedBy and EditedBy are not nullable, so every inserted row must point at
                    // an existing Accounts row for both.
                    table.ForeignKey(
                        name: "FK_DocumentTemplate_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    // DeletedBy is nullable. A null value skips the check, and a set value must
                    // match an Accounts Id.
                    table.ForeignKey(
                        name: "FK_DocumentTemplate_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_DocumentTemplate_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id");
                });

            // Each key column gets its own index, so lookups by that account do not scan the whole
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentTemplate_CreatedBy",
                table: "DocumentTemplate",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTemplate_DeletedBy",
                table: "DocumentTemplate",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTemplate_EditedBy",
                table: "DocumentTemplate",
                column: "EditedBy");

            // Unique, so a file backs at most one template. SQLite lets several rows hold a null
            // FileId under a unique index, so templates without a file never clash.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentTemplate_FileId",
                table: "DocumentTemplate",
                column: "FileId",
                unique: true);

            // Number is unique within an organization only among rows that have a Number and no
            // DeletedOn. For example, two rows with Number A in organization 1 both fit if one has
            // DeletedOn set, but a second live one fails.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentTemplate_Number_OrganizationId",
                table: "DocumentTemplate",
                columns: new[] { "Number", "OrganizationId" },
                unique: true,
                filter: "Number IS NOT NULL AND DeletedOn IS NULL");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTemplate_OwnerId",
                table: "DocumentTemplate",
                column: "OwnerId");

            // A set FileId must match a FileEntry Id; a null leaves the template without a file.
            migrationBuilder.AddForeignKey(
                name: "FK_DocumentTemplate_FileEntry_FileId",
                table: "DocumentTemplate",
                column: "FileId",
                principalTable: "FileEntry",
                principalColumn: "Id");

            // Unlike the three audit columns, OwnerId links to the Owner table and not to
            // Accounts.
            migrationBuilder.AddForeignKey(
                name: "FK_DocumentTemplate_Owner_OwnerId",
                table: "DocumentTemplate",
                column: "OwnerId",
                principalTable: "Owner",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes the DocumentTemplate table and every row in it; the data cannot
            // be recovered.
            migrationBuilder.DropTable(
                name: "DocumentTemplate");
        }
    }
}
