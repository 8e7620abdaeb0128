/*
 * Declares a context subclass that keeps SchoolDb's model unchanged.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Standard.Constructs;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Sqlite
{
    public class SqliteDb : SchoolDb
    {
        /// <summary>
        /// Does no setup of its own, so the provider comes from how o was configured.
        /// </summary>
        public SqliteDb(DbContextOptions o, Factory factory) : base(o, factory) { }
    }
}
