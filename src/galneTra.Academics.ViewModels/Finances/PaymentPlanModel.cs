using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using System.Collections.ObjectModel;

namespace galneTra.Academics.ViewModels.Finances;

/// <inheritdoc cref="Platform.ViewModels.Payment.PaymentPlanModel"/>
[DataModel(typeof(IHaveName), typeof(IHaveDescription))]
public record PaymentPlanModel : PaymentPlanCreateForm
{
    /// <summary>
    /// Gets or sets the number of invoices as text.
    /// </summary>
    public string? InvoiceCount { get; set; }

    /// <inheritdoc cref="Main.ViewModels.Finances.Assets.PaymentPlanModel.Campaign"/>
    public CampaignModel? Campaign { get; set; }

    /// <inheritdoc cref="Main.ViewModels.Finances.Assets.PaymentPlanModel.Invoices"/>
    public ObservableCollection<InvoiceModel>? Invoices { get; set; } = [];
}
