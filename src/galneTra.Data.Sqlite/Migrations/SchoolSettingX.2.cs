/*
 * Declares an Entity Framework Core migration type with an empty public constructor.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    public partial class SchoolSettingX : Migration
    { 
        /// <summary>
        /// Runs only the base Migration constructor.
        /// </summary>
        public SchoolSettingX()
        {
        }
    }
}
