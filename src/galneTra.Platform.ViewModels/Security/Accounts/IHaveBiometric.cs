/*
 * Contract for types exposing a settable, nullable biometric info model.
 */
using galneTra.Platform.ViewModels.Security.Accounts.Forms;

namespace galneTra.Platform.ViewModels.Security.Accounts;

public interface IHaveBiometric
{
    BiometricInfoModel? Biometric { get; set; }
}
