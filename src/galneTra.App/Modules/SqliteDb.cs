/*
 * Declares a Db subtype that adds no members and forwards its options and factory to Db.
 */
using Microsoft.EntityFrameworkCore;
using galneTra.Data;
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.App.Modules;

public class SqliteDb : Db
{
    public SqliteDb(DbContextOptions options, Factory factory) : base(options, factory) { }
}
