/*
 * Adds account lookup and sign-in endpoints: account info by email for logged-in callers,
 * resending the confirmation email through the email queue, Google sign-in from a Google ID token,
 * and password login. Each resolves the account through _accounts.GetByEmail and returns
 * _accounts.AccountInfo for it, except that Google sign-in on first use creates the account and
 * returns the AddAsync result.
 */
using galneTra.Platform.API;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constants;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Security.Accounts;
using galneTra.Platform.Standard.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Security.Account;
using galneTra.Platform.Standard.Models.Security.Identity.Authorization;
using galneTra.Platform.Standard.Models.Security.Identity.Validation;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Services;
using galneTra.Platform.Standard.Services.Cache;

using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Scolaria;
using galneTra.Platform.ViewModels.Scolaria.Forms;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Platform.ViewModels.Shared.Forms;
using galneTra.Security.Standard;
using galneTra.Security.Standard.Constants;

using Google.Apis.Auth;

using Humanizer;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq.Expressions;
using System.Net.Http;
using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using static galneTra.Platform.Standard.Lang;
using static Microsoft.AspNetCore.Http.StatusCodes;
using static System.String;
using static System.Threading.Tasks.Task;
using static System.Threading.Timeout;

namespace galneTra.Security.Identity
{
    public partial class AccountController : ApiController<Account, AccountModel, AccountCreateForm, AccountUpdateForm, AccountController>
    {
        /// <summary>
        ///     Fetches the account information for the given email.
        /// </summary>
        [HttpGet("info/{email}")]
        [Authorize(Policy = LoggedIn), ProducesResponseType(Status200OK), ProducesResponseType(Status404NotFound)]
        public async Task<IActionResult> Info(string email, CancellationToken cancellation)
        {
            try
            {
                // Returns 404 when no account has this email; other failures are logged and
                // rethrown to the pipeline.
                var account = await _accounts.GetByEmail(email, cancellation);
                if (account == null)
                    return NotFound;
                var my = await _accounts.AccountInfo(account, cancet: cancellation);
                return OkAt(my);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
        }

        [Queue(Queues.EmailQueue), HttpPost("request/confirm"), AllowAnonymous]
        [ProducesResponseType(Status404NotFound), ProducesResponseType(Status200OK)]
        public async Task<IActionResult> ResendEmailConfirmation([FromBody] JsonObject body, CancellationToken token)
        {
            // A missing email key gives null, which is passed to the lookup unchanged.
            var email = body["email"]?.GetValue<string>();
            var account = await _accounts.GetByEmail(email?.ToLower(), token);

            if (account == null)
                return NotFound;

            // Only queues the confirmation mail; success means it was enqueued, not delivered.
            var ctx = await _emails.Value.Enqueue(account.Id, EmailTemplate.ConfirmEmail, token);

            if (ctx.Succeeded)
                return Result(Lang.Please_check_your_email_for_confirmation_, Success, Status200OK);

            return ctx.Error;
        }

        [HttpPost("google")]
        [AllowAnonymous]
        [ProducesResponseType(Status404NotFound),
         ProducesResponseType(Status200OK)]
        public async Task<IActionResult> Google([FromBody] JsonObject body, CancellationToken token)
        {
            try
            {


                ((IDictionary<string, JsonNode>)body).TryGetValue("credential", out var credential);

                // Validates the Google ID token against the configured Google client id as
                // audience. An invalid token throws and ends in the catch.
                var user = await GoogleJsonWebSignature.ValidateAsync(credential?.ToString(), new GoogleJsonWebSignature.ValidationSettings
                {
                    Audience = [_authSetting.Value.Google.Key]
                });

                // Unverified Google emails are refused before any account lookup.
                if (!user.EmailVerified)
                    return Result(Your_google_email_is_not_verified_);



                var account = await _accounts.GetByEmail(user.Email, token);
                if (account == null)
                {
                    // First sign-in creates the account. GoogleId takes the token's JwtId, and the
                    // picture URL is stored as both thumbnail and picture.
                    account = new Account
                    {
                        FirstName = user.GivenName,
                        LastName = user.FamilyName,
                        Email = user.Email?.ToLower(),
                        UserName = user.Email?.ToLower(),
                        EmailConfirmed = true,
                        Preference = new Preference
                        {
                            Auth = new AuthPreference
                            {
                                GoogleId = user.JwtId,
                                Thumbnail = user.Picture,
                                Picture = user.Picture
                            },
                            Culture = new Platform.Standard.Models.Shared.CulturePreference(Culture)
                        }
                    };
                    var result = await _accounts.AddAsync(account, token);

                    // New accounts return the AddAsync result directly, not AccountInfo.
                    return result;
                }


                account = await _accounts.GetByEmail(account.Email, token);

                if (account == null)
                    return Result(Failed_to_create_local_user_account_);

                var my = await _accounts.AccountInfo(account, token);
                return OkAt(my);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return Result(Format(Lang.Failed_to_login_with__0___please_try_again_later_, "Google"));
            }
        }

        [HttpPost("login")]
        [AllowAnonymous]
        [ProducesResponseType(Status200OK)]
        public async Task<IActionResult> Login([FromBody] LoginForm form, CancellationToken cancellation)
        {
            var account = await _accounts.GetByEmail(form.Email, cancellation);

            // Unknown email and wrong password both give a bare 401, so the response does not
            // reveal which check failed.
            if (account == null || !await _account.CheckPasswordSignInAsync(account, form.Password, true, cancellation).Then(_ => _.Succeeded))
                return Unauthorized();

            // A correct password with an unconfirmed email still returns the account info, but
            // wrapped in an Email_confirmation_required result instead of OkAt.
            if (!account.EmailConfirmed)
            {
                var account_ = await _accounts.AccountInfo(account, cancet: cancellation);
                return Result(Lang.Email_confirmation_required, data: account_);
            }
            var my = await _accounts.AccountInfo(account, cancet: cancellation);



            return OkAt(my);
        }
    }
}
