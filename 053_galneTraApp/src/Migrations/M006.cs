using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    public partial class M006 : Migration
    {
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
