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

        // A module goes to the app set only when at least one of its entities has a scope greater
        // than zero; modules with no entities or only zero-scope entities go to the plain set.
        if (module.Entities != null &&
            module.Entities.Any(e => e.Define().Scope > 0))
        {
            _appModules.Add(module);
            return this;
        }
        _modules.Add(module);


        return this;
    }

    public IEnumerator<object> GetEnumerator()
    {
        // Plain modules are enumerated before app modules; order within each set follows HashSet
        // iteration.
        return _modules.Concat(_appModules).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
