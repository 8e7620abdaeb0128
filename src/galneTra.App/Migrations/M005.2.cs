/*
 * Adds a nullable text column "Extract" to academics.DisciplinaryRecords when the migration is
 * applied, and removes it when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(galneTra.Data.Db))]
    [Migration("20251018132738_M005")]
    public partial class M005 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing rows get null and no default value is needed.
            migrationBuilder.AddColumn<string>(
                name: "Extract",
                schema: "academics",
                table: "DisciplinaryRecords",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes any values stored in it, and reapplying Up brings back
            // only empty nulls.
            migrationBuilder.DropColumn(
                name: "Extract",
                schema: "academics",
                table: "DisciplinaryRecords");
        }
    }
}
