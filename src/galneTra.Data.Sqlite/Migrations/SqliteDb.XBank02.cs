#pragma warning disable 0105
#pragma warning disable 1591

using galneTra;
using galneTra.Data;
using galneTra.Data.Models;
using galneTra.Platform;
using galneTra.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20231028144122_XBank02")]
    public partial class XBank02 : Migration
    {
    }
}
#pragma warning restore 0105
#pragma warning restore 1591
