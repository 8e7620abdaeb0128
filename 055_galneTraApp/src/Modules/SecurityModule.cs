using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Modulus;
using galneTra.Portal.Standard;
using galneTra.Security;
using SdkSetting = galneTra.Portal.Standard.SdkSetting;

namespace galneTra.App.Modules;

/// <summary>Represents a module for initiliazing the IAM service.</summary>
[AppModule(
    loadOrder:             (int)LoadOrder.SecurityModule,
    enforceSingleInstance: false
)]
public class SecurityModule : SecurityModuleBase<SchoolDb>
{
    /// <summary>Initializes a new security module.</summary>
    public SecurityModule(ILogger<SecurityModuleBase<SchoolDb>> logger) : base(logger) => new SdkSetting();
}
