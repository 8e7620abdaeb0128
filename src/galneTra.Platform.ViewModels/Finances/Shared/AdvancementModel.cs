/*
 * Holds payment progress for a named item, computing the unpaid amount and percent paid on each
 * read; the generic records add typed children for nesting.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Finances.Shared;

public record AdvancementModel : Model
{
    public string Name { get; set; }

    public MoneyModel Total { get; set; }

    public MoneyModel Paid { get; set; }

    public MoneyModel UnPaid => (Total ?? MoneyModel.Zero) - (Paid ?? MoneyModel.Zero);

    /// <summary>
    /// Returns 0 for a null or zero Total; Paid 50 of Total 200 gives 25.
    /// </summary>
    public decimal Percentage => Total is not null && Total != MoneyModel.Zero
        ? (Paid?.Value ?? 0) / (Total?.Value ?? 0) * 100
        : 0;
}

public record AdvancementModel<TChildModel> : AdvancementModel
    where TChildModel : AdvancementModel
{
    public ObservableCollection<TChildModel> Children { get; set; }
}

public record AdvancementModel<TChildModel, TGrandChildModel> : AdvancementModel<TChildModel>
    where TChildModel : AdvancementModel<TGrandChildModel>
    where TGrandChildModel : AdvancementModel
{
    /// <summary>
    /// Hides the inherited Children, so access through the base type reaches a separate collection.
    /// </summary>
    public new ObservableCollection<TChildModel> Children { get; set; }
}

public record AdvancementModel2 : AdvancementModel<AdvancementModel>;

public record AdvancementModel3 : AdvancementModel<AdvancementModel<AdvancementModel>, AdvancementModel>;
