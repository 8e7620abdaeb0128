using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    public partial class M002 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table is renamed first, so the column and index steps below must refer to the
            // new table name.
            migrationBuilder.RenameTable(
                name: "QuestionSetResponse",
                newName: "Responses");

            migrationBuilder.RenameColumn(
                name: "SelectedSetsId",
                table: "Responses",
                newName: "QuestionsetsId");

            migrationBuilder.RenameIndex(
                name: "IX_QuestionSetResponse_SelectedSetsId",
                table: "Responses",
                newName: "IX_Responses_QuestionsetsId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback restores the table name first, so the column and index steps name the
            // restored table. Running them before this step would target a table that does not
            // exist yet.
            migrationBuilder.RenameTable(
                name: "Responses",
                newName: "QuestionSetResponse");

            migrationBuilder.RenameColumn(
                name: "QuestionsetsId",
                table: "QuestionSetResponse",
                newName: "SelectedSetsId");

            migrationBuilder.RenameIndex(
                name: "IX_Responses_QuestionsetsId",
                table: "QuestionSetResponse",
                newName: "IX_QuestionSetResponse_SelectedSetsId");
        }
    }
}
