using System;
using galneTra.Data;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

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
            // The composite key on test and question ids makes adding the same question to one
            // test twice fail. Deleting either parent cascades to these link rows.
            migrationBuilder.CreateTable(
                name: "QcmQuestionQcmTest",
                columns: table => new
                {
                    QcmTestsId = table.Column<Guid>(type: "uuid", nullable: false),
                    QuestionsId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_QcmQuestionQcmTest", x => new { x.QcmTestsId, x.QuestionsId });
                    table.ForeignKey(
                        name: "FK_QcmQuestionQcmTest_QcmQuestion_QuestionsId",
                        column: x => x.QuestionsId,
                        principalTable: "QcmQuestion",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_QcmQuestionQcmTest_QcmTest_QcmTestsId",
                        column: x => x.QcmTestsId,
                        principalTable: "QcmTest",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards every test-question link. Running Up again recreates it
            // empty.
            migrationBuilder.DropTable(
                name: "QcmQuestionQcmTest");
        }
    }
}
