using AutoMapper.Configuration.Annotations;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Shared.Operations;

namespace galneTra.Academics.ViewModels.Finances;

/// <summary>
///     Represents the form for sending money from <see cref="AccountBook"/> to an other.
/// </summary>
public record PaymentTransferModel : PaymentTransferCreateForm, IHaveAmount<MoneyModel>
{
    /// <summary>
    ///      Gets or sets the <see cref="AccountBookModel"/> used to send <see cref="Amount"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="AccountBookModel"/> that represents the <see cref="AccountBookModel"/> used to send <see cref="Amount"/>.
    /// </returns>
    public virtual AccountBookModel? Source { get; set; }

    /// <summary>
    ///      Gets or sets the <see cref="AccountBookModel"/> used to receive <see cref="Amount"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="AccountBookModel"/> that represents the <see cref="AccountBookModel"/> used to deposit <see cref="Amount"/>.
    /// </returns>
    public virtual AccountBookModel? Target { get; set; }

    /// <summary>
    ///      Gets or sets the parent <see cref="Operation"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="OperationModel"/> that represents the parent <see cref="OperationModel"/>.
    /// </returns>
    public virtual OperationModel? Operation { get; set; } = null!;

    /// <summary>
    ///     Gets or sets the <see cref="MoneyModel"/> used for this <see cref="OperationModel"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="MoneyModel"/> of this <see cref="OperationModel"/>.
    /// </returns>
    public MoneyModel? Amount { get; set; }

    /// <summary>
    ///     Gets the <see cref="AccountModel"/> registered for this <see cref="PaymentTransferModel"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="AccountModel"/> that created this <see cref="PaymentTransferModel"/>.
    /// </returns>
    public AccountModel CreatedBy { get; set; } = null!;

    /// <summary>
    ///     Gets the collection of associated <see cref="PaymentModel"/>
    ///     entities transfered of this <see cref="Operation"/>.
    /// </summary>
    /// <returns>
    ///     The <see cref="ICollection{T}"/> containing the <see cref="PaymentModel"/> entities in the hierarchy.
    /// </returns>
    [Ignore]
    public ICollection<PaymentModel> Items { get; set; } = new HashSet<PaymentModel>();
}
