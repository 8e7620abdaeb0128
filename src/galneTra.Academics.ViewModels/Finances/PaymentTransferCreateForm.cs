using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace galneTra.Academics.ViewModels.Finances;

/// <inheritdoc cref="Main.ViewModels.Finances.Transactions.PaymentTransferCreateForm"/>
[DataModel<ulong, Class<AccountBook>>]
public record PaymentTransferCreateForm : PaymentTransferUpdateForm
{
    /// <inheritdoc cref="Main.ViewModels.Finances.Transactions.PaymentTransferCreateForm.SourceId"/>
    public Id SourceId { get; set; }

    /// <inheritdoc cref="Main.ViewModels.Finances.Transactions.PaymentTransferCreateForm.TargetId"/>
    public Id TargetId { get; set; }

    /// <inheritdoc cref="Main.ViewModels.Finances.Transactions.PaymentTransferCreateForm.Items"/>
    public virtual ObservableHashSet<Id> Items { get; set; } = [];
}
