/*
 * Reports facts about the host machine, the current user and the runtime. Framework, architecture
 * and OS description are captured once in the constructor, while the name, user and domain are
 * read from Environment on every access.
 */
using System.Runtime.InteropServices;
using galneTra.Platform.Standard.Constructs.Algo;
using galneTra.Platform.Standard.Constructs.Async;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting]
public record MachineSetting
{
    #region Private

    private readonly string _framework;
    private readonly Architecture _architecture;
    private readonly string _description;

    #endregion

    #region Constructors

    public MachineSetting()
    {
        _framework = RuntimeInformation.FrameworkDescription;
        _architecture = RuntimeInformation.OSArchitecture;
        _description = RuntimeInformation.OSDescription;
    }

    #endregion

    #region Public

    public string Name => Environment.MachineName;

    public string UserName => Environment.UserName;

    public string Domain => Environment.UserDomainName;

    /// <summary>
    /// Each read returns a new AsyncLazy, so separate Id accesses do not share one
    /// MachineIdentifier lookup.
    /// </summary>
    public AsyncLazy<string> Id => new(() => Task.Run(MachineIdentifier.GetId));

    public string Framework => _framework;

    public Architecture Architecture => _architecture;

    public string Description => _description;

    #endregion
}
