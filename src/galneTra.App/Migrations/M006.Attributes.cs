using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore;

using galneTra.Data;

#nullable disable

namespace galneTra.App.Migrations;

[DbContext(typeof (Db))]
[Migration("20260128182132_M006")]
public partial class M006 : Migration
{
    
}
