using galneTra.Data.Standard.Contexts;
using galneTra.Platform.DbView;
using galneTra.Platform.Modulus;

namespace galneTra.App.Modules;

/// <summary>
/// Represents a module that evokes the development database view API.
/// This should not be enabled for production server applications.
/// </summary>
[AppModule(
    loadOrder:             (int)LoadOrder.DevOnly,
    enforceSingleInstance: false,
    SkipOnDev = true
)]
public class DbViewModule : DbViewModuleBase<SchoolDb>
{
    /// <summary>Creates a database-view/management API service.</summary>
    public DbViewModule() {}
}
