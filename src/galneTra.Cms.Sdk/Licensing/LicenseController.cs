/*
 * Takes a licence order for a school, stamps each order line with this machine's identity, fills
 * the buyer details and forwards the order to the order client. Buyer fields are chosen field by
 * field: the submitted value first, then the school's record, and for country finally the current
 * UI culture. The Get and Query actions allow anonymous callers and read pricing from the licence
 * SDK client. For a signed-in caller, Get also queues a background restore of licence data.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Cms.ViewModels.Orders.Forms;
using galneTra.Data.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Jobs.Tasks;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Finances.Pricings;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;

namespace galneTra.Cms.Sdk.Licensing;

public class LicenseController : ApiController<LicenseController>
{
	private readonly ITaskQueue _tasks;

	private readonly LicenseSdkClient _licenseSdk;

	private readonly MachineSetting _machineSetting;

	private readonly OrderClient _orderClient;

	private readonly Repository<Account> _repository;

	public LicenseController(LicenseSdkClient licenseSdk, MachineSetting machineSetting, OrderClient orderClient, Repository<Account> repository, ITaskQueue tasks, Factory factory) : base(factory)
	{
		_licenseSdk = licenseSdk;
		_machineSetting = machineSetting;
		_orderClient = orderClient;
		_repository = repository;
		_tasks = tasks;
	}

	public async Task<IActionResult> Add(Id schoolId, [FromBody] CreateOrderForm form, CancellationToken token)
	{
		try
		{
			// Only country is used below, as the last fallback for the buyer's country.
			var (country, culture) = CultureInfo.CurrentUICulture.Get();
			var school = await _repository.Of<School>(all: true).FirstAsync(schoolId, token);
			// _account is non-null here only if the caller is signed in, so anonymous callers
			// reach the catch block.
			var account = await _repository.FirstAsync(_account!.Id, token);
			foreach (var item in form.Items)
			{
				item.PricingId = item.PricingId;
				// Every line gets the same machine identity, so an order can only license the
				// machine serving the request.
				item.Number = await _machineSetting!.Id;
				item.Name = _machineSetting.Name;
				item.Quantity = item.Quantity;
				// For example, Name "srv1", UserName "admin" and Architecture "x64" give
				// "srv1/admin x64".
				item.Description = $"{_machineSetting.Name}/{_machineSetting.UserName} {_machineSetting.Architecture}";
			}
			// Each field keeps the caller's value when it is non-null and otherwise takes the
			// school's value, so an empty body still yields buyer details built from the school.
			form.Account = new CreateAccountForm
			{
				FirstName = form.Account?.FirstName ?? school!.Name,
				LastName = form.Account?.LastName ?? school!.Description,
				Email = form.Account?.Email ?? school!.Address?.Email,
				Address = new CreateAddressForm
				{
					Country = form.Account?.Address?.Country ?? school!.Address?.Country ?? country,
					City = form.Account?.Address?.City ?? school!.Address?.City,
					Street = form.Account?.Address?.Street ?? school!.Address?.Street,
					Zip = form.Account?.Address?.Zip ?? school!.Address?.Zip,
					Phone = form.Account?.Address?.Phone ?? school!.Address?.Phone,
					Email = form.Account?.Address?.Email ?? school!.Address?.Email,
					Company = form.Account?.Address?.Company ?? school!.Name
				}
			};
			if (form.Account == null)
			{
				form.Account = new CreateAccountForm
				{
					FirstName = account.FirstName,
					LastName = account.LastName,
					Gender = account.Gender,
					Email = account.Email,
					Address = new CreateAddressForm
					{
						Country = account.Address?.Country ?? country,
						City = account.Address?.City,
						Street = account.Address?.Street,
						Zip = account.Address?.Zip,
						Phone = account.Address?.Phone,
						Email = account.Address?.Email
					}
				};
			}
			// Any failure while loading records, building the form or placing the order is logged
			// and returned through Error instead of Ok.
			await _orderClient.Add(form, token);
		}
		catch (Exception e)
		{
			_logger.Error(e);
			return Error(e);
		}
		return Ok();
	}

	[AllowAnonymous]
	public PricingModel Get(CancellationToken token)
	{
		// A null _account counts as anonymous.
		if (_account?.IsAuthenticated ?? false)
		{
			// Let this run in the background as it may take long to complete
			_tasks.Enqueue<LicenseSdkClient>((license, cancellationToken) => async () => await license.Restore(cancellationToken));
			// The pricing is returned at once without waiting for the queued restore to finish.
			return _licenseSdk.Pricing(token);
		}
		else
			return _licenseSdk.DefaultLicense;
	}

	/// <summary>
	/// The pricings are streamed, so a caller can start reading before the whole sequence has been
	/// produced.
	/// </summary>
	[AllowAnonymous]
	public IAsyncEnumerable<PricingModel> Query(CancellationToken token) => _licenseSdk.Pricings(token);
}
