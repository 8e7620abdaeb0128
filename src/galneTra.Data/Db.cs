using galneTra.Data.Standard.Contexts;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.Data;

/// <summary>
/// The database context of the module.
/// </summary>
public class Db(DbContextOptions options, Factory factory) : DataContext(options, factory);
