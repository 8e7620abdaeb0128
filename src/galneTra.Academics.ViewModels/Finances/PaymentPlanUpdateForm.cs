/*
 * Editable name and description for a payment plan, inherited by the create form and the plan
 * model; both values go through the base Model's Get and Set calls rather than backing fields.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Finances;

/// <inheritdoc cref="Platform.ViewModels.Payment.PaymentPlanUpdateForm"/>
[DataModel(typeof(IHaveName), typeof(IHaveDescription))]
public record PaymentPlanUpdateForm : Model, IHaveName, IHaveDescription
{
    /// <inheritdoc cref="Main.ViewModels.Finances.Assets.PaymentPlanModel.Name"/>
    public string? Name
    {
        // Get and Set receive no key here, and Description makes the same calls, so the base Model
        // alone must tell the two properties apart.
        get => Get<string>();
        set => Set(value);
    }

    /// <inheritdoc cref="Main.ViewModels.Finances.Assets.PaymentPlanModel.Description"/>
    public string? Description
    {
        get => Get<string>();
        set => Set(value);
    }
}
