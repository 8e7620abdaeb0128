using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Academics.ViewModels.Finances.Shared;

/// <summary>
///     Represents a <see cref="IModel"/> for all 
///     <see cref="BalanceModel"/> on a <see cref="ISchoolYear"/>.
/// </summary>
public record BalanceModel : Model
{
    /// <summary>
    ///     Gets or sets the name of the <see cref="BalanceModel"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="string"/> containing the name of the <see cref="BalanceModel"/>.
    /// </returns>
    public string? Name { get; set; }

    /// <summary>
    ///     Gets or sets the <see cref="EntityKind"/> of this <see cref="BalanceModel"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="EntityKind"/> representing the kind of <see cref="IEntity"/> that created it.
    /// </returns>
    public EntityKind Entity { get; set; }

    /// <summary>
    ///      Gets or sets the date of the <see cref="BalanceModel"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="Nullable{DateTime}"/> that represents the date this record was issued.
    /// </returns>
    public DateTime? Date { get; set; }

    /// <summary>
    ///     Gets or sets the total <see cref="MoneyModel"/> of the <see cref="BalanceModel"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="MoneyModel"/> that represents the total amount of the <see cref="BalanceModel"/>.
    /// </returns>
    public MoneyModel? Total { get; set; }

    /// <summary>
    ///     Gets or sets the amount <see cref="MoneyModel"/> of the <see cref="BalanceModel"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="MoneyModel"/> that represents the amount given of the <see cref="BalanceModel"/>.
    /// </returns>
    public MoneyModel? Paid { get; set; }

    /// <summary>
    ///     Gets or sets the final of the amount <see cref="MoneyModel"/> of the <see cref="BalanceModel"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="MoneyModel"/> that represents the final amount of the <see cref="BalanceModel"/>.
    /// </returns>
    public MoneyModel? Final { get; set; }

    /// <summary>
    ///     Gets or sets the balance of the amount <see cref="MoneyModel"/> of the <see cref="BalanceModel"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="MoneyModel"/> that represents the balance of the <see cref="BalanceModel"/>.
    /// </returns>
    public MoneyModel? Balance
    {
        // Balance is always derived as Total minus Paid, with a missing side counted as zero. For
        // example, Total 500 and Paid 120 give 380. The empty setter lets serializers and mappers
        // assign the property without error, but the assigned value is discarded.
        get => (Total ?? MoneyModel.Zero) - (Paid ?? MoneyModel.Zero);
        set { }
    }

    public decimal Percentage
    {
        // Zero or missing Total yields 0 instead of dividing by zero. Otherwise the result is Paid
        // over Total times 100, so Paid 120 of Total 500 gives 24. Overpayment gives more than
        // 100.
        get => Total is not null && Total != MoneyModel.Zero
            ? ((Paid?.Value ?? 0) / (Total?.Value ?? 0)) * 100
            : 0;
    }
}

/// <summary>
/// A self-similar node whose Children are of the same type, allowing trees of any depth.
/// </summary>
public record BalanceHierarchy : BalanceModel
{
    public ObservableCollection<BalanceHierarchy>? Children { get; set; }
}

/// <summary>
/// A node whose Children are typed as TChildModel, fixing the depth at one level per generic
/// argument.
/// </summary>
public record BalanceModel<TChildModel> : BalanceModel
    where TChildModel : BalanceModel
{
    public ObservableCollection<TChildModel>? Children { get; set; }
}

public record BalanceModel<TChildModel, TGrandChildModel> : BalanceModel<TChildModel>
	where TChildModel : BalanceModel<TGrandChildModel>
	where TGrandChildModel : BalanceModel
{
    /// <summary>
    /// Hides the base Children so the property is typed as TChildModel. The base property remains a
    /// separate storage slot when accessed through the base type.
    /// </summary>
    public new ObservableCollection<TChildModel>? Children { get; set; }
}

/// <summary>
/// Closed shapes for a fixed depth: BalanceModel2 has two levels, and each later one nests one
/// level deeper.
/// </summary>
public record BalanceModel2 : BalanceModel<BalanceModel>;
public record BalanceModel3 : BalanceModel<BalanceModel<BalanceModel>, BalanceModel>;
public record BalanceModel4 : BalanceModel<BalanceModel<BalanceModel<BalanceModel>, BalanceModel>, BalanceModel<BalanceModel>>;
public record BalanceModel5 : BalanceModel<
    BalanceModel<
        BalanceModel<
            BalanceModel<BalanceModel>, BalanceModel>, 
            BalanceModel<BalanceModel>>, 
        BalanceModel<BalanceModel<BalanceModel>, BalanceModel>>;
