/*
 * Declares the account operations used by the security layer: sign-in, password and email
 * confirmation handling, activation checks, lookups by id or personal details, profile models, and
 * reference lists of countries and birthplaces. Most commands return IActionResult, so callers
 * receive a ready HTTP outcome. Lookups and checks return entities, flags or models directly.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Security.Accounts;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
namespace galneTra.Security.Standard;
public interface IAccountService
{
	Task<bool> IsEmailConfirmedAsync(Account account, CancellationToken token);

	/// <summary>
	/// Returns an IdentityResult rather than an IActionResult, so the caller must inspect Succeeded
	/// and Errors itself.
	/// </summary>
	Task<IdentityResult> ResetPasswordAsync(long accountId, string? newPassword, CancellationToken cancellation);

	Task<IActionResult> ChangeEmailAsync(long accountId, string newEmail, CancellationToken cancellation);

	Task<IActionResult> UnlockAsync(long accountId, CancellationToken cancellation);

	/// <summary>
	/// This uses the fully qualified name because Microsoft.AspNetCore.Mvc, imported above, also
	/// defines a SignInResult type.
	/// </summary>
	Task<Microsoft.AspNetCore.Identity.SignInResult> PasswordSignInAsync(Account account, string password, bool lockoutOnFailure, CancellationToken token);

	Task<string> GenerateEmailConfirmationTokenAsync(long accountId, CancellationToken token);

	Task<IActionResult> ConfirmEmailAsync(Account account, string token, CancellationToken cancellation);

	Task<IActionResult> SendEmailConfirmationAsync(Account account, CancellationToken token);

	Task<IActionResult> AddAsync(Account account, string password, string? codePin, bool lockout, CancellationToken token);

	Task<IActionResult> AddAsync(Account account, CancellationToken token);

	Task<bool> Any(CancellationToken token);

	Task<bool> Any(string email, CancellationToken token);

	Task<Account> GetByEmail(string email, CancellationToken token);

	/// <summary>
	/// Takes an optional id together with name, email and birth date, for lookups where the id may
	/// be missing.
	/// </summary>
	Task<Account> GetBy(long? accountId, string email, string firstName, string lastName, DateTimeOffset? birthDate, CancellationToken token);

	Task<Account> Get(CancellationToken token);

	Task<Account> Get(long? accountId, CancellationToken token);

	Task<bool> HasPassword(long? accountId, CancellationToken token);

	Task<AccountModel> AccountInfo(Account account, long? organizationId, CancellationToken cancellation);

	Task<AccountModel> AccountInfo(Account account, CancellationToken cancellation);

	Task<AccountModel> AccountInfo(long? organizationId, CancellationToken cancellation);

	Task<AccountModel> AccountInfo(CancellationToken cancellation);

	/// <summary>
	/// The only member that returns a plain value rather than a task. The lifespan sets how long
	/// the token is meant to stay valid.
	/// </summary>
	string GenerateToken(long? id, TimeSpan lifespan, CancellationToken token);
	Task<IActionResult> Update(Account entity, CancellationToken token);

	Task<IActionResult> Update(long id, Action<Account> callback, CancellationToken token);

	Task<bool> AccountActive(long accountId, CancellationToken token);

	Task<IActionResult> Active(long? staffId, CancellationToken token);

	Task<IActionResult> Active(long? accountId, long? organizationId, CancellationToken token);

	/// <summary>
	/// Unlike Active, this gives no result value, so its outcome reaches callers only through how
	/// the task completes.
	/// </summary>
	Task EnsureActive(long? staffId, CancellationToken token);
	Task EnsureActive(long? accountId, long? organizationId, CancellationToken token);
	/// <summary>
	/// Pairs are streamed asynchronously, so callers enumerate them with await foreach.
	/// </summary>
	IAsyncEnumerable<KeyValue<string, Country>> Countries(CancellationToken token);
	IAsyncEnumerable<string> PlaceOfBirths(CancellationToken token);
	Task<IActionResult> DeleteAsync(long accountId, CancellationToken token);
	/// <summary>
	/// The only model lookup whose result is declared nullable.
	/// </summary>
	Task<AccountModel?> GetAccountInfoByStaffId(long? staffId, CancellationToken token);
	Task<IActionResult> GetAccountInfo(long? accountId, long? organizationId, CancellationToken token);
	Task<List<Membership>> Memberships(long? teamId, long? staffId, CancellationToken token);
}
