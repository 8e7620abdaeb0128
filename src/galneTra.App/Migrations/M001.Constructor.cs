/*
 * Gives the M001 Entity Framework Core migration a parameterless constructor, with nullable
 * annotations disabled.
 */
#nullable disable

namespace galneTra.App.Migrations
{
    public partial class M001 : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// Only runs the base Migration constructor.
        /// </summary>
        public M001()
        {
        }
    }
}
