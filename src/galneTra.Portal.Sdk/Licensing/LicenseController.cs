/*
 * Serves licensing for the portal. Add completes an order before forwarding it to the order SDK
 * client: it loads the target organization and the caller's account, stamps every item with this
 * machine's identity, and fills the order's account from submitted values, then organization data,
 * then the culture's country. Get returns pricing: authenticated callers also queue a background
 * license restore and get server pricing, while everyone else gets the default license. Query
 * streams every available pricing.
 */
using galneTra.Academics.Models.Finance;
using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.Portal.ViewModels.Orders.Forms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Repository = galneTra.Data.Standard.Repository<galneTra.Platform.Models.Security.Identity.Account>;
namespace galneTra.Portal.Sdk.Licensing
{
    public class LicenseController : ApiController<LicenseController>
    {
        private readonly LicenseSdkClient _licenseSdk;
        private readonly MachineSetting _machineSetting;
        private readonly OrderSdkClient _orderSdkClient;
        private readonly Repository _repository;
        private readonly ITaskQueue _tasks;

        public LicenseController(LicenseSdkClient licenseSdk, MachineSetting machineSetting, OrderSdkClient orderSdkClient, Repository repository, ITaskQueue tasks, Platform.Standard.Constructs.Types.Factory factory) : base(factory)
        {
            _licenseSdk = licenseSdk;
            _machineSetting = machineSetting;
            _orderSdkClient = orderSdkClient;
            _repository = repository;
            _tasks = tasks;
        }

        /// <summary>
        /// Any exception from the lookups, the form mapping or the post is logged and returned as
        /// an error result. Success returns Ok with no body.
        /// </summary>
        public async Task<IActionResult> Add(Id organizationId, [FromBody] OrderCreateForm form, CancellationToken token)
        {
            try
            {
                // Only the country part of the current UI culture tuple is kept. It is the last
                // fallback for the address country.
                var (_, country, _) = Platform.Standard.Culture.CultureExtensions.Get(CultureInfo.CurrentUICulture);

                // The organization found by the route id supplies values for any account fields
                // the caller left empty.
                var organization = await _repository
                    .Of<Organization>(true)
                    .FirstAsync(organizationId, token);

                // This is the stored account record of the current caller, found by the id held in
                // the base class's _account.
                var account = await _repository.FirstAsync(_account.Id, token);

                // Each item is tied to the running machine. Number takes the awaited machine id
                // and Name the machine name. Description joins name, user name and architecture,
                // so machine "HOST", user "ann" and architecture "X64" give "HOST/ann X64".
                foreach (var orderItemForm in form.Items)
                {
                    orderItemForm.PricingId = orderItemForm.PricingId;
                    orderItemForm.Number = await _machineSetting.Id;
                    orderItemForm.Name = _machineSetting.Name;
                    orderItemForm.Quantity = orderItemForm.Quantity;
                    orderItemForm.Description = $"{_machineSetting.Name}/{_machineSetting.UserName} {_machineSetting.Architecture}";
                }

                // Each field takes the submitted value first, then the organization's value. For
                // example, with no submitted first or last name, the organization's Name becomes
                // FirstName and its Description becomes LastName. Country falls back finally to
                // the culture's country, and Company to the organization name.
                form.Account = new AccountCreateForm
                {
                    FirstName = ((AccountUpdateForm) form.Account)?.FirstName ?? organization?.Name,
                    LastName = ((AccountUpdateForm) form.Account)?.LastName ?? organization?.Description,
                    Email = form.Account?.Email ?? organization?.Address?.Email,

                    Address = new AddressCreateForm
                    {
                        Country = form.Account?.Address?.Country ?? organization?.Address?.Country ?? country,
                        City = form.Account?.Address?.City ?? organization?.Address?.City,
                        Street = form.Account?.Address?.Street ?? organization?.Address?.Street,
                        Zip = form.Account?.Address?.Zip ?? organization?.Address?.Zip,
                        Phone = form.Account?.Address?.Phone ?? organization?.Address?.Phone,
                        Email = form.Account?.Address?.Email ?? organization?.Address?.Email,
                        Company = form.Account?.Address?.Company ?? organization?.Name,
                    }
                };

                // When no account is set at this point, the caller's own account data is used,
                // with the culture's country as the fallback.
                if (form.Account is null)
                {
                    form.Account = new()
                    {
                        FirstName = account.FirstName,
                        LastName = account.LastName,
                        Gender = account.Gender,
                        Email = account.Email,
                        Address = new()
                        {
                            Country = account.Address?.Country ?? country,
                            City = account.Address?.City,
                            Street = account.Address?.Street,
                            Zip = account.Address?.Zip,
                            Phone = account.Address?.Phone,
                            Email = account.Address?.Email,
                        }
                    };
                }

                // Awaited inside the try block, so a failed post is logged and returned as an
                // error rather than escaping.
                await _orderSdkClient.Add(form, token);
            }
            catch (Exception x)
            {
                _logger.Error(x);
                return this.Error(x);
            }

            return Ok;
        }

        [AllowAnonymous]
        public async Task<PricingModel> Get(CancellationToken token)
        {
            // A null or unauthenticated _account skips the server and gets the default license.
            if (_account?.IsAuthenticated ?? false)
            {
                // The restore runs later through the task queue on a LicenseSdkClient the queue
                // supplies. The pricing fetched below does not wait for it.
                _tasks.Enqueue<Sdk.Licensing.LicenseSdkClient>(
                    (license, cancellationToken) => license.Restore(cancellationToken));

                var licence = await _licenseSdk.Pricing(token);
                return licence;
            }

            return _licenseSdk.DefaultLicense;
        }

        /// <summary>
        /// Open to anonymous callers; the pricings stream straight from the license client without
        /// buffering.
        /// </summary>
        [AllowAnonymous]
        public IAsyncEnumerable<PricingModel> Query(CancellationToken token)
            => _licenseSdk.Pricings(token);
    }
}
