/*
 * Entity for a text-message provider that belongs to an account, holding its kind, name,
 * description, enabled flag, rating, and Key and Secret strings. It declares no Configure
 * override, so the Account link comes from EF Core conventions. The non-nullable AccountId makes
 * that link required.
 */
using galneTra.Cms.ViewModels.Sms.Forms;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;

using Microsoft.EntityFrameworkCore;

using static galneTra.Platform.Standard.Models.Processing.ActionState;

namespace galneTra.Cms.Models.Sms;

public class SmsServiceProvider :
    RootEntity<SmsServiceProvider>,
    IHaveDescription
{

    public string Name { get; set; } = default!;
    public string Description { get; set; } = default!;
    public bool IsEnabled { get; set; } = default;
    public int Rating { get; set; } = default;
    public SmsProvider Provider { get; set; } = default;
    public string Key { get; set; } = default!;
    public string Secret { get; set; } = default!;

    public long AccountId { get; set; }

    public virtual Account Account { get; set; } = default!;
}
