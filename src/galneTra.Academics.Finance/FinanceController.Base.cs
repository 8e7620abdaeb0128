using galneTra.Academics.Models.Finance;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Academics.ViewModels;
using galneTra.Platform.API;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Finance;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.JsonPatch;
using galneTra.Security.Standard;

namespace galneTra.Academics.Finance;

#region public
public sealed partial class FinanceController : ApiController<Payment, Platform.ViewModels.Finance.PaymentModel,
    Platform.ViewModels.Finance.PaymentCreateForm, Platform.ViewModels.Finance.PaymentUpdateForm, FinanceController>;
#endregion
