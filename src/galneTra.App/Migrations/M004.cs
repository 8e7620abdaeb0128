using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    public partial class M004 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Confidence on Responses is dropped, not converted, so its old values are lost.
            migrationBuilder.DropColumn(
                name: "Confidence",
                table: "Responses");

            // These renames keep the existing values and only change the column names.
            migrationBuilder.RenameColumn(
                name: "Confidence",
                table: "QcmUserResponse",
                newName: "Score");

            migrationBuilder.RenameColumn(
                name: "Confidence",
                table: "Learnership",
                newName: "Carousel");

            // The default of 0 lets a non-null column be added to a table that already has rows,
            // so every existing response gets Score 0.
            migrationBuilder.AddColumn<int>(
                name: "Score",
                table: "Responses",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Score values on Responses are lost on rollback.
            migrationBuilder.DropColumn(
                name: "Score",
                table: "Responses");

            migrationBuilder.RenameColumn(
                name: "Score",
                table: "QcmUserResponse",
                newName: "Confidence");

            migrationBuilder.RenameColumn(
                name: "Carousel",
                table: "Learnership",
                newName: "Confidence");

            // Rollback restores Confidence as 0.0 on every row, because Up discarded the original
            // values.
            migrationBuilder.AddColumn<double>(
                name: "Confidence",
                table: "Responses",
                type: "double precision",
                nullable: false,
                defaultValue: 0.0);
        }
    }
}
