using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.App.Modules;

/// <summary>Web tier controller for AccountBooks.</summary>
public class AccountBookController(IAccountBookService accountBooks, Factory factory)
    : galneTra.Academics.Finance.AccountBookController(accountBooks, factory);
