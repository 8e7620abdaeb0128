/*
 * Declares an EF Core migration bound to SqliteDb, which EF discovers and orders by its Migration
 * identifier.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using galneTra.Data.Sqlite;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20230520102225_ApprovalX")]
    public partial class ApprovalX : Migration
    {
        /// <summary>
        /// EF Core creates migrations through a parameterless constructor when applying them.
        /// </summary>
        public ApprovalX()
        {

        }
       
    }
}
