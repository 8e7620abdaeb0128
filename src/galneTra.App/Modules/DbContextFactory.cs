/*
 * Creates Db contexts for the server location and passes the name of this executing assembly to
 * the base factory.
 */
using System.Reflection;
using galneTra.Data;
using galneTra.Data.Store;
using galneTra.Platform.Standard.Models.Definition;

namespace galneTra.App.Modules;

public class DbContextFactory() : DbContextFactoryBase<Db>(DbLocation.Server, Assembly.GetExecutingAssembly().GetName().Name);
