using galneTra.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace galneTra.App.Migrations
{
    [DbContext(typeof(Db))]
    [Migration("20250924105132_M003")]
    partial class M003
    {
    }
}
