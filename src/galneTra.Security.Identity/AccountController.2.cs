/*
 * Signs a user in with an authorization code from Facebook or Google, and answers anonymous
 * account lookups. Auth trades the code for an access token, reads the provider profile and looks
 * up the local account by the profile email. If there is no such account, it creates one and
 * returns straight away. If the account exists, it saves the provider picture to file storage and
 * links it as the face image of the account's biometric record, then reloads the account by email
 * and returns its account info. Any, IsAccountActive, Countries and PlaceOfBirths hand their work
 * to the `_accounts` service. Any exception inside Auth is logged and turned into a localized
 * failure result.
 */
using galneTra.Communication.Standard;
using galneTra.Communication.Standard.Definition;
using galneTra.Communication.Standard.Query;
using galneTra.Platform.API;
using galneTra.Platform.Definition;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constants;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Enumerators;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Messages.IO;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Queries;
using galneTra.Platform.Standard.Results;
using galneTra.Platform.Standard.Security;
using galneTra.Platform.Standard.Utilities;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Lms;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Security.Identifiers;
using galneTra.Platform.ViewModels.Security.Socials;
using Identity.API.Infrastructure;
using Identity.API.Models.UpdateSpecifications;
using Identity.API.Models.ViewModelSpecifications;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.JsonPatch.Operations;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Security.Identity
{
    public partial class AccountController : ApiController<Account, AccountModel,
        AccountCreateForm, AccountUpdateForm, AccountController>
    {
        #region ApiActions
        /// <summary>
        /// Open to anonymous callers, since it is the sign-in step itself. The redirect URI sent to
        /// each provider is built from `ReturnPath`, or "/auth/login" when that is null.
        /// </summary>
        [HttpPost, AllowAnonymous]
        [ProducesResponseType(200), ProducesDefaultResponseType]
        public virtual async Task<IActionResult> Auth(AuthModel authModel, CancellationToken token)
        {
            // Every failure below lands in one catch, so the caller sees only the generic "failed
            // to login" message. This covers provider HTTP errors, a missing email or picture, and
            // an unsupported provider.
            try
            {
                Account account;
                string? accessToken;

                // Both cases leave `account` assigned before the shared reload after the switch,
                // or they return early. The compiler's definite-assignment check depends on that.
                switch (authModel.Provider)
                {
                    case IdentityProvider.Facebook:
                        // OAuth code exchange with the Facebook Graph API, sent as a GET with the
                        // client key and secret as query parameters. `token` is not passed to this
                        // request.
                        var tokenResponse = await _http.Value.To("https://graph.facebook.com/v15.0/oauth/access_token")
                            .WithQuery("client_id", _authSetting.Value.Facebook.Key)
                            .WithQuery("client_secret", _authSetting.Value.Facebook.Secret)
                            .WithQuery("redirect_uri", RequestUrl(authModel.ReturnPath ?? "/auth/login"))
                            .WithQuery("code", authModel.Code)
                            .GetAsync<JsonObject>();

                        // If the response has no "access_token" member, `accessToken` is null and
                        // that null is sent on to the profile request.
                        accessToken = tokenResponse["access_token"]?.GetValue<string>();

                        // The profile fields asked for here fill `UserModel`. `Email` can be null
                        // when the user did not share it.
                        var fb = await _http.Value.To("https://graph.facebook.com/v15.0/me")
                            .WithQuery("fields", "id,email,first_name,last_name,name,gender,locale,birthday,picture")
                            .WithQuery("access_token", accessToken)
                            .GetAsync<UserModel>();

                        // Accounts are matched by email and not by the stored Facebook id. The
                        // email is passed exactly as the provider sent it.
                        account = await _accounts.GetByEmail(fb.Email, token);

                        if (account == null)
                        {
                            // A first sign-in creates a confirmed account whose email and user
                            // name are the lowercased provider email. It records the Facebook id
                            // and takes its culture from the request's culture feature, if that
                            // feature is present.
                            account = new Account
                            {
                                FirstName = fb.FirstName,
                                LastName = fb.LastName,
                                Email = fb.Email?.ToLower(),
                                UserName = fb.Email?.ToLower(),
                                EmailConfirmed = true,
                                Preference = new Preference
                                {
                                    Auth = new AuthPreference
                                    {
                                        FacebookId = fb.Id
                                    },
                                    Culture = new CulturePreference(Request.HttpContext.Features.Get<IRequestCultureFeature>()?.RequestCulture.Culture)
                                }
                            };

                            // Returns the result of `AddAsync` directly. On a first sign-in, the
                            // picture download and the reload and `OkAt` at the end are skipped.
                            return await _accounts.AddAsync(account, token);
                        }

                        // `redirect=false` asks the Graph API for JSON describing the picture
                        // instead of the image bytes. `Data.Url` is then passed to the file store.
                        var picture = await _http.Value.To($"https://graph.facebook.com/v15.0/{fb.Id}/picture")
                            .WithQuery("redirect", false)
                            .WithQuery("width", 500)
                            .WithQuery("access_token", accessToken)
                            .GetAsync<UserInfoPicture>();

                        // A null file entry means nothing was saved, and the biometric update is
                        // skipped.
                        var fileEntry = await _files.Value.Save(account, picture.Data.Url, "profile.jfif", token);

                        if (fileEntry != null)
                        {
                            // `BiometricId` may refer to no row, in which case this gives null and
                            // a new record is created below.
                            var biometricInfo = await _repository.Of<BiometricInfo>().FirstOrDefaultAsync(e => e.Id == account.BiometricId, token);

                            if (biometricInfo != null)
                            {
                                await _repository.Of<BiometricInfo>().Update(biometricInfo)
                                    .Set(e => e.FaceId, fileEntry.Id)
                                    .SaveAsync(token);

                                // Leaves the switch once the existing record points at the new
                                // face image. The account itself is not changed.
                                break;
                            }

                            // The new record is saved before the account is updated, so the
                            // account's `BiometricId` can be set to the stored record's `Id`.
                            biometricInfo = new BiometricInfo { FaceId = fileEntry.Id };

                            await _repository.Of<BiometricInfo>().AddAsync(biometricInfo, token);

                            await _accounts.Update(account.Id, e => e.BiometricId = biometricInfo.Id, token);
                        }

                        break;

                    case IdentityProvider.Google:
                        // Google's token endpoint is called with a POST. `WithFormFields` sends
                        // the parameters as form fields, and `token` is passed to the request.
                        var googleTokenResponse = await _http.Value.To("https://www.googleapis.com/oauth2/v4/token")
                            .WithQuery("grant_type", "authorization_code")
                            .WithQuery("client_id", _authSetting.Value.Google.Key)
                            .WithQuery("redirect_uri", RequestUrl(authModel.ReturnPath ?? "/auth/login"))
                            .WithQuery("client_secret", _authSetting.Value.Google.Secret)
                            .WithQuery("code", authModel.Code)
                            .WithFormFields()
                            .With(token)
                            .PostAsync<JsonObject>();

                        // A missing "access_token" leaves null, as in the Facebook case.
                        accessToken = googleTokenResponse["access_token"]?.GetValue<string>();

                        var google = await _http.Value.To($"https://www.googleapis.com/oauth2/v1/userinfo")
                            .WithQuery("alt", "json")
                            .WithQuery("access_token", accessToken)
                            .With(token)
                            .GetAsync<UserModel>();

                        // As for Facebook, the existing account is found by email and not by the
                        // Google id.
                        account = await _accounts.GetByEmail(google.Email, token);

                        if (account == null)
                        {
                            // Gender is mapped from the exact strings "male" and "female". Any
                            // other value, null included, such as "Male" or "other", becomes
                            // `Gender.Default`.
                            account = new Account
                            {
                                FirstName = google.GivenName,
                                LastName = google.FamilyName,
                                Email = google.Email?.ToLower(),
                                UserName = google.Email?.ToLower(),
                                Gender = google.Gender == "male" ? Gender.Male : google.Gender == "female" ? Gender.Female : Gender.Default,
                                EmailConfirmed = true,
                                Preference = new Preference
                                {
                                    Auth = new AuthPreference
                                    {
                                        GoogleId = google.Id
                                    },
                                    Culture = new CulturePreference(Request.HttpContext.Features.Get<IRequestCultureFeature>()?.RequestCulture.Culture),
                                }
                            };

                            return await _accounts.AddAsync(account, token);
                        }

                        // Google puts the picture URL in the profile itself, so no extra request
                        // is needed. `Picture` is read as a string and turned into a `Uri`.
                        fileEntry = await _files.Value.Save(account, new Uri(google.Picture.GetValue<string>()), "profile.jpg", token);

                        if (fileEntry != null)
                        {
                            var biometricInfo = await _repository.Of<BiometricInfo>().FirstOrDefaultAsync(e => e.Id == account.BiometricId, token);

                            if (biometricInfo != null)
                            {
                                await _repository.Of<BiometricInfo>().Update(biometricInfo)
                                    .Set(e => e.FaceId, fileEntry.Id)
                                    .SaveAsync(token);

                                // Same early exit as in the Facebook case: the existing biometric
                                // record now holds the new face id.
                                break;
                            }

                            biometricInfo = new BiometricInfo { FaceId = fileEntry.Id };

                            await _repository.Of<BiometricInfo>().AddAsync(biometricInfo, token);

                            await _accounts.Update(account.Id, e => e.BiometricId = biometricInfo.Id, token);
                        }

                        break;

                    // Any provider besides Facebook and Google throws here. The catch below then
                    // names that provider in the failure message.
                    default:
                        throw new NotSupportedException(authModel.Provider.ToString());
                }

                // Reloads the account by the email stored on it, so the info built next comes from
                // the persisted record.
                var user = await _accounts.GetByEmail(account.Email, token);

                // If no account is found under that email, the reply is a localized failure and
                // not the account info.
                if (user == null)
                    return Result(Lang.Failed_to_create_local_user_account_);

                // Builds the account info that is returned to the signed-in client.
                var appUser = await _accounts.AccountInfo(user, token);

                return OkAt(appUser);
            }
            catch (Exception ex)
            {
                // Logs the exception before it is replaced by the user-facing message.
                _logger.Error(ex);

                return Result(string.Format(Lang.Failed_to_login_with__0___please_try_again_later_, authModel.Provider));
            }
        }

        /// <summary>
        /// An anonymous check that gives false when no id is supplied. Otherwise it gives the
        /// `AccountActive` result for that id.
        /// </summary>
        [AllowAnonymous]
        public async Task<IActionResult> Any(Id? id, [FromServices] IRepository<Account> repository, CancellationToken cancellation)
        {
            if (!id.HasValue)
                return Ok(false);

            var result = await IsAccountActive(id.Value, cancellation);

            return Ok(result);
        }

        /// <summary>
        /// Asks the account service whether the account with this id is active.
        /// </summary>
        public Task<bool> IsAccountActive(Id accountId, CancellationToken token)
            => _accounts.AccountActive(accountId, token);

        /// <summary>
        /// Streams the country list from the account service as key-value pairs.
        /// </summary>
        public IAsyncEnumerable<KeyValue<string, Country>> Countries(CancellationToken token)
            => _accounts.Countries(token);

        /// <summary>
        /// Streams the place-of-birth values from the account service.
        /// </summary>
        public IAsyncEnumerable<string> PlaceOfBirths(CancellationToken token)
            => _accounts.PlaceOfBirths(token);
        #endregion
    }
}
