/*
 * Ties the Param02 migration to the SqliteDb context under the timestamped identifier that orders
 * it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20230508194303_Param02")]
    public partial class Param02 : Migration
    {
        /// <summary>
        /// Parameterless and empty, so constructing the migration sets up no state.
        /// </summary>
        public Param02()
        {
        }
    }
}
