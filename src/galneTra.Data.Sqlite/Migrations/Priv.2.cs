/*
 * Declares an Entity Framework Core migration class whose constructor does nothing.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    public partial class Priv : Migration
    {
        /// <summary>
        /// Entity Framework Core needs a parameterless constructor to create migrations.
        /// </summary>
        public Priv()
        {
        }
    }
}
