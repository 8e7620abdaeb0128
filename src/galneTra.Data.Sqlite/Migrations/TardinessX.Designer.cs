#pragma warning disable 1591


using galneTra.Data.Sqlite;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
    [DbContext(typeof(SqliteDb))]
    [Migration("20221225144413_TardinessX")]
    // ****************************************************************************
    public partial class TardinessX : Migration
    // ****************************************************************************
    {
    }
}
