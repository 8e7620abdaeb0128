using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using galneTra.Data;

#nullable disable

namespace galneTra.App.Migrations
{
    /// <inheritdoc />
    public partial class M002 : Migration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="M002"/> class.
        /// </summary>
        public M002()
        {
        }
    }
}
