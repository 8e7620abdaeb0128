/*
 * Signs a user in by email and password and turns each sign-in outcome into its own localized
 * response. An unknown email and any unexpected error end in the same incorrect-credentials
 * message that a wrong password gets. Every branch first resolves the account through _accounts;
 * only the catch-all arm makes further lookups. A private iterator pages and searches accounts
 * after a read-permission check.
 */
using galneTra.Platform.API;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Security.Standard;
using Humanizer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Security.Identity;

public partial class AccountController : ApiController<Account, AccountModel, AccountCreateForm, AccountUpdateForm, AccountController>
{
    #region async Task<IActionResult> Login(LoginForm form, CancellationToken cancellation)
    [AllowAnonymous]
    [HttpPost]
    [Route("Login")]
    [Produces("application/json")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status403Forbidden)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [ProducesResponseType(StatusCodes.Status408RequestTimeout)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    public async Task<IActionResult> Login(LoginForm form, CancellationToken cancellation)
    {
        try
        {
            var account = await _accounts.GetByEmail(form.Email?.ToLower(), cancellation);
                // An unknown email throws here and lands in the empty ArgumentNullException catch,
                // which falls through to the final return.
                ArgumentNullException.ThrowIfNull(account, "account");

            var signInResult = await _accounts.PasswordSignInAsync(account, form.Password, true, cancellation);
            
            // Arms are tried top to bottom, so an unconfirmed email with emailing enabled is
            // reported before lockout, two-factor or not-allowed, even when one of those also
            // holds. The last arm handles plain failures in this order: it sends Google- or
            // Facebook-linked accounts to their provider, answers 412 when the account has no
            // password, and answers 306 with an initialization title when no account other than Id
            // 1 exists. Otherwise it gives the generic message.
            return signInResult switch
            {
                null => Result(Lang.Username_or_password_is_incorrect),

                { Succeeded: true } => OkAt(await _accounts.AccountInfo(account, form.OrganizationId, cancellation)),

                { Succeeded: false } when !account.EmailConfirmed && _emailingSetting.Value.IsEnabled
                    => Result(Lang.You_must_verify_your_account_before_signing_),

                { IsLockedOut: true }
                    => Result(
                        detail: string.Format(Lang.Your_account_is_locked_out__0_Please_try_again_later_in__1_, Environment.NewLine, account.LockoutEnd?.Humanize())),

                { RequiresTwoFactor: true }
                     => Result(Lang.Login_Two_factor_authentication_is_required_),
                     
                { IsNotAllowed: true }
                     => Result(Lang.Login_Your_account_is_not_allowed_to_sign_in_),

                _ => account.Preference?.Auth?.GoogleId is not null
                    ? Result(Lang.Your_account_is_linked_to_Google__Please_use_Google_to_sign_in_)
                    : account.Preference?.Auth?.FacebookId is not null
                        ? Result(Lang.AcYour_account_is_linked_to_Facebook__Please_use_Facebook_to_sign_in_):
                        await _accounts.HasPassword(account.Id, cancellation) == false
                            ? Result(detail: Lang.Please_use_the__Forgot_Password__link_to_reset_your_password_,
                                     title: Lang.Your_account_does_not_have_a_password,
                                     statusCode: StatusCodes.Status412PreconditionFailed)
                            : await _repository.AnyAsync(e => e.Id != 1, cancellation) == false
                                ? Result(detail: Lang.This_is_no_account_on_this_platform__Please_create_your_account_,
                                         title: Lang.Initialization,
                                         statusCode: StatusCodes.Status306SwitchProxy)
                                : Result(Lang.Username_or_password_is_incorrect)
            };
        }
        catch (ArgumentNullException) { }
        catch (OperationCanceledException)
        {
            // Cancellation is the only failure with its own status: it is logged as a warning with
            // the submitted email and answered with 408.
            _logger.Warn($"Login request cancelled/timed out for email: {form.Email}");
            return Result(Lang.The_request_has_timed_out__Please_try_again_later_, statusCode: StatusCodes.Status408RequestTimeout);
        }
        catch (Exception exception)
        {
            // Log the exception for debugging purposes
            _logger.Error(exception, $"Login failed for email: {form.Email}");
        }
        // Reached after a swallowed ArgumentNullException or a logged unexpected exception.
        return Result(Lang.Username_or_password_is_incorrect);
    }
    #endregion

    /// <summary>
    /// Checks read permission before building the query, so an unauthorized caller fails as soon as
    /// enumeration starts. The query leaves out Id 1 and sorts newest first. It keeps rows whose
    /// email, first or last name contains filter.Search, or every row when Search is null. It then
    /// pages, e.g. Skip 20 with Take 10 gives the third page of ten.
    /// </summary>
    private async IAsyncEnumerable<AccountModel> SearchAccounts(SearchFilter filter, [EnumeratorCancellation] CancellationToken token)
    {
        await this._authz.EnsureCanRead<Account>(token);
        var source = _repository.Of<Account>(true)
            .Where(e => e.Id != 1)
            .OrderByDescending(e => e.CreatedOn)
            .Where(e => filter.Search == null
                || e.Email.Contains(filter.Search)
                || e.FirstName.Contains(filter.Search)
                || e.LastName.Contains(filter.Search))
            .Skip(filter.Skip)
            .Take(filter.Take);

        // A plain foreach, not await foreach, so the rows are read synchronously, and each is
        // mapped to AccountModel as it is yielded.
        foreach (var account in source)
            yield return Map<AccountModel>(account);
    }
}
