using galneTra.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.EntityFrameworkCore.Migrations", "0")]
    [DbContext(typeof(SqliteDb))]
    [Migration("20220724190100_Init")]
    public partial class Init : Migration
    {
    }
}
