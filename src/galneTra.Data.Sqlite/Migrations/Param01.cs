/*
 * Binds the Param01 migration to the SqliteDb context; its identifier's timestamp prefix orders it
 * among migrations.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using galneTra.Data.Sqlite;


#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]

    [Migration("20230508194103_Param01")]

    public partial class Param01 : Migration
    {
        /// <summary>
        /// An empty parameterless constructor that the migration tooling uses to create the step.
        /// </summary>
        public Param01(){
        }
    }
}
