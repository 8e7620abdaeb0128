#pragma warning disable CS1591

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20220909151837_TaskEntryMigration")]
    public partial class TaskEntryMigration : Migration
    {
        public TaskEntryMigration()
        {
        }
    }
}
