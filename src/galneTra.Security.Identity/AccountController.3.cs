/*
 * Extends the account controller with an anonymous account-existence check and private helpers for
 * the sign-up path. UserCreate exchanges a Google auth code for a profile, requires a completed
 * background check, and mails a verification message. GetChallenge fetches a stored challenge for
 * an email from the internal auth API. It then either moves the caller into a one-time-code flow
 * or checks an HS256 signature. AccountCreate turns an invite, or a root email, into a new account
 * with roles, claims, CDN token data and an optional profile picture. The helpers share the
 * controller's injected services, chiefly _db, _identity, _api and _settings.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Security.Claims;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.API;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Notification;
using galneTra.Platform.Standard.Balances;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using Humanizer;
using Humanizer.Bytes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.ViewModels.Security.Roles;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using H = galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.ViewModels.Security.Socials;

namespace galneTra.Security.Identity;

public partial class AccountController : ApiController<Account, AccountModel, AccountCreateForm, AccountUpdateForm, AccountController>
{
  /// <summary>
  /// Anonymous probe that answers true when an active account that can sign in exists. With an id
  /// it checks that account; without one it checks any account except id 1.
  /// </summary>
  [HttpGet]
  [AllowAnonymous]
  [Route("{p:regex(^checkExist)}")]
  public async Task<IActionResult> CheckExist
  (
    Id? id,
    IRepository<Account> repository,
    CancellationToken cancellation
  )
  {
    try
    {
      // While maintenance marks the service busy or read-only, the throw jumps to the catch, so
      // the caller gets Service Unavailable (503) rather than a yes or no.
      if(_maintenance.Value.IsBusy || _maintenance.Value.IsReadOnly)
      {
        throw new System.Exception();
      }

      // Captured once so the lockout comparison inside the query uses a single instant.
      var utcNow = DateTimeOffset.UtcNow;
      // A null id widens the query to every account; a value restricts it to that one account.
      var accountId = (long?)id;

      // An account counts only if it has an email, is not locked out (LockoutEnd unset or already
      // past), is not soft-deleted, and has a sign-in method: a password hash or a Google or
      // Facebook id. Example: an account whose LockoutEnd is an hour ahead yields false.
      var exist = await repository.AnyAsync(e =>
        e.Id != 1
        && (accountId == null || e.Id == accountId)
        && e.Email != null
        && (e.LockoutEnd == null || e.LockoutEnd < utcNow)
        && (e.DeletedOn == null)
        && (e.PasswordHash != null ||
        e.Preference.Auth.GoogleId != null ||
        e.Preference.Auth.FacebookId != null)
      , cancellation);

      if(exist is true)
      {
        return OkAt(true);
      }

      var any = await repository.Of<Membership>(true).AnyAsync(cancellation);

      return OkAt(false);
    }
    catch(Exception ex)
    {
      // Any failure, including the maintenance throw, is logged and falls through to the 503
      // below.
      _logger.LogError(ex, "CheckExist: {Message}", ex.Message);
    }

    return new Error(Lang.Service_unavailable) { Status = HttpStatusCode.ServiceUnavailable };
  }

  async Task<IActionResult> UserCreate
  (
    AuthModel authModel,
    CancellationToken token
  )
  {
    // Forces the Google access flow whatever the client sent, so the provider switch below always
    // selects Google.
    authModel.Provider = "Google";
    authModel.Method = AuthMethod.Access;
    // Exchanges the server auth code and ID token for the user profile. Any other provider string
    // would throw NotSupportedException, which is not caught in this method.
    var user = await _identity.ExchangeAuthToken(
      authCode: authModel.ServerAuthCode,
      idToken: authModel.Credentials,
      provider: authModel.Provider switch
      {
        "Google" => OAuthProvider.Google,
        _ => throw new NotSupportedException(),
      },
      default);


    // A profile without an email is treated as a failed authentication and answered with 503.
    if(user.Email is null)
    {
      return new Error(Lang.Auth_Failed) { Status = HttpStatusCode.ServiceUnavailable };
    }





    // An email that fails Str.Is is rejected with 401.
    if(!Str.Is(user.Email))
    {
      return new Error(Lang.Contact_email)
      {
        Detail = Lang.Email_is_required,
        Status = HttpStatusCode.Unauthorized
      };
    }
_logger.LogInformation("background check");
    // Sign-up stops with 403 until the background check for these credentials reports completion.
    if(!await IsUserBackgroundCheckCompleted(user.Credentials, default))
    {
      return new Error(Lang.Account_is_not_activated)
      {
        Detail = Lang.User_profile_background_check,
        Status = HttpStatusCode.Forbidden,
      };
    }
_logger.LogInformation("background check done");

// Builds the returned user model. The email is passed through Str.One and then Str.Trim with the
// at-sign constant, and the provider credentials are carried in the Password field.
var user_ = await Task.Run(() =>
{
  var user_ = new Socials.UserModel() { Name = user.Name!, FamilyName = user.FamilyName!, GivenName = user.GivenName!, Picture = user.Picture };
  user_.Email = Str.One(user.Email);
  user_.Email = Str.Trim(user_.Email, Lang.AtSign);
  user_.Password = authModel.Credentials;
  user_.Provider = authModel.Provider;
  return user_;
});

// The subject is Account_Activation when the model has no identifier yet and Password_Reset
// otherwise. Break markers in the template become newlines before the email and app name are
// formatted in.
var email = new Emails.EmailModel
{
  Recipient = user_.Email!,
  Subject = user_.Identifier() == null ? Lang.Account_Activation : Lang.Password_Reset,
  Message = string.Format(
  Lang.Account_verification_email_template.Replace(Lang.Break, Env.NewLine)
  , user_.Email
  , _settings.AppName)
};

// Sent with the OTP mail settings. A send failure is returned as-is, so the caller only receives
// the user model after the mail call succeeds.
var eNotify = await _notification.Send(
  email
, from: _settings.OTP.From
, key: _settings.OTP.ApiKey
, endpoint: _settings.OTP.Api
, auth: _settings.OTP.AuthScheme
, token: token);

if(eNotify is Error)
{
  return eNotify;
}

return OkAt(user_);

  }

  /// <summary>
  /// Returns a message, the challenge object when a one-time code is needed, and whether the
  /// credentials passed the signature check. Only the final path returns true.
  /// </summary>
  async Task<(string, JsonObject?, bool)> GetChallenge(
    AuthModel authModel,
    CancellationToken cancellation)
  {
    var user = await _identity.GetUser(cancellation);
    // The email is URL-escaped into the path; authModel.Email must be non-null here.
    var response = await _api.GetFromJsonAsync($"/api/users/{Uri.EscapeDataString(authModel.Email!)}", "/sys/auth", cancellation);

    if(response is Error error)
    {
      // An API error surfaces its Detail, falling back to Title, as the message.
      return (error.Detail ?? error.Title, null, false);
    }

    if(response is not JsonObject jObj )
    {
      return (Lang.Invalid_email_or_password, null, false);
    }

    var challenge = new JsonObject();

    // Each property is copied with DeepClone because a JsonNode can belong to only one parent;
    // reusing child.Value would throw.
    foreach(var child in jObj)
    {
      challenge[child.Key] = child.Value?.DeepClone();
    }

    // A challenge without an alg key uses no signature. Login_OTP fills in one-time-code data and
    // the challenge is stored on the current identity before a verification code is requested.
    if(!challenge.ContainsKey("alg"))
    {
      Login_OTP(challenge, authModel);
      _ = await _identity.SetUser(challenge, cancellation);

      return (Lang.Verification_Code, challenge, false);
    }

    // A challenge flagged otp: true also takes the verification-code path; a missing otp key reads
    // as null and falls through.
    if((bool?)(challenge.ContainsKey("otp")? challenge["otp"] : null) is true )
    {
      _ = await _identity.SetUser(challenge, cancellation);

      return (Lang.Verification_Code, challenge, false);
    }

    // The expected client signature is HS256 of "method.url.timestamp", keyed by the challenge
    // secret. Example: method POST, url /login and timestamp 1700 give the message
    // "POST./login.1700".
    var expected = await _crypt.HS256(
      password: challenge.ContainsKey("secret") ? (string?)challenge["secret"] : null,
      message: $"{challenge["method"]}.{challenge["url"]}.{challenge["timestamp"]}",
      cancellation);

    // Plain string equality between the provided credentials and the computed signature.
    var passed = authModel.Credentials == expected;

    // Only in Development or the Simulation environment are the expected and received signatures
    // logged; all three branches log the same values.
    if(Dev.IsDevelopment || _env.IsEnvironment("Simulation"))
    {
      var actual = (string?)(challenge.ContainsKey("sig") ? challenge["sig"] : null);

      if(authModel.Extend?.ContainsKey("AuthSignature") is false)
      {
        _logger.LogInformation("HashChallenge: {Expected}", expected);
        _logger.LogInformation("HashResponse: {Actual}", actual);
        _logger.LogInformation("Pass, : {Pass}", passed);
      }
      else if(authModel.Extend?["AuthSignature"] is not null)
      {
        _logger.LogInformation("HashChallenge: {Expected}", expected);
        _logger.LogInformation("HashResponse: {Actual}", actual);
        _logger.LogInformation("Pass, : {Pass}", passed);
      }
      else
      {
        _logger.LogInformation("HashChallenge:{Expected}", expected);
        _logger.LogInformation("HashResponse: {Actual}", actual);
        _logger.LogInformation("Pass, : {Pass}", passed);
      }
    }

    // A mismatch returns Unauthorized_access with no challenge; a match returns the Password
    // message with success set to true.
    if(passed is false)
    {
      return (Lang.Unauthorized_access, null, false);
    }

    return (Lang.Password, null, true);
  }

  /// <summary>
  /// Creates an account from the form, gated by invitations. With no memberships yet, the caller
  /// gets an invite mailed instead of an account; otherwise only root emails or holders of a valid
  /// invite proceed.
  /// </summary>
  async Task<IActionResult> AccountCreate
  (
    JsonObject? challenge,
    AccountCreateForm? create,
    AuthModel authModel,
    CancellationToken token
  )
  {
    if(create is null)
    {
      return new Error(Lang.Field_can_not_be_empty)
      {
        Detail = Lang.Required_form_cannot_be_empty,
        Status = HttpStatusCode.BadRequest
      };
    }

    // Whether any membership exists decides which flow runs below.
    var membership = await _db.Memberships.AnyAsync(cancellation: token);

    // An Email value without an at-sign is taken as an invitation code and looked up. A real email
    // address yields no invite at this step.
    var invite = await Task.Run(async () =>
    {
      if(!authModel.Email!.Contains(Lang.AtSign))
      {
        return await _db.Invites.FirstOrDefaultAsync(i => i.Code == authModel.Email, token);
      }

      return null;
    });

    // Bootstrap case: no invite matched and no membership exists. A one-month invite is created
    // and mailed, and the response is the saved-changes count rather than an account. Development
    // uses a fixed code instead of a random hex code.
    if(invite is null && !membership)
    {
      invite = new Invite
      {
        Code = _env.IsDevelopment() ? "666666" : Hex.Next(),
        Email = Str.Trim(create.Email, Lang.AtSign),
        Name = create.Name,
        GivenName = create.GivenName,
        FamilyName = Str.Empty(create.FamilyName, create.Name),
        ExpiredOn = DateTimeOffset.UtcNow.AddMonths(1),
      };

      _ = await _db.Invites.AddAsync(invite, token);

      var email = new Emails.EmailModel
      {
        Recipient = invite.Email!,
        Subject = Lang.Account_Invitation,
        Message = string.Format(Lang.Account_registration_form_email_template, _settings.MasterName, _settings.AppName).Replace(Lang.Break, Env.NewLine)
      };

      // The notification runs in its own transaction and is not awaited, so its outcome does not
      // affect the response.
      _ = Task.Run(async () => await _dbContext
        .Transact(async svc => await svc.Notify(email, token)), token);

      return OkAt(await _db.SaveChangesAsync(token: token));
    }

    Invite? inviteRoot = null;

    if(membership)
    {
      // RootEmails is a comma-separated setting, compared in lowercase against the trimmed,
      // lowercased caller value.
      var rootEmails = await Task.Run(() => _settings.RootEmails.CommaSeparatedLowercase());
      var emailCredentials = authModel.Email;
      var isRoot = rootEmails.Contains(emailCredentials!.Trim().ToLower());

      // Emails match case-insensitively; anything else is treated as an invite code and matched
      // exactly.
      if(emailCredentials!.Contains(Lang.AtSign))
      {
        inviteRoot = await _db.Invites.FirstOrDefaultAsync(i => i.Email!.Trim().ToLower().Equals(emailCredentials.Trim().ToLower()), token);
      }
      else
      {
        inviteRoot = await _db.Invites.FirstOrDefaultAsync(i => i.Code == emailCredentials, token);
      }

      // Non-root callers need an invite that exists and has not expired. An ExpiredOn equal to now
      // still passes, because the test is strictly less-than.
      if(!isRoot && (inviteRoot is null || inviteRoot.ExpiredOn < DateTimeOffset.UtcNow))
      {
        return new Error(Lang.Action_not_permitted)
        {
          Detail = Lang.Root_email_and_invitation_code,
          Status = HttpStatusCode.Forbidden
        };
      }
      else
      {
        if(!isRoot)
        {
          // Loads the invite's user so an existing link is kept. Only an invite without a user
          // becomes invite below. Otherwise invite keeps the code lookup's value, so an
          // email-matched invite that already has a user ends in Invitation_not_found.
          _ = await _db.Entry(inviteRoot!).Reference(i => i.User).LoadAsync(cancellation: token);

          if(inviteRoot!.User is null)
          {
            inviteRoot.User = new Models.Security.Identity.User
            {
              Email = Str.Trim(create.Email, Lang.AtSign),
              Name = create.Name,
              GivenName = create.GivenName,
              FamilyName = Str.Empty(create.FamilyName, create.Name),
            };

            invite = inviteRoot;
          }
        }
        else
        {
          // Root callers need no existing invite; a fresh one with a random code and a new user is
          // added.
          invite = new Invite
          {
            Code = Hex.Next()
          };

          invite.User = new Models.Security.Identity.User
          {
            Email = Str.Trim(create.Email, Lang.AtSign),
            Name = create.Name,
            GivenName = create.GivenName,
            FamilyName = Str.Empty(create.FamilyName, create.Name),
          };

          _ = await _db.Invites.AddAsync(invite, token);
        }
      }
    }

    // Null here only in the membership path, for example a non-root email whose invite already has
    // a user.
    if(invite is null)
    {
      return new Error(Lang.Invitation_not_found)
      {
        Detail = $"{Lang.The_email_address} {create.Email} {Lang.is_not_found_on_the_invite_list_Please_contact_your_administrator}.",
        Status = HttpStatusCode.Forbidden,
      };
    }

    var passwordHash = string.Empty;

    // Accounts created without a password keep an empty hash; GetHash is applied before
    // HashPassword.
    if(Str.Is(create.Password))
    {
      passwordHash = HashPassword(GetHash(create.Password));
    }

    // Role names come from the role ids attached to the invite's user. With none, the account
    // falls back to the single User role.
    var rolesToAdd = await Task.Run(() => _db.Roles.WhereIn(r => r.Id, [.. invite.User!.Roles.Select(r => r.RoleId)]).Select(r => r.Name!).ToArrayAsync(cancellation: token));
    var rolesResult = await AssertRoles(rolesToAdd.Length > 0 ? rolesToAdd : [Role.User], token);

    if(rolesResult is Error roleError)
    {
      return roleError;
    }

    // Controller default claims are merged with one Role claim per confirmed role and converted to
    // identity user claims.
    var claims = _claims.Union(rolesResult.Select(r => new Claim(ClaimTypes.Role, r)))
      .Select(c => new IdentityUserClaim<long> { ClaimType = c.Type, ClaimValue = c.Value })
      .ToArray();

    try
    {
      var result = await AddAccount(invite.User, claims, passwordHash, token);

      if(result is Error error)
      {
        return error;
      }

      // After AddAccount, the current identity's Extend entries gain the CDN and provider tokens.
      // The identity is then read again so AssertCdnToken sees them.
      var user = await _identity.GetUser(token);
      var extend = user.Extend;

      await _identity.SetUser(user, [
        ..extend
        ,("CdnToken", create.CdnToken!)
        ,("ProviderToken", create.ProviderToken)
      ], token);

      user = await _identity.GetUser(token);
      var account = (Account)result;

      (string? id, bool status) = _identity.AssertCdnToken(user, _settings.RootCredentials);

      // Inside one file-system transaction, a directory keyed by the account id is ensured. A
      // picture is imported only when PictureUrl is non-empty; otherwise the result is null.
      var file = await _dbContext.Transact(async (sys) =>
      {
        var f = await sys.Assert((long)account.Id!, isDir: true, root: id, token);

        if(!Str.Is(create.PictureUrl) || create.PictureUrl is null)
        {
          return null;
        }

        // Picture variants are resolved through the internal auth API. The first present of
        // Icon_100, Icon_50 and Url is downloaded, stored and announced, in that order.
        var pictures = await _api.GetFromJsonAsync<ViewModels.Security.Socials.UserInfoPicture>($"/api/oauth2/v0/me/picture/{Uri.EscapeDataString(create.PictureUrl)}", "/sys/auth", token) ?? null;

        var entry = await sys.Assert(f!, file:
          new FileEntry
          {
            File = Path.Combine($"Users.{account.Id}", f!.Key, Path.GetFileName($"{create.Name!.Trim()}.jpg"))
          }, root: id, token);

        if(pictures!.Icon_100 is not null)
        {
          var picture = await _api.GetByteArrayAsync(pictures!.Icon_100!, "", token);

          entry = await sys.AddAs(entry!, bytes: picture, status);

          _ = await sys.Notify(entry!, token: token);

          return entry!;
        }

        if(pictures!.Icon_50 is not null)
        {
          var picture = await _api.GetByteArrayAsync(pictures!.Icon_50!, "", token);

          entry = await sys.AddAs(entry!, bytes: picture, status);

          _ = await sys.Notify(entry!, token: token);

          return entry!;
        }

        if(pictures!.Url is not null)
        {
          var picture = await _api.GetByteArrayAsync(pictures!.Url!, "", token);

          entry = await sys.AddAs(entry!, bytes: picture, status);

          _ = await sys.Notify(entry!, token: token);

          return entry!;
        }

        return null;
      });

      // A stored picture also creates a BiometricInfo with the form's descriptor and thumbnail. It
      // is registered with the recognizer and saved with the remaining changes below.
      if(file is not null)
      {
        var image = new BiometricInfo
        {
          AccountId = (long)account.Id!,
          Descriptor = create.Descriptor,
          Thumbnail = create.Thumbnail,
          The = (long)file.Id!,
        };

        _recognition.Update(account, image);

        await _db.BiometricInfos.AddAsync(image, token);
      }

      _ = await _db.SaveChangesAsync(token);

      // The response is the account projected through Resolve for the current user, or null if
      // Access finds no row.
      var model = await _db.Accounts.Access((long)account.Id!)
        .Select(axs => Resolve(axs, user))
        .FirstOrDefaultAsync(cancellation: token);

      return OkAt(model);
    }
    catch(Exception ex)
    {
      // Exceptions from this block yield Service_unavailable; the steps before the try are not
      // covered.
      _logger.LogError($"ServiceUnavailable:{ex.Message}");

      return new Error(Lang.Service_unavailable);
    }
  }
}
