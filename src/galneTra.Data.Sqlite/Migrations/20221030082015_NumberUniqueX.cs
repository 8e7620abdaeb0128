using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace galneTra.Data.Sqlite.Migrations;

[DbContext(typeof(SqliteDb))]
[Migration("20221030082015_NumberUniqueX")]
public partial class
  NumberUniqueX
: Migration
{}
