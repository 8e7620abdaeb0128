/*
 * Account API endpoints for the signed-in caller: a form-based write onto the current account,
 * email confirmation with a token, and a JSON Patch update that applies email and password changes
 * separately from the generic update. Each works through _accounts, using _account.Id as the
 * current user. Write permission is required for the form-based Get and for patching another
 * account.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Threading;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Identity;

using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Services.Security;
using galneTra.Platform.Services;
using galneTra.Platform.Services.Communication;
using galneTra.Platform.API;
using galneTra.Platform;
using galneTra.Platform.Export;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Collections;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;

using galneTra.Platform.ViewModels.Messaging.Emails.Requests;
using galneTra.Platform.ViewModels.Messaging.Requests;
using galneTra.Platform.ViewModels.Messaging.Responses;
using galneTra.Platform.ViewModels.Security.Accounts.Filters;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Responses;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Charges.Filters;
using galneTra.Platform.ViewModels.Security.Identity.Responses;
using galneTra.Platform.ViewModels.Security.Webhooks;
using galneTra.Communication.Standard.Models.Messages;
using galneTra.Communication.Standard.Models.Webhooks;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.Telemetry;
using galneTra.Platform.Standard.Stores;

namespace galneTra.Security.Identity
{
    public partial class AccountController : ApiController<Account, AccountModel, AccountCreateForm, AccountUpdateForm, AccountController>
    {
        #region API

        /// <summary>
        /// Requires write permission on accounts, then maps the form onto the caller's own account
        /// and saves it. The reply is the updated account info or the failed update result.
        /// </summary>
        public async virtual Task<IActionResult> Get(AccountUpdateForm form, CancellationToken token)
        {
            try
            {
                await _authz.EnsureCanWrite<Account>(token);

                var user = await _accounts.Get(_account.Id, token);
                if (user == null)
                {
                    return NotFound;
                }
                user = Map<Account>(form, user);
                var response = await _accounts.Update(user, token);
                if (response.IsOk())
                    return OkAt(await _accounts.AccountInfo(user, token));
                else return response;
            }
            catch (Exception error)
            {
                return Error(error);
            }
        }

        /// <summary>
        /// Confirms the caller's own account. The token arrives URL-encoded and is unescaped before
        /// checking; an already-confirmed account returns its info without using the token.
        /// </summary>
        public async virtual Task<IActionResult> ConfirmEmail(JsonObject body, CancellationToken cancellation)
        {
            try
            {
                var id = _account.Id;
                var confirmation = body["confirmation"]?.GetValue<string>();
                // A missing confirmation throws ArgumentNullException, which the catch below
                // returns as a message result.
                System.ArgumentNullException.ThrowIfNull(confirmation, "confirmationToken");
                var account = await _accounts.Get(id, cancellation);
                if (account == null)
                {
                    return NotFound;
                }
                if (await _accounts.IsEmailConfirmedAsync(account, cancellation))
                {
                    return OkAt(await _accounts.AccountInfo(account, token: cancellation));
                }
                var response = await _accounts.ConfirmEmailAsync(account, Uri.UnescapeDataString(confirmation), cancellation);
                if (response.IsOk())
                {
                    return OkAt(await _accounts.AccountInfo(account, token: cancellation));
                }
                return Result(Lang.Failed_to_verify_your_email__Please_try_again_later_);
            }
            catch (Exception error)
            {
                _logger.Error(error);
                return Result(error.Message);
            }
        }

        /// <summary>
        /// Callers may patch their own account; patching another id requires write permission on
        /// accounts.
        /// </summary>
        public async virtual Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<AccountUpdateForm> patchDocument, CancellationToken token)
        {
            if (id != _account.Id)
            {
                await _authz.EnsureCanWrite<Account>(token);
            }

            // Email and password operations are found by path, case-insensitively, and applied
            // first through dedicated calls. Only the first operation per path is used, and the
            // email is lowercased.
            var email = patchDocument.Operations.FirstOrDefault(x => x.path.ToLower().Equals("/email"))?.value?.ToString()?.ToLower();
            if (email != null)
            {
                var response = await _accounts.ChangeEmailAsync(id, email, token);
                if (response.IsFailure())
                {
                    return response;
                }
            }

            var newPassword = patchDocument.Operations.FirstOrDefault(x => x.path.ToLower().Equals("/password"))?.value?.ToString();
            if (newPassword != null)
            {
                var response = await _accounts.ResetPasswordAsync(id, newPassword, token);
                if (!response.Succeeded)
                {
                    // Password reset errors are joined one per line into the error detail.
                    return Error(Lang.Failed_to_reset_your_password__please_try_again_later_, response.Errors.Select(x => x.Description).Join(Environment.NewLine));
                }
            }

            /* handle lockout */
            await _accounts.UnlockAsync(id, token);

            /* handle other updates */
            var form = new JsonPatchDocument<AccountUpdateForm>();
            // Remaining operations are copied into a fresh patch. If only email or password was
            // sent, Ok returns without the base update; the unlock above runs on every patch that
            // gets that far.
            foreach (var op in patchDocument.Operations
                                        .Where(x => !x.path.ToLower().Equals("/email") &&
                                                    !x.path.ToLower().Equals("/password"))) form.Operations.Add(op);

            if (form.Operations.IsEmpty()) return Ok;

            // The base controller applies the remaining patch operations to the account.
            var reply = await base.UpdateAsync(id, form);
            return reply;
        }

        #endregion
    }
}
