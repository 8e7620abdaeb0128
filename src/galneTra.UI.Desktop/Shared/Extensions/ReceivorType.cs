#region Header
// galneTra project - ReceivorType.cs
// 
// 
// 
#endregion
#region Code
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;

namespace galneTra.UI.Desktop.Shared.Extensions;

/// <summary>
/// Internal enum (it has no access modifier) of receiver kinds; each member's Display attribute
/// gives a ResourceType and names its Description property, Groups and Accounts on R, Chat on Lang.
/// </summary>
enum ReceivorType {
    [Display(ResourceType = typeof(R), Description = nameof(R.Groups))]
    Groups,

    [Display(ResourceType = typeof(R), Description = nameof(R.Accounts))]
    Accounts,

    [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Chat))]
    Chat,
}
#endregion
