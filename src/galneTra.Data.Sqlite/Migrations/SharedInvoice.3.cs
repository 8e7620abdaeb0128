/*
 * Registers an Entity Framework Core migration bound through attributes to the SqliteDb context,
 * with an identifier that orders it among migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20221126105913_SharedInvoice")]
    public partial class SharedInvoice : Migration
    {
        /// <summary>
        /// Does nothing; the class stays creatable without arguments.
        /// </summary>
        public SharedInvoice()
        { }
    }
}
