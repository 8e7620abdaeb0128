/*
 * Exposes the account endpoints that sign users up, edit, look up, verify and reset accounts, and
 * sign users in through Google. Most actions follow one path: find the account through _accounts
 * by email, by a given id or by _account.Id, apply the change, then answer with OkAt over
 * _accounts.AccountInfo. Failures become Result or Error responses. The settings and services the
 * actions need are held in Lazy fields built from the Factory, so each is created only on first
 * use.
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

using galneTra.Communication.Standard.Defs;
using galneTra.Platform.API;
using galneTra.Platform.Definition;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Security.Standard;

using Google.Apis.Auth;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;


namespace galneTra.Security.Identity;


public partial class AccountController : ApiController<Account, AccountModel, AccountCreateForm, AccountUpdateForm, AccountController>
{
	/// <summary>
	/// Each Lazy defers factory.New until Value is first read, so a request that never reads a
	/// field never builds its dependency.
	/// </summary>
	private readonly Lazy<AuthSetting> _authSetting;
	private readonly Lazy<EmailingSetting> _emailingSetting;
	private readonly Lazy<IEmailService> _emails;
	private readonly Lazy<IFilesService> _files;
	private readonly Lazy<ResilientHttpClient> _http;
	private readonly Lazy<IMaintenanceService> _maintenance;


	public AccountController(Factory factory) : base(factory)
	{
		_authSetting = new Lazy<AuthSetting>(factory.New<AuthSetting>);
		_emailingSetting = new Lazy<EmailingSetting>(factory.New<EmailingSetting>);
		_emails = new Lazy<IEmailService>(factory.New<IEmailService>);
		_files = new Lazy<IFilesService>(factory.New<IFilesService>);
		_http = new Lazy<ResilientHttpClient>(factory.New<ResilientHttpClient>);
		_maintenance = new Lazy<IMaintenanceService>(factory.New<IMaintenanceService>);
	}


	/// <summary>
	/// Register a new user account
	/// </summary>
	[HttpPost]
	[AllowAnonymous]
	[ProducesResponseType(typeof(AccountModel), 200)]
	public virtual async Task<IActionResult> Signup([FromBody] AccountCreateForm form, CancellationToken token)
	{
		try
		{
			// A duplicate email is refused with a warning before anything is mapped or stored; the
			// email is looked up as given, without lowercasing.
			if (await _accounts.GetByEmail(form.Email, token) is not null)
			{
				return Result(string.Format(Lang.An_account_with__0__already_exists__please_sign_in_or_reset_your_password_, form.Email), Lang.Warning);
			}

			var entity = Map<Account>(form);

			// The account and its password are stored in one call, and a non-OK result is returned
			// to the caller unchanged.
			var result = await _accounts.AddAsync(entity, form.Password, null, false, token);

			if (!result.IsOk())
				return result;

			// The confirmation email goes out only after the account exists; if sending throws,
			// the catch answers with Error while the account stays added.
			await _accounts.SendEmailConfirmationAsync(entity, token);

			var account = await _accounts.AccountInfo(entity, token);

			return OkAt(account);
		}
		catch (Exception ex)
		{
			return Error(ex);
		}
	}


	/// <summary>
	/// Update an existing item
	/// </summary>
	[HttpPut]
	[ProducesResponseType(typeof(AccountModel), 200)]
	public virtual async Task<IActionResult> Update(
	[FromBody] AccountUpdateForm form, CancellationToken token)
	{
		try
		{
			// Needs write permission on accounts and then edits the account found by _account.Id;
			// no id from the request is used.
			await _authz.EnsureCanWrite<Account>(token);

			var account = await _accounts.Get(_account.Id, token);

			if (account == null)
				return NotFound;

			// The form is applied onto the loaded entity rather than onto a new one, and that same
			// instance is passed to Update.
			account = Map(form, account);

			var result = await _accounts.Update(account, token);

			if (!result.IsOk())
				return result;

			var response = await _accounts.AccountInfo(account, token);

			return OkAt(response);
		}
		catch (Exception ex)
		{
			return Error(ex);
		}
	}


	/// <summary>
	/// Update an existing item
	/// </summary>
	[HttpPatch]
	[ProducesResponseType(typeof(AccountModel), 200)]
	public async Task<IActionResult> Update(
		Id id,
		[FromBody] JsonPatchDocument<AccountUpdateForm> patchDocument, CancellationToken token)
	{
		// Write permission is checked only when the patched id differs from _account.Id, so an
		// account may patch itself without it.
		if (id != _account.Id)
		{
			await _authz.EnsureCanWrite<Account>(token);
		}

		var email = patchDocument.Operations.FirstOrDefault(x => x.path.ToLower().Equals("/email"))?.value?.ToString()?.ToLower();
		if (email != null)
		{
			var response = await _accounts.ChangeEmailAsync(id, email, token);
			if (response.IsFailure())
			{
				return response;
			}
		}

		// The password operation is found the same way, but its value keeps its case; identity
		// errors are joined one per line into the error detail.
		var newPassword = patchDocument.Operations.FirstOrDefault(x => x.path.ToLower().Equals("/password"))?.value?.ToString();
		if (newPassword != null)
		{
			var response = await _accounts.ResetPasswordAsync(id, newPassword, token);
			if (!response.Succeeded)
			{
				return Error(Lang.Failed_to_reset_your_password__please_try_again_later_, response.Errors.Select(x => x.Description).Join(Environment.NewLine));
			}
		}

		/* handle lockout */
		await _accounts.UnlockAsync(id, token);

		/* handle other updates */
		var form = new JsonPatchDocument<AccountUpdateForm>();
		// Email and password operations were handled above, so only the remaining operations are
		// copied into a fresh document for the base update. A patch that held only those two ends
		// at the plain Ok after the unlock.
		foreach (var op in patchDocument.Operations
									.Where(x => !x.path.ToLower().Equals("/email") &&
												!x.path.ToLower().Equals("/password"))) form.Operations.Add(op);

		if (form.Operations.IsEmpty()) return Ok;

		return await base.UpdateAsync(id, form);
	}


	/// <summary>
	/// Locate one item, by the given id, filter
	/// </summary>
	[ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
	[ActionName("")]
	[Produces(typeof(AccountModel))]
	public async Task<IActionResult> Get(
		[FromQuery(Name = "id")] Id? id, 
		[FromQuery(Name = "organization_id")] Id? organizationId, 
		[FromQuery(Name = "staff_id")] Id? staffId, CancellationToken token)
	{
		try
		{
			// A staff id is tried first; when it matches nothing the request falls through to the
			// id path, so a staff_id alone with no match ends in 400.
			if (staffId is not null)
			{
				var account = await 
					_accounts.GetAccountInfoByStaffId(staffId, token);

				if (account is not null)
					return OkAt(account);
			}

			if (id == null)
				return new BadRequestResult();

			// With an organization id the service builds the whole response itself; otherwise the
			// entity is loaded by id, and a missing entity gives 404.
			if (organizationId is not null)
				return await _accounts.GetAccountInfo(id, organizationId, token);

			var entity = await _accounts
				.Get(id.Value.Value, token);

			if (entity is null)
				return NotFound;

			return OkAt(await _accounts.AccountInfo(entity, token));
		}
		catch (Exception ex)
		{
			return Error(ex);
		}
	}


	/// <summary>
	/// List of items
	/// </summary>
	public async IAsyncEnumerable<AccountModel>
		Query([FromQuery] SearchFilter filter,
		[EnumeratorCancellation] CancellationToken token)
	{
		yield break;
	}


	/// <summary>
	/// Get account info, by email
	/// </summary>
	[ProducesResponseType(typeof(AccountModel), 200)]
	public async Task<IActionResult> ByEmail(
		[FromQuery] string? email,
		CancellationToken cancellation)
	{
		try
		{
			// A null or unknown email yields 404, and no lowercasing is applied here.
			var account = await _accounts.GetByEmail(email, cancellation);
			if (account == null)
				return NotFound;
			var response = await _accounts.AccountInfo(account, cancellation: cancellation);
			return OkAt(response);
		}
		catch (Exception ex)
		{
			return Error(ex);
		}
	}


	/// <summary>
	/// Verify account email address
	/// </summary>
	[HttpPut]
	[ProducesResponseType(typeof(AccountModel), 200)]
	public async Task<IActionResult> VerifyEmail([FromBody] JsonObject body, CancellationToken cancellation)
	{
		try
		{
			// The account comes from _account.Id. A missing "confirmation" value throws, and the
			// catch turns that into a Result carrying the exception message.
			var accountId = _account.Id;
			
			// confirmationToken is URL encoded
			var confirmationToken = body["confirmation"]?.GetValue<string>();

			ArgumentNullException.ThrowIfNull(confirmationToken);

			var account = await _accounts.Get(accountId, cancellation);

			if (account is null)
				return NotFound;

			// if the email has already been confirmed,
			// prepare and ok response
			if (await _accounts.IsEmailConfirmedAsync(account, cancellation))
			{
				var response = await _accounts.AccountInfo(account, cancellation: cancellation);
				
				return OkAt(response);
			}
			// else confirm the email
			else
			{
				// The token is unescaped before confirming, e.g. "%2B" becomes "+"; a failed
				// confirmation falls through to the failure message below.
				var response = await _accounts
					.ConfirmEmailAsync(account, Uri.UnescapeDataString(confirmationToken), cancellation);

				if (response.IsOk())
				{
					var result = await _accounts.AccountInfo(account, cancellation: cancellation);
					// return success
					return OkAt(result);
				}
			}

			return Result(Lang.Failed_to_verify_your_email__Please_try_again_later_);
		}
		catch (Exception ex)
		{
			_logger.Error(ex);

			return Result(ex.Message);
		}
	}


	/// <summary>
	/// Forget password
	/// </summary>
	[HttpPatch]
	[AllowAnonymous]
	public async Task<IActionResult> ForgotPassword([FromBody] JsonObject body, CancellationToken token)
	{
		var email = body["email"]?.GetValue<string>();

		// The email is lowercased for lookup, and a missing email or unknown account gives 404.
		// Otherwise the ForgetPassword template is queued for that account, and the queue's error
		// is returned when queuing fails.
		var account = await _accounts.GetByEmail(email?.ToLower(), token);

		if (account == null)
			return NotFound;

		var message = await _emails.Value.Enqueue(
			account.Id, EmailTemplate.ForgetPassword, token);

		if (message.Succeeded)
		{
			return Result(Lang.Please_check_your_email_for_confirmation_, Lang.Success, 200);
		}

		return message.Error;
	}


	/// <summary>
	/// Reset password
	/// </summary>
	[HttpPatch]
	[AllowAnonymous]
	[ProducesResponseType(typeof(AccountModel), 200)]
	public async Task<IActionResult> ResetPassword([FromBody] JsonObject body, CancellationToken cancellation)
	{
		try
		{
			// The account to reset comes from _account.Id; the body supplies only the new
			// password.
			var accountId = _account.Id;
			var newPassword = body["password"]?.GetValue<string>();

			var account = await _accounts.Get(accountId, cancellation);

			if (account == null)
				return NotFound;

			var result = await _accounts.ResetPasswordAsync(account.Id, newPassword, cancellation);

			if (result.Succeeded)
			{
				// A successful reset also marks the email confirmed, written straight to the
				// database with ExecuteUpdateAsync rather than through the loaded entity.
				if (account.EmailConfirmed == false)
				{
					await _repository.Where(e => e.Id == account.Id)
						.ExecuteUpdateAsync(e => e.SetProperty(a => a.EmailConfirmed, true), cancellation);
				}

				var response = await _accounts.AccountInfo(account, cancellation);

				// return success
				return OkAt(response);
			}

			return Result(Lang.Failed_to_reset_your_password__please_try_again_later_);
		}
		catch (Exception ex)
		{
			_logger.Error(ex);

			return Result(ex.Message);
		}
	}


	[AllowAnonymous]
	public async Task<IActionResult> Any(Id? id, [FromServices] IRepository<Account> repository, CancellationToken cancellation)
	{
		// Without an id this answers whether any account other than Id 1 exists, the same test
		// Login uses for its initialization response. With an id it answers whether that account
		// is active.
		if (!id.HasValue)
			return OkAt(await repository.AnyAsync(e => e.Id != 1, cancellation));

		var result = await IsAccountActive(id.Value, cancellation);

		return OkAt(result);
	}

	public Task<bool> IsAccountActive(Id accountId, CancellationToken token)
		=> _accounts.AccountActive(accountId, token);

	public IAsyncEnumerable<KeyValue<string, Country>> Countries(CancellationToken token)
		=> _accounts.Countries(token);

	public IAsyncEnumerable<string> PlaceOfBirths(CancellationToken token)
		=> _accounts.PlaceOfBirths(token);


	/// <summary>
	/// Google OAuth API validation with local account checkups & creation
	/// </summary>
	[HttpPost]
	[AllowAnonymous]
	public virtual async Task<IActionResult> GoogleAuth([FromBody] JsonObject body, CancellationToken token)
	{
		// The "credential" entry is read without a check, so a missing one passes null into
		// validation. Validation uses the configured Google key as audience. When a certificates
		// URL is set it fetches keys through a GoogleCertificates client; otherwise Factory
		// returns null and the default client is used.
		try
		{
			((IDictionary<string, JsonNode?>)body).TryGetValue("credential", out var idToken);

			// Validate the ID token and extract user info
			var userInfo = await GoogleJsonWebSignature.ValidateAsync(
				idToken?.ToString(), new GoogleJsonWebSignature.ValidationSettings
				{
					Audience = [_authSetting.Value.Google.Key!],
					HttpClientFactory = GoogleCertificates.Factory(_authSetting.Value.Google.CertificatesUrl),
				});

			// Only Google-verified emails continue, since the local account below is created with
			// EmailConfirmed already true.
			if (userInfo.EmailVerified == false)
				return Result(Lang.Your_google_email_is_not_verified_);

			// Check if account exists in local DB
			var account = await _accounts.GetByEmail(userInfo.Email, token);

			// if account not found, make a local copy
			if (account is null)
			{
				// A first Google sign-in creates a local account with the lowercased email as user
				// name and the token's JwtId stored as GoogleId, which Login checks to send the
				// user back to Google. The account is added through the overload that takes no
				// password.
				var localCopy = new Account
				{
					FirstName = userInfo.GivenName,
					LastName = userInfo.FamilyName,
					Email = userInfo.Email?.ToLower(),
					UserName = userInfo.Email?.ToLower(),
					EmailConfirmed = true,
					Preference = new Preference
					{
						Auth = new AuthPreference
						{
							GoogleId = userInfo.JwtId,
							Thumbnail = userInfo.Picture,
							Picture = userInfo.Picture,
						},
						Culture = new CulturePreference(Culture),
					},
				};
				account = localCopy;

				await _accounts.AddAsync(account, token);
			}

			// The account is read back by email after any creation, so an insert that left no row
			// shows as the failure message.
			var localAccount = await _accounts.GetByEmail(account.Email, token);

			// finally
			if (localAccount is null) return Result(Lang.Failed_to_create_local_user_account_);

			var response = await _accounts.AccountInfo(localAccount, token);

			return OkAt(response);
		}
		catch (Exception ex)
		{
			_logger.Error(ex);

			// Any exception, from token validation to storage, is logged and reported as the same
			// Google failure message.
			return Result(string.Format(Lang.Failed_to_login_with__0___please_try_again_later_, "Google"));
		}
	}
}
