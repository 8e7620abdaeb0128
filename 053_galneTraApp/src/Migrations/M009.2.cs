using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations;

[DbContext(typeof(galneTra.Data.Db))]
[Migration("20260503105415_M009")]
public partial class M009 : Migration
{
}
