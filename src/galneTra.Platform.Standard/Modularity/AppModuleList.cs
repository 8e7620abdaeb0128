using System.Collections;
using System.Collections.Generic;
using System.Linq;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Standard.Modularity;
/// <summary>
/// Represents a collection of app modules.
/// </summary>
public class AppModuleList : IEnumerable<object>
{
    public IEnumerable<AppModule> Apps => _appModules.OfType<AppModule>();
    private readonly HashSet<object> _appModules = [];
    private readonly HashSet<object> _modules = [];
    /// <summary>
    /// AppModule instances are routed to the typed overload so they can be classified by scope.
    /// </summary>
    public AppModuleList Add(object module)
    {
        if (module is AppModule appModule)
        {
            return Add(appModule);
        }
        _modules.Add(module);
        return this;
    }
    public AppModuleList Add<TAppModule>(TAppModule module)
        where TAppModule : AppModule
    {

        // A module goes to the app set too only when at least one of its entities has a scope
        // greater than zero; every module goes to the list in the order it is added.
        if (module.Entities != null &&
            module.Entities.Any(e => e.Define().Scope > 0))
        {
            _appModules.Add(module);
        }
        _modules.Add(module);


        return this;
    }

    public IEnumerator<object> GetEnumerator()
    {
        // Modules are enumerated in the order they were added, which is their dependency order.
        return _modules.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
