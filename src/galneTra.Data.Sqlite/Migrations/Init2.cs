using System;
using System.CodeDom.Compiler;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [GeneratedCode("Microsoft.EntityFrameworkCore.Migrations", "0")]
    [DbContext(typeof(SqliteDb))]
    [Migration("20220808211615_Init2")]
    public partial class Init2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "HObjects",
                columns: table => new
                {
                    HId = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedByHUserId = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedDt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    ModifiedByHUserId = table.Column<string>(type: "TEXT", nullable: true),
                    ModifiedDt = table.Column<DateTime>(type: "TEXT", nullable: false),
                    RowVersion = table.Column<int>(type: "INTEGER", nullable: false),
                    XId = table.Column<Guid>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HObjects", x => x.HId);
                });

            migrationBuilder.CreateIndex(
                name: "IX_HObjects_CreatedByHUserId",
                table: "HObjects",
                column: "CreatedByHUserId");

            migrationBuilder.CreateIndex(
                name: "IX_HObjects_ModifiedByHUserId",
                table: "HObjects",
                column: "ModifiedByHUserId");

            migrationBuilder.AddForeignKey(
                name: "FK_HObjects_HUsers_CreatedByHUserId",
                table: "HObjects",
                column: "CreatedByHUserId",
                principalTable: "HUsers",
                principalColumn: "HId");

            migrationBuilder.AddForeignKey(
                name: "FK_HObjects_HUsers_ModifiedByHUserId",
                table: "HObjects",
                column: "ModifiedByHUserId",
                principalTable: "HUsers",
                principalColumn: "HId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "HObjects");
        }
    }
}
