/*
 * Declares a SchoolDb subclass whose only member passes its constructor arguments straight to the
 * base constructor.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using galneTra.Data.Standard.Contexts;
using galneTra.Data.Standard.Models.Common;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.Data.SqlServer
{
    public class SqlServerDb : SchoolDb
    {
        /// <summary>
        /// Both arguments reach SchoolDb unchanged.
        /// </summary>
        public SqlServerDb(DbContextOptions o, Factory factory) : base(o, factory)
        {
        }
    }
}
