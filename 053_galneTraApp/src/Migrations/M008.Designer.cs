using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace galneTra.App.Migrations
{
    public partial class M008 : Migration
    {
    }
}
