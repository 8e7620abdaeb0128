using galneTra.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace galneTra.App.Migrations
{
    [DbContext(typeof(Db))]
    [Migration("20260319150200_M007")]
    public partial class M007 : Migration
    {
    }
}
