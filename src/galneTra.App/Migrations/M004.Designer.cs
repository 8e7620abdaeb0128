using galneTra.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace galneTra.App.Migrations
{
    [DbContext(typeof(Db))]
    [Migration("20250924133245_M004")]
    partial class M004
    {
    }
}
