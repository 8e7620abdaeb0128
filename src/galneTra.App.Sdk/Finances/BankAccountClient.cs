/*
 * Lists a school's bank accounts. The base type is bound to the bank account model and its create
 * and update forms.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.BankAccounts;
using galneTra.Platform.ViewModels.Finances.BankAccounts.Forms;
using System.Text.Json;

namespace galneTra.App.Sdk.Finances
{
    public class BankAccountClient(ResilientHttpClient resilientHttpClient, JsonSerializerOptions jsonSerializerOptions) : ResilientHttpClient<BankAccountModel, CreateBankAccountForm, UpdateBankAccountForm>(resilientHttpClient, jsonSerializerOptions)
    {
        /// <summary>
        /// The params array follows the optional includeAll, so a filter cannot be passed without
        /// it. All(schoolId, f =&gt; ...) fails to compile because the lambda tries to bind to the
        /// bool, so write All(schoolId, false, f =&gt; ...). includeAll is sent under the name
        /// "includeAll" and is false when left out.
        /// </summary>
        public IAsyncEnumerable<BankAccountModel> All(Id schoolId,
                                                      bool includeAll = false,
                                                      params
                                                      Action<QueryFilter>[] queryFilterFuncs) => Http.To(schoolId)
                                                                                                     .With(includeAll, nameof(includeAll))
                                                                                                     .With(queryFilterFuncs)
                                                                                                     .EnumerateAsync<BankAccountModel>(nameof(All));
    }
}
