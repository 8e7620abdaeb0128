using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


namespace galneTra.Data.Sqlite.Migrations;


[DbContext(typeof(SqliteDb))]
[Migration("20230311100952_AddressCountry")]
public partial class AddressCountry : Migration
{
}
