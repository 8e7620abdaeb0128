/*
 * Adds a table of accounting accounts to the SQLite schema and an optional link from each payment
 * to one of its rows, and can reverse both changes. Up first adds the nullable payment column,
 * then builds the new table with its keys, then indexes both tables. Only after the referenced
 * table exists does it attach the payment foreign key. Down works in mirror order: the payment key
 * goes before the table it points to, and the column is dropped last.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    /// <summary>
    /// The designer part of this partial class binds the migration to the SqliteDb context and
    /// gives the id that EF Core records in its history table once Up succeeds. Pending
    /// migrations are applied in order of this id.
    /// </summary>
    public partial class X_Add_AccountingAccount : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing payment rows stay valid and read as having no
            // account. It remains a plain column until the foreign key at the end of Up is added.
            migrationBuilder.AddColumn<long>(
                name: "AccountingId",
                table: "Payments",
                type: "INTEGER",
                nullable: true);

            // Id is the surrogate key that SQLite fills with AUTOINCREMENT, while Number is the
            // account's own number and is kept distinct by a unique index below. The On columns
            // hold BIGINT values, and the By columns refer to rows of Accounts.
            migrationBuilder.CreateTable(
                name: "AccountingAccount",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Number = table.Column<long>(type: "INTEGER", nullable: false),
                    Name = table.Column<string>(type: "TEXT", nullable: true),
                    Description = table.Column<string>(type: "TEXT", nullable: true),
                    Type = table.Column<string>(type: "TEXT", nullable: true),
                    IsPublic = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    CreatedBy = table.Column<long>(type: "INTEGER", nullable: false),
                    EditedOn = table.Column<long>(type: "BIGINT", nullable: false),
                    EditedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    DeletedOn = table.Column<long>(type: "BIGINT", nullable: true),
                    DeletedBy = table.Column<long>(type: "INTEGER", nullable: true),
                    AccountantId = table.Column<long>(type: "INTEGER", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AccountingAccount", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AccountingAccount_Accounts_CreatedBy",
                        column: x => x.CreatedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    // When an Accounts row is deleted, DeletedBy and EditedBy on the rows that
                    // referenced it are cleared, and the accounting accounts themselves are kept.
                    table.ForeignKey(
                        name: "FK_AccountingAccount_Accounts_DeletedBy",
                        column: x => x.DeletedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    table.ForeignKey(
                        name: "FK_AccountingAccount_Accounts_EditedBy",
                        column: x => x.EditedBy,
                        principalTable: "Accounts",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.SetNull);
                    // Unlike the other keys, this one cascades. Deleting a staff member also
                    // deletes every accounting account that names them, and the payment key added
                    // at the end of Up then nulls those payments' AccountingId.
                    table.ForeignKey(
                        name: "FK_AccountingAccount_Staffs_AccountantId",
                        column: x => x.AccountantId,
                        principalTable: "Staffs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexing each foreign key column lets joins and delete checks find child rows
            // without scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Payments_AccountingId",
                table: "Payments",
                column: "AccountingId");

            migrationBuilder.CreateIndex(
                name: "IX_AccountingAccount_AccountantId",
                table: "AccountingAccount",
                column: "AccountantId");

            migrationBuilder.CreateIndex(
                name: "IX_AccountingAccount_CreatedBy",
                table: "AccountingAccount",
                column: "CreatedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AccountingAccount_DeletedBy",
                table: "AccountingAccount",
                column: "DeletedBy");

            migrationBuilder.CreateIndex(
                name: "IX_AccountingAccount_EditedBy",
                table: "AccountingAccount",
                column: "EditedBy");

            // With this index, inserting a second account with a Number already in use, for
            // example 4100 twice, fails with a constraint error.
            migrationBuilder.CreateIndex(
                name: "IX_AccountingAccount_Number",
                table: "AccountingAccount",
                column: "Number",
                unique: true);

            // This key is added only after AccountingAccount exists so that the reference can
            // resolve. Deleting an accounting account sets the payment's AccountingId to null and
            // keeps the payment.
            migrationBuilder.AddForeignKey(
                name: "FK_Payments_AccountingAccount_AccountingId",
                table: "Payments",
                column: "AccountingId",
                principalTable: "AccountingAccount",
                principalColumn: "Id",
                onDelete: ReferentialAction.SetNull);
        }

        /// <summary>
        /// The payment key is dropped first so that nothing references AccountingAccount when the
        /// table is removed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Payments_AccountingAccount_AccountingId",
                table: "Payments");

            migrationBuilder.DropTable(
                name: "AccountingAccount");

            // The index is dropped before the column it covers.
            migrationBuilder.DropIndex(
                name: "IX_Payments_AccountingId",
                table: "Payments");

            migrationBuilder.DropColumn(
                name: "AccountingId",
                table: "Payments");
        }
    }
}
