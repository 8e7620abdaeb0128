using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20220917123935_Newslettering")]
    public partial class Newslettering : Migration
    {
    }
}
