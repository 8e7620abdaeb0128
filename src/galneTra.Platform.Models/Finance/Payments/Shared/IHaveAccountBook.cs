
namespace galneTra.Platform.Models.Finance.Payments.Shared;

/// <summary>
///     Declares a contract for entities that can own or associate with an account book
///     via its key (<see cref="AccountBookId"/>) and maintain a navigable property for the book
///     itself (<see cref="AccountBook"/>). Mirrors the existing pattern of <see cref="IHavePaymentPlan{TKey}"/>.
///     </summary>
///     <typeparam name="TKey">Primitive or domain type used as primary key on the account book side.</typeparam>
public interface IHaveAccountBook<TKey>
{
    /// <summary>
    ///     Foreign key pointing into the account book; <c>null</c> indicates no
    ///     explicit ledger linkage.     
    /// </summary>
    TKey? AccountBookId { get; set; }

    /// <summary>
    ///     Navigation resolving to the owning ledger instance.     
    /// </summary>
    AccountBook AccountBook { get; }
}

public interface IHaveAccountBook : IHaveAccountBook<long>;
