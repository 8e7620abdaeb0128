using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.ViewModels.Finance;

namespace galneTra.Academics.ViewModels.Finances;

/// <inheritdoc cref="Main.ViewModels.Finances.Transactions.PaymentTransferUpdateForm"/>
[DataModel<ulong, Class<AccountBook>>]
public record PaymentTransferUpdateForm : Model;
