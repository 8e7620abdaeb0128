using galneTra.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations
{
    [DbContext(typeof(Db))]
    [Migration("20251006155523_M004")]
    public partial class M004 : Migration
    {
    }
}
