using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations;

[DbContext(typeof(SqliteDb))]
[Migration("20230402200033_VoicngX")]
public partial class VoicngX : Migration
{
}
