using galneTra.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations
{
    // M008 carries no id of its own: it takes the second after M007's, before M009.
    [DbContext(typeof(Db))]
    [Migration("20260319150201_M008")]
    public partial class M008 : Migration
    {
    }
}
