/*
 * Applying this migration creates a SQLite join table in which each row pairs one transfer with
 * one payment, so a transfer can hold many payments and a payment can appear under several
 * transfers.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SqliteDb))]
    [Migration("20231028144122_XBank02")]
    public partial class XBank02 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both key columns are non-null 64-bit integers, matching the Id columns they
            // reference.
            migrationBuilder.CreateTable(
                name: "BankTransferItems",
                columns: table => new
                {
                    BankTransferId = table.Column<long>(type: "INTEGER", nullable: false),
                    ItemsId = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key rejects a duplicate pair, so the same payment can be
                    // linked to a given transfer only once.
                    table.PrimaryKey("PK_BankTransferItems", x => new { x.BankTransferId, x.ItemsId });
                    // Deleting a payment removes only its link rows; the transfers themselves
                    // remain.
                    table.ForeignKey(
                        name: "FK_BankTransferItems_Payments_ItemsId",
                        column: x => x.ItemsId,
                        principalTable: "Payments",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a transfer drops its link rows but leaves the linked payments
                    // untouched.
                    table.ForeignKey(
                        name: "FK_BankTransferItems_Transfers_BankTransferId",
                        column: x => x.BankTransferId,
                        principalTable: "Transfers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
