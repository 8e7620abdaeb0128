/*
 * Handles sign-up, JSON-patch updates and password reset for accounts. Sign-up checks the
 * public-signup setting, maps the form, and logs an unauthenticated caller in if the email already
 * exists. Otherwise it creates the account, sends the confirmation email and returns the account
 * info. Password reset always works on the current caller's own id, marks the email confirmed
 * after a successful change, and returns the account info. Exceptions in sign-up and reset are
 * logged and turned into result messages.
 */
using System.Text.Json.Nodes;
using Google.Apis.Auth;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Security.Identity;

public partial class AccountController(
    IdentityService<Account,AccountModel,AccountController> service) : ApiController<Account,AccountModel,AccountCreateForm,AccountUpdateForm,AccountController>(service)
{
    /// <summary>
    /// Anonymous so that new users can reach it. Public signup is blocked only when it is disabled
    /// and at least one account already exists, and then only for callers without write access to
    /// Staff in the form's organization.
    /// </summary>
    [HttpPut(nameof(CreateAsync))]
    [AllowAnonymous]
    public async Task<IActionResult> CreateAsync(
        [FromForm] AccountCreateForm form,
        CancellationToken token)
    {
        try
        {
            // check if the platform allows public signup.
            if (_authSetting.Value.DisablePublicSignup && await _accounts.Any(token))
            {
                // check if this account has permission to create an account for this organization
                if(!await _authz.CanWrite<Staff>(form.OrganizationId, null, token))
                    return Result(string.Format(Lang.This_platform_does_not_allow_public_sign_up__0_Please_contact_your_administrator_to_create_an_account_,Environment.NewLine));
            }

            // map the form to a model.
            var member = Map<Account>(form);
            // Copies the form's Id onto the member so that the GetBy lookups after AddAsync can
            // search by that id.
            member.Id = form.Id;
            // Falls back to the part of the email before '@', so "jane" is taken from an address
            // starting "jane@". With no email, the first name stays null.
            if (form.FirstName.IsEmpty()) member.FirstName = form.Email?.Split('@').FirstOrDefault();

            // we already have an account... so lets log them in. 

            if (!_account.IsAuthenticated && await _accounts.Any(member.Email, token))
            {
                // An unauthenticated caller whose email is already registered is logged in with
                // the submitted password instead of getting a new account.
                return await Login(new LoginForm
                {
                    Email = member.Email,
                    Password = form.Password,
                    OrganizationId = form.OrganizationId
                }, token);
            }

            // attempt to create the Account account
            var args = await _accounts.AddAsync(member,form.Password,form.SecurityPin?.CodePin,send:false,token);

            // If creation fails, a matching but unconfirmed account gets the welcome email again
            // instead of an error.
            if (args.IsFailure())
            {
                var oldMember = await _accounts.GetBy(member.Id,member.Email??member.UserName, member.FirstName, member.LastName, member.DateOfBirth, token);
                // If there is no match, or the match is already confirmed, the original failure is
                // returned.
                if (oldMember is null || oldMember.EmailConfirmed) return args;
                await _emails.Value.Enqueue( oldMember.Id, EmailTemplate.welcome, token);
                return Result(Lang.Your_account_is_already_created__please_check_your_email_to_verify_your_account_);
            }

            // load the new account info
            var account = await _accounts.GetBy(member.Id,member.Email??member.UserName, member.FirstName, member.LastName, member.DateOfBirth, token);
            // AddAsync ran with send:false, so the confirmation email is sent here, after the new
            // account is reloaded.
            await _accounts.SendEmailConfirmationAsync(account, token);
            var accountModel = await _accounts.AccountInfo(account, token);
            return OkAt(accountModel);
        }
        catch (Exception e)
        {
            _logger.Error(e,$"Error during signup {form?.Email}: {Environment.NewLine} {e}");
            return Result(Lang.Failed_to_sign_up__please_try_again_later_);
        }
    }

    [HttpPatch("patch/{id}")]
    public async Task<IActionResult> UpdateAsync(
        Id id,
        [FromBody] JsonPatchDocument<AccountUpdateForm> patchDocument, 
        CancellationToken token)
    {
        return await base.UpdateAsync(id, patchDocument, token);
    }

    [HttpPost(nameof(ResetPassword))]
    public async Task<IActionResult> ResetPassword(
        [FromBody] JsonObject body,
        CancellationToken cancellation)
    {
        try
        {
            // The target account comes from the current caller, never from the request body.
            var memberId = _account.Id;
            // Gives null when the body has no "password" key.
            var password = body["password"]?.GetValue<string>();

            // get the account with all details (no security check on read)
            var account = await _accounts.Get(memberId, cancellation);
            if (account is null) return NotFound;

            var result = await _accounts.ResetPasswordAsync(account.Id, password, cancellation);
                
            // check the result
            if (result.Succeeded)
            {
                // verify the account if it's not verified
                if(!account.EmailConfirmed)
                {
                    // This bulk update writes straight to the database. The already-loaded account
                    // object keeps its old EmailConfirmed value when it is passed to AccountInfo
                    // below.
                    await _repository.Where(e => e.Id == account.Id)
                        .ExecuteUpdateAsync(e => e.SetProperty(a => a.EmailConfirmed, true), cancellation);
                }

                var info = await _accounts.AccountInfo(account, cancellation);
                return OkAt(info);
            }

            // Reached when ResetPasswordAsync reports it did not succeed.
            return Result(Lang.Failed_to_reset_your_password__please_try_again_later_);
        }
        catch (Exception e)
        {
            _logger.Error(e);
            return Result(e.Message);
        }
    }
}
