/*
 * Rebinds the Finance payment controller here. The aliases pin FinanceService and
 * IAccountBookService to specific namespaces, and both go to the base along with the factory.
 */
using Microsoft.AspNetCore.Mvc;
using galneTra.Academics.Finance;
using galneTra.Platform.Standard.Constructs.Types;
using FinanceService = galneTra.Academics.Finance.FinanceService;
using IAccountBookService = galneTra.Platform.Models.Finance.Definitions.IAccountBookService;

namespace galneTra.App.Modules;

public class PaymentController(FinanceService finances, IAccountBookService accountBooks, Factory factory)
    : galneTra.Academics.Finance.PaymentController(finances, accountBooks, factory);
