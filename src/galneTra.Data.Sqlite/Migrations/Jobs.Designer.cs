#pragma warning disable format
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using galneTra.Data.Sqlite.Context;

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration ("20221012203745_Jobs")]
    public partial class Jobs : Migration
    {
    }
}
