/*
 * Handles social sign-in for Google and Facebook from an OAuth authorization code: the code is
 * exchanged for an access token, the provider profile is fetched, and the account is matched by
 * email. A missing account is created with a confirmed email, the provider id and the request
 * culture, and the AddAsync result is returned directly. An existing account instead has its
 * profile picture saved and linked through a BiometricInfo record, then is reloaded by email and
 * returned as account info. Any exception becomes a generic login-failed result naming the
 * provider.
 */
using galneTra.Data.Standard.Extensions;
using galneTra.Data.Standard.Repository;
using galneTra.Platform.API;
using galneTra.Platform.Misc;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Builders;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Shared.Services;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Security.Balances;
using galneTra.Platform.ViewModels.Security.Socials;
using galneTra.Platform.ViewModels.Security.Users;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Security.Identity.Db;
using Google.Apis.Auth;
using Google.Apis.Auth.OAuth2;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text.Json.Nodes;
using System.Transactions;
using IdentityBalance = galneTra.Platform.Models.Security.Identity.Balance;

namespace galneTra.Security.Identity;

public partial class AccountController :
  ApiController<Account, AccountModel, AccountCreateForm, AccountUpdateForm, AccountController>
{
  [DisableTransaction]
  [AllowAnonymous]
  [HttpPost("socials/authenticate")]
  public async Task<IActionResult> AuthenticateAsync(ExternalAuthForm authModel, CancellationToken token)
  {
    try
    {
      var account = default(Account);
      switch (authModel.Provider)
      {
        case IdentityProvider.Google:
          // Google's token endpoint receives the values as form fields. redirect_uri must equal
          // the one used to obtain the code, so it is rebuilt from ReturnPath, defaulting to
          // /auth/login.
          var tokenGoogle = await _http.Value.To("https://www.googleapis.com/oauth2/v4/token")
            .WithQuery("grant_type", "authorization_code")
            .WithQuery("client_id", _authSetting.Value.Google.Key)
            .WithQuery("redirect_uri", this.RequestUrl(authModel.ReturnPath ?? "/auth/login"))
            .WithQuery("client_secret", _authSetting.Value.Google.Secret)
            .WithQuery("code", authModel.Code)
            .WithFormFields()
            .With(token)
            .PostAsync<JsonObject>();
          var access_token = tokenGoogle["access_token"]?.GetValue<string>();
          var userInfo = await _http.Value.To("https://www.googleapis.com/oauth2/v1/userinfo")
            .WithQuery("alt", "json")
            .WithQuery("access_token", access_token)
            .With(token)
            .GetAsync<UserModel>();
          // Matching is by email alone, not by provider id.
          account = await _accounts.GetByEmail(userInfo.Email, token);
          if (account is null)
          {
            // Gender strings other than male or female map to Gender.Default; email and user name
            // are stored lowercased.
            account = new()
            {
              FirstName = userInfo.GivenName,
              LastName = userInfo.FamilyName,
              Email = userInfo.Email?.ToLower(),
              UserName = userInfo.Email?.ToLower(),
              Gender = userInfo.Gender == "male" ? Gender.Male : userInfo.Gender == "female" ? Gender.Female : Gender.Default,
              EmailConfirmed = true,
              Preference = new()
              {
                Auth = new() { GoogleId = userInfo.Id },
                Culture = new(Request.HttpContext.Features.Get<IRequestCultureFeature>()?.RequestCulture.Culture),
              },
            };
            // New accounts return here, skipping the picture import and the final reload.
            return await _accounts.AddAsync(account, token);
          }
          // Only existing accounts reach the picture refresh.
          var picture = userInfo.Picture.GetValue<string>();
          var file1 = await _files.Value.Save(account, new Uri(picture), "profile.jpg", token);
          if (file1 is not null)
          {
            // Reuses the BiometricInfo referenced by account.BiometricId and repoints its FaceId.
            // If none exists, a new one is added and its id is written back to the account.
            var bio = await _repository.Of<BiometricInfo>().FirstOrDefaultAsync(e => e.Id == account.BiometricId, token);
            if (bio is not null)
            {
              await _repository.Of<BiometricInfo>().Update(bio).Set(e => e.FaceId, file1.Id).SaveAsync(token);
            }
            else
            {
              bio = new() { FaceId = file1.Id };
              await _repository.Of<BiometricInfo>().AddAsync(bio, token);
              await _accounts.Update(account.Id, e => e.BiometricId = bio.Id, token);
            }
          }
          break;
        case IdentityProvider.Facebook:
          // Facebook's token exchange is a GET with query parameters, unlike Google's form POST.
          var tokenFacebook = await _http.Value.To("https://graph.facebook.com/v15.0/oauth/access_token")
            .WithQuery("client_id", _authSetting.Value.Facebook.Key)
            .WithQuery("client_secret", _authSetting.Value.Facebook.Secret)
            .WithQuery("redirect_uri", this.RequestUrl(authModel.ReturnPath ?? "/auth/login"))
            .WithQuery("code", authModel.Code)
            .GetAsync<JsonObject>();
          var access_tokenFb = tokenFacebook["access_token"]?.GetValue<string>();
          var userProfileFb = await _http.Value.To("https://graph.facebook.com/v15.0/me")
            .WithQuery("fields", "id,email,first_name,last_name,name,gender,locale,birthday,picture")
            .WithQuery("access_token", access_tokenFb)
            .GetAsync<UserModel>();
          account = await _accounts.GetByEmail(userProfileFb.Email, token);
          if (account is null)
          {
            account = new()
            {
              FirstName = userProfileFb.FirstName,
              LastName = userProfileFb.LastName,
              Email = userProfileFb.Email?.ToLower(),
              UserName = userProfileFb.Email?.ToLower(),
              EmailConfirmed = true,
              Preference = new()
              {
                Auth = new() { FacebookId = userProfileFb.Id },
                Culture = new(Request.HttpContext.Features.Get<IRequestCultureFeature>()?.RequestCulture.Culture),
              },
            };
            return await _accounts.AddAsync(account, token);
          }
          else
          {
            // redirect=false makes the picture endpoint return JSON holding the image URL rather
            // than the image itself, here requested at width 500.
            var pictureFb = await _http.Value.To($"https://graph.facebook.com/v15.0/{userProfileFb.Id}/picture")
              .WithQuery("redirect", false)
              .WithQuery("width", 500)
              .WithQuery("access_token", access_tokenFb)
              .GetAsync<UserInfoPicture>();
            var file = await _files.Value.Save(account, pictureFb.Data.Url, "profile.jfif", token);
            if (file is not null)
            {
              var bio = await _repository.Of<BiometricInfo>().FirstOrDefaultAsync(e => e.Id == account.BiometricId, token);
              if (bio is not null)
              {
                await _repository.Of<BiometricInfo>().Update(bio).Set(e => e.FaceId, file.Id).SaveAsync(token);
              }
              else
              {
                bio = new() { FaceId = file.Id };
                await _repository.Of<BiometricInfo>().AddAsync(bio, token);
                await _accounts.Update(account.Id, e => e.BiometricId = bio.Id, token);
              }
            }
          }
          break;
        default: throw new NotSupportedException(authModel.Provider.ToString());
      }
      // Reloads by the account's stored email before building the returned account info.
      account = await _accounts.GetByEmail(account.Email, token);
      return account is null ? Result(Lang.Failed_to_create_local_user_account_) : OkAt(await _accounts.AccountInfo(account, token));
    }
    catch (Exception error)
    {
      // Any failure, including an unsupported provider, returns a generic failure naming the
      // provider.
      _logger.Error(error);
      return Result(string.Format(Lang.Failed_to_login_with__0___please_try_again_later_, authModel.Provider));
    }
  }
}
