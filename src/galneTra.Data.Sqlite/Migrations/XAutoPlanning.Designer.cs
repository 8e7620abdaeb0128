#pragma warning disable IDE0161
using galneTra.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations
{
	[DbContext(typeof(SqliteDb))]
	[Migration("20240211092255_XAutoPlanning")]
	public partial class XAutoPlanning : Migration { }
}
#pragma warning restore IDE0161
