using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
	[DbContext (typeof (SqliteDb))]
	[Migration ("20230423202538_OnePayment")]
	public partial class OnePayment :Migration
	{}
}
