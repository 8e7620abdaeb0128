using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Finances;

/// <inheritdoc cref="Platform.ViewModels.Payment.PaymentPlanCreateForm"/>
[DataModel<ulong, Class<Models.Schools.School>>]
public record PaymentPlanCreateForm : PaymentPlanUpdateForm
{
    /// <inheritdoc cref="Main.ViewModels.Finances.Assets.PaymentPlanModel.CampaignId"/>
    public long CampaignId { get; set; }

    /// <inheritdoc cref="Platform.ViewModels.Payment.PaymentPlanCreateForm.RRule"/>
    public virtual Platform.ViewModels.Scheduling.RRules.Forms.RRuleCreateForm? RRule { get; set; }
}
