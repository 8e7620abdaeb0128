using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace galneTra.Data.Sqlite.Migrations
{
    /// <inheritdoc />
    [DbContext (typeof(SqliteDb))]
    [Migration("20230512181715_DeliveryOrderRename0X")]
    public partial class DeliveryOrderRename0X : Migration
    {
    }
}
