using galneTra.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace galneTra.App.Migrations
{
    [DbContext(typeof(Db))]
    [Migration("20250921090538_M002")]
    partial class M002
    {
    }
}
