/*
 * Names three kinds of receiver. Each member's Display attribute takes its description from the
 * Lang resource under the key named there.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Geo.Standard;

namespace galneTra.UI.Desktop.Extensions;

/// <summary>
/// Declared without an access modifier, so the enum is internal.
/// </summary>
enum ReceivorType
{
    [Display(Description = nameof(Lang.Groups), ResourceType = typeof(Lang))]
    Groups,
    [Display(Description = nameof(Lang.Accounts), ResourceType = typeof(Lang))]
    Accounts,
    [Display(Description = nameof(Lang.Chat), ResourceType = typeof(Lang))]
    Chat
}
