/*
 * Renames a column of the Marks table when applied and renames it back when reverted, so Down must
 * stay the exact inverse of Up.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext( typeof( SqliteDb ) )]
    [Migration( "20230211114444_Mark2" )]
    public partial class Mark2 : Migration
    {
        protected override void Up( MigrationBuilder migrationBuilder )
        {
            // The arguments are old column, table, new column; a rename keeps the existing
            // remarks.
            migrationBuilder.RenameColumn( "Appreciation", "Marks", "Description" );
        }

        protected override void Down( MigrationBuilder migrationBuilder )
        {
            // Reverses the rename in Up.
            migrationBuilder.RenameColumn( "Description", "Marks", "Appreciation" );
        }
    }
}
