/*
 * Manages user accounts on top of ASP.NET Core Identity and a generic repository. It covers
 * lookups by id, email, or name plus birth date; activity checks for staff; creating and deleting
 * an account together with its preference, address, biometric and security pin rows; password,
 * email and lockout changes; and issuing JWTs. Creation runs in a repository transaction: the
 * account is inserted alone through UserManager, then its detached related rows are added and
 * linked back by Id. Get is the shared loader that reset, unlock, token and info methods build on.
 * AccountInfo combines the mapped account with a fresh JWT and the workspace returned by the
 * authorization service.
 */
using galneTra.Communication.Standard.Defs;
using galneTra.Communication.Standard.Settings;
using galneTra.Data.Standard;
using galneTra.Platform.Definition;
using galneTra.Platform.Geo;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Constructs;
using Identifier = galneTra.Platform.Standard.Models.Identifier;
using OrganizationSetting = galneTra.Platform.ViewModels.Security.OrganizationSetting;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Security;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Security.Standard;
using Humanizer;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.IdentityModel.Tokens;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Text;
using static galneTra.Platform.Standard.Lang;
using Account = galneTra.Platform.Models.Security.Identity.Account;
using Membership = galneTra.Platform.Models.Security.Identity.Membership;
using SignInResult = Microsoft.AspNetCore.Identity.SignInResult;

namespace galneTra.Security.Identity;

/// <summary>
/// Most reads go through _repository, and Of&lt;T&gt;(true) switches it to other entity sets such
/// as Staff, Preference or Address. Identity-specific work (creation, hashing, tokens, lockout)
/// goes through _userManager and _signInManager.
/// </summary>
public class AccountService : BaseAPI, IAccountService
{
    readonly AuthSetting                   _authSetting;
    readonly Lazy<IAuthzService>           _authz;
    readonly Lazy<Cryptography>            _cryptography;
    readonly EmailingSetting               _emailingSetting;
    readonly IEmailService                 _emails;
    readonly IFilesService                 _files;
    readonly GeoService                    _geo;
    readonly Lazy<ITelemetry>              _lazyTelemetry;
    readonly Lazy<IMembershipService>      _lazyMemberships;
    /// <summary>
    /// Typed to Account, but Of&lt;T&gt; on it reaches the Staff, Team, Membership, Preference,
    /// Address, BiometricInfo, SecurityPin and Organization sets used below.
    /// </summary>
    readonly Repository<galneTra.Platform.Models.Security.Identity.Account> _repository;
    readonly SignInManager<Account>        _signInManager;
    readonly SmsSetting                    _smsSetting;
    readonly UserManager<Account>          _userManager;

    public AccountService(UserManager<Account>                                  userManager,
        SignInManager<Account>                                signInManager,
        AuthSetting                                           authSetting,
        Repository<galneTra.Platform.Models.Security.Identity.Account>          repository,
        EmailingSetting                                       emailingSetting,
        SmsSetting                                            smsSetting,
        IEmailService                                         emails,
        GeoService                                            geo,
        IFilesService                                         files,
        galneTra.Platform.Standard.Constructs.Types.Factory factory)
        : base(factory)
    {
        _userManager     = userManager;
        _signInManager   = signInManager;
        _authSetting     = authSetting;
        _repository      = repository;
        _emailingSetting = emailingSetting;
        _smsSetting      = smsSetting;
        _emails          = emails;
        _geo             = geo;
        _files           = files;

        // These four helpers come from the factory and are reached through .Value at the point of
        // use, e.g. _authz.Value.EnsureCanWrite in AddAsync.
        _lazyTelemetry     = new Lazy<ITelemetry>(factory.New<ITelemetry>());
        _lazyMemberships   = new Lazy<IMembershipService>(factory.New<IMembershipService>());
        _authz             = new Lazy<IAuthzService>(factory.New<IAuthzService>());
        _cryptography      = new Lazy<Cryptography>(factory.New<Cryptography>());
    }

    #region IAccountService members

    public Task<bool> Any(CancellationToken token)
    {
        // Account 1 is left out of the test, so a store whose only account has Id 1 answers false.
        return _repository.AnyAsync(x => x.Id != 1, token);
    }

    public async Task<bool> Any(string email, CancellationToken token)
    {
        // Any exception from the lookup is swallowed and reported as "no such account", so a store
        // failure reads the same as an unknown email.
        try
        {
            var account = await _userManager.FindByEmailAsync(email);

            return account != null;
        }
        catch
        {
            return false;
        }
    }

    public Task<IActionResult> Update(Account entity, CancellationToken token)
    {
        return _repository.UpdateAsync(entity, token);
    }

    public Task<IActionResult> Update(long id, Action<Account> callback, CancellationToken token)
    {
        return _repository.UpdateAsync(id, callback, token);
    }

    public async Task<bool> AccountActive(long accountId, CancellationToken token)
    {
        var now = DateTimeOffset.UtcNow;

        // An account counts as active only if every condition holds: it has an email, it is not
        // currently locked out (LockoutEnd null or already past), it is not deleted, and it has at
        // least one credential (a password hash, a Google id or a Facebook id).
        return await _repository.AnyAsync(
            e => e.Id == accountId
              && e.Email != null
              && (e.LockoutEnd == null || e.LockoutEnd < now)
              && e.DeletedOn == null
              && (e.PasswordHash != null
                || e.Preference.Auth.GoogleId != null
                || e.Preference.Auth.FacebookId != null), token);
    }

    public async Task<IActionResult> Active(long? staffId, CancellationToken token)
    {
        var now = DateTimeOffset.UtcNow;

        // A null id fails immediately with the same "not found" message as an unknown or deleted
        // staff row.
        if (staffId == null)
            return Error(Lang
                                .Staff_record_not_found_or_has_been_deleted);

        // Loads only the fields the checks need. The approval state becomes Unknown when there is
        // no approval, and the Google and Facebook ids become null when the preference or auth row
        // is missing, so the projection never dereferences an absent navigation.
        var staffInfo = await _repository.Of<Staff>(true)
                                         .Where(e => e.Id == staffId && e.DeletedOn == null)
                                         .Select(e => new
                                                      {
                                                          e.Id,
                                                          e.ApprovalId,
                                                          ApprovalState = e.ApprovalId == null ? ActionState.Unknown : e.Approval.Operation.State,
                                                          e.Account.LockoutEnd,
                                                          e.Account.PasswordHash,
                                                          GoogleId   = e.Account.PreferenceId == null || e.Account.Preference.AuthId == null ? null : e.Account.Preference.Auth.GoogleId,
                                                          FacebookId = e.Account.PreferenceId == null || e.Account.Preference.AuthId == null ? null : e.Account.Preference.Auth.FacebookId
                                                      })
                                         .FirstOrDefaultAsync(token);

        // The checks run in a fixed order and the first failure wins: missing staff, then approval
        // state, then lockout, then missing credentials.
        if (staffInfo == null)
            return Error(Lang
                                .Staff_record_not_found_or_has_been_deleted);

        // A staff row without an approval passes this check. One with an approval passes only in
        // the Approved or Completed state; for example, a Pending approval produces the message
        // with "Pending" humanized into it.
        if (staffInfo.ApprovalId != null && staffInfo.ApprovalState is not ActionState.Approved
                                                                     and not ActionState.Completed)
            return Error(string.Format(Lang
                                .This_staff_approval_is_in__0__state__Please_contact_your_administrator_
                       ,
                        staffInfo.ApprovalState.Humanize()));

        // The comparison is >=, so a LockoutEnd equal to the current instant still counts as
        // locked. The humanized end time is placed after a line break in the message.
        if (staffInfo.LockoutEnd.HasValue && staffInfo.LockoutEnd.Value >= now)
            return Error(string.Format(Lang
                                .This_staff_account_is_locked_out__0__Please_try_again_later_in__1_
                       ,
                        Environment.NewLine
                      , staffInfo.LockoutEnd.Humanize()));

        // Any one credential is enough: a password hash, a Google id or a Facebook id.
        if (staffInfo.PasswordHash != null
         || staffInfo.GoogleId != null
         || staffInfo.FacebookId != null)
            return Ok;

        return Error(Lang
                            .This_staff_account_has_not_been_activated__No_login_credentials_found_);
    }

    public async Task<IActionResult> Active(long? accountId, long? organizationId, CancellationToken token)
    {
        // Both ids are required and throw ArgumentNullException instead of returning an error
        // result.
        ArgumentNullException.ThrowIfNull(accountId, nameof(accountId));
        ArgumentNullException.ThrowIfNull(organizationId, nameof(organizationId));

        // Selecting a non-nullable Id means that when no staff matches, FirstOrDefaultAsync yields
        // 0 rather than null. Active then looks up staff 0 and normally reports "not found".
        var staffId = await _repository.Of<Staff>(true)
                                       .Where(e => e.AccountId == accountId
                                                && e.OrganizationId == organizationId)
                                       .Select(e => e.Id)
                                       .FirstOrDefaultAsync(token);

        return await Active(staffId, token);
    }

    public async Task EnsureActive(long? staffId, CancellationToken token)
    {
        // Turns a failed result from Active into an exception by casting it to Error and throwing
        // it. Callers that need a guard rather than a result use this form.
        var active = await Active(staffId, token);

        if (active.IsFailure())
            throw (Error) active;
    }

    public async Task EnsureActive(long? accountId, long? organizationId, CancellationToken token)
    {
        // Same conversion as the staff overload, applied to the account plus organization lookup.
        var active = await Active(accountId, organizationId, token);

        if (active.IsFailure())
            throw (Error) active;
    }

    public async Task<Account?> GetByEmail(string? email, CancellationToken token)
    {
        try
        {
            email = email?.ToLower().Trim();

            if (email == null || email.IsEmpty())
                return null;

            return await _repository.Where(e => e.NormalizedEmail == email.ToUpperInvariant()
                                                    || e.Email.ToLower() == email)
                                           .Include(e => e.Address)
                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.Culture)

                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.EmailPreference)

                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.Auth)

                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.Notification)

                                           .Include(e => e.Biometric)
                                           .FirstOrDefaultAsync(token);
        }
        catch (Exception ex)
        {
            // Query failures are logged and reported as "not found" (null) rather than rethrown.
            _logger.Error(ex);

            return null;
        }
    }

    public async Task<Account?> GetBy(long?             accountId
                                    , string?           email
                                    , string?           firstName
                                    , string?           lastName
                                    , DateTimeOffset?   birthDate
                                    , CancellationToken token)
    {
        // Tries three keys in turn and returns the first hit: the id, then the case-insensitive
        // email, then first name, last name and exact birth date together. A key that is null, or
        // that finds nothing, falls through to the next.
        if (accountId != null)
        {
            var account = await _repository.Include(e => e.Address)
                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.Culture)

                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.EmailPreference)

                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.Auth)

                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.Notification)

                                           .Include(e => e.Biometric)
                                           .FirstOrDefaultAsync(accountId.Value, token);

            if (account != null)
                return account;
        }

        if (email != null)
        {
            // Only the input is trimmed; the stored Email is only lowercased, so stored values
            // with surrounding spaces will not match.
            var normalizedEmail = email.ToLower().Trim();

            var account = await _repository.Include(e => e.Address)
                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.Culture)

                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.EmailPreference)

                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.Auth)

                                           .Include(e => e.Preference)
                                           .ThenInclude(e => e.Notification)

                                           .Include(e => e.Biometric)
                                           .FirstOrDefaultAsync(e => e.Email.ToLower() == normalizedEmail, token);

            if (account != null)
                return account;
        }

        // This key is used only when all three parts are present. Names compare case-insensitively
        // after trimming the input; the birth date must be equal exactly.
        if (firstName != null && lastName != null && birthDate != null)
        {
            var normalizedFirstName = firstName.ToLower().Trim();
            var normalizedLastName  = lastName.ToLower().Trim();

            var account = await _repository.Include(e => e.Address)
                                           .Include(e => e.Preference!)
                                           .ThenInclude(e => e.Culture)

                                           .Include(e => e.Preference!)
                                           .ThenInclude(e => e.EmailPreference)

                                           .Include(e => e.Preference!)
                                           .ThenInclude(e => e.Auth)

                                           .Include(e => e.Preference!)
                                           .ThenInclude(e => e.Notification)

                                           .Include(e => e.Biometric)
                                           .FirstOrDefaultAsync(e => e.FirstName != null
                                                                  && e.FirstName.ToLower() == normalizedFirstName
                                                                  && e.LastName  != null
                                                                  && e.LastName.ToLower() == normalizedLastName
                                                                  && e.DateOfBirth != null
                                                                  && e.DateOfBirth == birthDate.Value, token);

            if (account != null)
                return account;
        }

        return null;
    }

    public async Task<Account?> Get(long? accountId, CancellationToken token)
    {
        // A null id returns null without touching the store.
        if (accountId == null)
            return null;

        // Unlike the other loaders, this one turns lazy loading on, so navigations beyond the
        // included ones can still load when accessed.
        return await _repository.WithLazyLoading(true)
                                       .Include(e => e.Address)
                                       .Include(e => e.Preference)
                                       .ThenInclude(e => e.Culture)

                                       .Include(e => e.Preference)
                                       .ThenInclude(e => e.EmailPreference)

                                       .Include(e => e.Preference)
                                       .ThenInclude(e => e.Auth)

                                       .Include(e => e.Preference)
                                       .ThenInclude(e => e.Notification)

                                       .Include(e => e.Biometric)
                                       .FirstOrDefaultAsync(accountId.Value, token);
    }

    public async Task<bool> HasPassword(long? accountId, CancellationToken token)
    {
        // A null id counts as "no password".
        if (accountId == null)
            return false;

        return await _repository.AnyAsync(e => e.Id == accountId.Value && e.PasswordHash != null, token);
    }

    public async Task<Account?> Get(CancellationToken token)
    {
        // Loads the account whose id is held in _account, with the same includes as Get(accountId)
        // but without lazy loading.
        var accountId = _account.Id;

        return await _repository.Include(e => e.Address)
                                       .Include(e => e.Preference)
                                       .ThenInclude(e => e.Culture)

                                       .Include(e => e.Preference)
                                       .ThenInclude(e => e.EmailPreference)

                                       .Include(e => e.Preference)
                                       .ThenInclude(e => e.Auth)

                                       .Include(e => e.Preference)
                                       .ThenInclude(e => e.Notification)

                                       .Include(e => e.Biometric)
                                       .FirstOrDefaultAsync(accountId, token);
    }

    public Task<IActionResult> AddAsync(Account account, CancellationToken token)
    {
        // Creates the account with no password or PIN and without locking it out.
        return AddAsync(account, null, null, false, token);
    }
    
    public async Task<IActionResult> AddAsync(Account           account
                                        , string?         password
                                        , string?         codePin
                                        , bool            lockout
                                        , CancellationToken token)
    {
        // Runs as one unit inside TransactionAsync. It either reactivates an existing account that
        // matches by id or email, or creates a new account and then its related rows.
        async Task<IActionResult> DoTransaction()
        {
            // Usernames and emails are stored trimmed and lowercased. A blank username falls back
            // to the email.
            account.UserName = account.UserName?.Trim()
                                              .ToLower();

            account.Email = account.Email?.Trim()
                                      .ToLower();

            if (account.UserName.IsEmpty())
                account.UserName = account.Email;

            var invalidEmail = false;

            // UserManager needs an email, so a blank one is replaced with a unique placeholder
            // such as "3f2a…@temp.com". invalidEmail makes the final update write null back into
            // the email and username fields.
            if (account.Email.IsEmpty())
            {
                invalidEmail = true;

                account.UserName = account.Email = $"{Guid.NewGuid():N}@temp.com";
            }

            // When emailing is disabled, every new account is treated as confirmed, because no
            // confirmation mail can be sent.
            account.EmailConfirmed = account.EmailConfirmed || !_emailingSetting.IsEnabled;

            // A match here switches to reactivation: the matched account receives the new
            // credentials and the incoming entity is not inserted.
            var other = await GetBy(account.Id, account.Email, null, null, null, token);

            if (other != null)
            {
                // Reactivation is allowed only when the matched account belongs to exactly one
                // staff record, in an organization where _account also has a staff record.
                var userStaffs = await _repository.Of<Staff>(true)
                                                  .Where(e => e.AccountId == _account.Id)
                                                  .ToListAsync(token);

                var staffs = await _repository.Of<Staff>(true)
                                              .Where(e => e.AccountId == other.Id)
                                              .ToListAsync(token);

                switch (staffs.Count)
                {
                    case 0:
                        return Error(null, You_are_not_allowed_to_activate_this_account_);
                    case > 1:
                        return Error(null, This_account_can_not_be_activated__because_it_belong_to_many_organizations_);
                }

                // First throws when no staff organization is shared with _account. The outer catch
                // then returns that exception as an error result.
                var staff = staffs.First(e => userStaffs.Select(v => v.OrganizationId)
                                                        .Contains(e.OrganizationId));

                // The check needs write permission on accounts in the matched staff's organization
                // before any credential changes.
                await _authz.Value.EnsureCanWrite<Account>(staff.OrganizationId, null, token);

                // Without a password, a random GUID string is used, so the account gets a hash
                // that nobody knows. Each registered validator must accept it, or its failure is
                // returned.
                var newPassword = password ?? Guid.NewGuid().ToString();

                foreach (var validator in _userManager.PasswordValidators)
                {
                    var validation = await validator.ValidateAsync(_userManager, other, newPassword);

                    if (!validation.Succeeded)
                        return await validation.AsActionResult();
                }

                // LockoutEnd is set to now and then cleared by UnlockAsync below. The normalized
                // email and username and the security stamp are refreshed after the write, so the
                // new values and hash take effect.
                await _repository.Update(other.Id)
                                 .Set(e => e.LockoutEnd, DateTimeOffset.UtcNow)
                                 .Set(e => e.Email, account.Email)
                                 .Set(e => e.UserName, account.UserName)
                                 .Set(e => e.PasswordHash, _userManager.PasswordHasher.HashPassword(other, newPassword))
                                 .SaveAsync(token)
                                 .Throw();

                await _userManager.UpdateNormalizedEmailAsync(other);
                await _userManager.UpdateNormalizedUserNameAsync(other);
                await UnlockAsync(other, token);
                await _userManager.UpdateSecurityStampAsync(other);

                return Ok;
            }

            // The related entities are detached from the account before CreateAsync, so Identity
            // inserts the account row alone. They are added separately after creation and linked
            // by Id in the final update.
            var preference = account.Preference ?? new Preference();
            account.Preference = null;
            account.PreferenceId = null;

            account.LockoutEnabled = true;
            // With lockout, LockoutEnd is DateTimeOffset.MaxValue, which locks the account
            // indefinitely. Otherwise it is DateTimeOffset's default, a moment in the past, so the
            // account is not locked.
            account.LockoutEnd     = lockout ? DateTimeOffset.MaxValue : default;

            var address = account.Address;

            if (address == null)
            {
                // With no address given, a new one is built from the country and city the geo
                // service reports, attributed to the account's own Id.
                var (country, city) = await _geo.Country();

                address = new Address
                          {
                              Id        = 0,
                              Country   = country,
                              City      = city,
                              CreatedBy = account.Id,
                              EditedBy  = account.Id,
                              SocialLinks = new SocialLinks()
                          };
            }

            address.SocialLinks ??= new SocialLinks();

            account.Address   = null;
            account.AddressId = null;

            var biometric = account.Biometric ?? new BiometricInfo();
            account.Biometric   = null;
            account.BiometricId = null;

            var securityPin = account.SecurityPin ?? new SecurityPin();
            account.SecurityPin   = null;
            account.SecurityPinId = null;

            // Attributes without a name or a text value are dropped; a null set becomes an empty
            // one.
            account.Attributes = account.Attributes?.Where(e => e.Name.NotEmpty()
                                                              && e.TextValue.NotEmpty()).ToObservableHashSet()
                             ?? new ObservableHashSet<EntityAttribute>();

            // An account without a membership group gets a new one, created as an Added "Account"
            // entity, before insertion.
            if (account.MembershipId == null)
            {
                var membership = await _lazyMemberships.Value.Create(new MembershipCreateForm
                                                                     {
                                                                         Entity = "Account"
                                                                       , Action = EntityAction.Added
                                                                     }, token);

                account.MembershipId = membership.Id;
            }

            // This duplicate check rejects a new account whose email matches one already present,
            // or whose first name, last name and birth date all match one.
            var existing = await GetBy(null, account.Email, account.FirstName, account.LastName, account.DateOfBirth
                                     , token);

            if (existing != null)
                return Error(string.Format(Account_with_name__0__and_birth_date__1_d__already_exists
                                           , account.FullName
                                           , account.DateOfBirth));

            // A blank identity number is stored as null, so it never takes part in the uniqueness
            // check below.
            if (account.Number.IsEmpty())
                account.Number = null;

            // Identity numbers must be unique, ignoring case, among accounts that are not deleted.
            // For example, "ab12" collides with an existing "AB12".
            var existingStudent = account.Number != null
                                    && await _repository.AnyAsync(e => e.Number.ToLower() == account.Number.ToLower()
                                                                    && e.DeletedOn        == null, token);

            if (existingStudent)
                return Error(string.Format(An_account_with_identity_number___0__already_exists__1_Please_choose_a_different_number_
                                         , account.Number, Environment.NewLine));

            // If no password was given, CreateAsync still receives a random GUID password so that
            // creation succeeds. The final update then sets PasswordHash to null, leaving no
            // password credential.
            var passwordIsEmpty = password.IsEmpty();

            var result = await _userManager.CreateAsync(account
                                                      , passwordIsEmpty
                                                            ? Guid.NewGuid()
                                                                  .ToString()
                                                            : password)
                                           .AsActionResult();

            // The related rows are added only when Identity created the account; a failed result
            // is returned as it is.
            if (result.IsOk())
            {
                // The account is reloaded by Id so that the final update works on the stored row,
                // including the normalized fields Identity filled in.
                account = await _repository.FirstAsync(account.Id, token);

                // The culture is chosen in order: a non-empty culture name builds it from
                // CultureInfo; otherwise a positive country code is used; otherwise the current UI
                // culture is used.
                if (preference.Culture != null)
                {
                    if (preference.Culture.Name.NotEmpty())
                        preference.Culture = new CulturePreference(new CultureInfo(preference.Culture.Name));
                    else if (preference.Culture.Country > 0)
                        preference.Culture = new CulturePreference(preference.Culture.Country);
                }

                preference.Culture         ??= new CulturePreference(CultureInfo.CurrentUICulture);
                // Any missing preference section gets a default instance before the preference is
                // saved.
                preference.EmailPreference ??= new EmailPreference();
                preference.Auth            ??= new AuthPreference();
                preference.Notification    ??= new NotificationPreference();

                await _repository.Of<Address>(true)
                                 .AddAsync(address, token)
                                 .Throw();

                await _repository.Of<Preference>(true)
                                 .AddAsync(preference, token)
                                 .Throw();

                await _repository.Of<BiometricInfo>(true)
                                 .AddAsync(biometric, token)
                                 .Throw();

                // The PIN and the security answer are lowercased and trimmed before hashing, so
                // "Blue " and "blue" hash the same.
                securityPin.CodePinHash = _cryptography.Value.Hash(codePin?.ToLower().Trim());
                securityPin.Answer      = _cryptography.Value.Hash(securityPin.Answer?.ToLower().Trim());

                await _repository.Of<SecurityPin>(true)
                                 .AddAsync(securityPin, token)
                                 .Throw();

                // The face picture is moved into the account's folder only when some organization
                // exists and both a folder and a FaceId are available. The folder lookup goes
                // through NoThrow.
                var organizationAny = await _repository.Of<Organization>(true)
                                                       .AnyAsync(token);

                if (organizationAny)
                {
                    var facePicture = await _files.GetFolder(account, token)
                                                  .NoThrow();

                    if (facePicture != null
                     && facePicture.Id.NotEmpty()
                     && biometric.FaceId.NotEmpty()
                     && biometric.FaceId.NotEmpty())
                        await _files.Move(biometric.FaceId
                                        , facePicture.Id, token);
                }

                // Links each related row by Id; an Id that is null or 0 is stored as null. Emails
                // and usernames revert to null when the placeholder email was used, and
                // PasswordHash is cleared when no password was given.
                await _repository.Update(account)
                                 .Set(e => e.PreferenceId, preference?.Id is null or 0 ? null : preference.Id)
                                 .Set(e => e.BiometricId, biometric?.Id is null or 0 ? null : biometric.Id)
                                 .Set(e => e.SecurityPinId, securityPin?.Id is null or 0 ? null : securityPin.Id)
                                 .Set(e => e.AddressId, address?.Id is null or 0 ? null : address.Id)

                                 .Set(e => e.Email, invalidEmail ? null : account.Email)
                                 .Set(e => e.NormalizedEmail, invalidEmail ? null : account.NormalizedEmail)
                                 .Set(e => e.EmailConfirmed, invalidEmail ? false : account.EmailConfirmed)

                                 .Set(e => e.UserName, invalidEmail ? null : account.UserName)
                                 .Set(e => e.NormalizedUserName, invalidEmail ? null : account.NormalizedUserName)

                                 .Set(e => e.PasswordHash, passwordIsEmpty ? null : account.PasswordHash)
                                 .SaveAsync(token)
                                 .Throw();
            }

            // Telemetry runs for both successful and failed creations.
            _lazyTelemetry.Value.Created(account);

            return result;
        }

        try
        {
            // Exceptions raised inside the transaction, including those from Throw() on failed
            // writes, reach the catch and come back as an error result.
            return await _repository.TransactionAsync(DoTransaction, token);
        }
        catch (Exception e)
        {
            return Error(e);
        }
    }

    public async Task<IActionResult> DeleteAsync(long accountId, CancellationToken token)
    {
        try
        {
            return await _repository.TransactionAsync(async () =>
                                                      {
                                                          // Deleting an account that does not exist succeeds,
                                                          // so repeated calls return Ok.
                                                          var account = await _repository.FirstOrDefaultAsync(accountId, token);

                                                          if (account == null)
                                                              return Ok;

                                                          // Each related row (preference, biometric, security
                                                          // pin, address) is deleted before the account: first
                                                          // through DeleteAsync, which must succeed, then
                                                          // through HardDeleteAsync.
                                                          var preference = await _repository.Of<Preference>(true)
                                                                                            .FirstOrDefaultAsync(e => e.Id == account.PreferenceId, token);

                                                          if (preference != null)
                                                          {
                                                              await _repository.Of<Preference>(true)
                                                                               .DeleteAsync(preference.Id, token)
                                                                               .Throw();

                                                              await _repository.Of<Preference>(true)
                                                                               .HardDeleteAsync(preference.Id, token);
                                                          }

                                                          var biometric = await _repository.Of<BiometricInfo>(true)
                                                                                           .FirstOrDefaultAsync(e => e.Id == account.BiometricId, token);

                                                          if (biometric != null)
                                                          {
                                                              await _repository.Of<BiometricInfo>(true)
                                                                               .DeleteAsync(biometric.Id, token)
                                                                               .Throw();

                                                              await _repository.Of<BiometricInfo>(true)
                                                                               .HardDeleteAsync(biometric.Id, token);
                                                          }

                                                          var securityPin = await _repository.Of<SecurityPin>(true)
                                                                                             .FirstOrDefaultAsync(e => e.Id == account.SecurityPinId, token);

                                                          if (securityPin != null)
                                                          {
                                                              await _repository.Of<SecurityPin>(true)
                                                                               .DeleteAsync(securityPin.Id, token)
                                                                               .Throw();

                                                              await _repository.Of<SecurityPin>(true)
                                                                               .HardDeleteAsync(securityPin.Id, token);
                                                          }

                                                          var address = await _repository.Of<Address>(true)
                                                                                         .FirstOrDefaultAsync(e => e.Id == account.AddressId, token);

                                                          if (address != null)
                                                          {
                                                              await _repository.Of<Address>(true)
                                                                               .DeleteAsync(address.Id, token)
                                                                               .Throw();

                                                              await _repository.Of<Address>(true)
                                                                               .HardDeleteAsync(address.Id, token);
                                                          }

                                                          // The account row is removed last, after every row
                                                          // it references.
                                                          await _repository.Of<Account>(true)
                                                                           .DeleteAsync(account.Id, token)
                                                                           .Throw();

                                                          await _repository.Of<Account>(true)
                                                                           .HardDeleteAsync(account.Id, token);

                                                          return Ok;
                                                      }, token);
        }
        catch (Exception e)
        {
            return Error(e);
        }
    }

    public string GenerateToken(long? accountId, TimeSpan lifespan, CancellationToken token)
    {
        // Takes a nullable id only to reject null with ArgumentNullException.
        ArgumentNullException.ThrowIfNull(accountId, nameof(accountId));

        var tokenHandler = new JwtSecurityTokenHandler();
        // The token carries a single NameIdentifier claim holding the account id converted through
        // Identifier.Id. It is signed with HMAC-SHA256, using the UTF-8 bytes of the configured
        // JWT secret as the key.
        var tokenDescriptor = new SecurityTokenDescriptor
                              {
                                  Subject = new ClaimsIdentity(new List<Claim>
                                                               {
                                                                   new(ClaimTypes.NameIdentifier, (string)(Identifier.Id)accountId)
                                                               }),
                                  Expires = DateTimeOffset.UtcNow.Add(lifespan)
                                                          .LocalDateTime,
                                  SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_authSetting.Jwt.Secret)), SecurityAlgorithms.HmacSha256)
                              };
        return tokenHandler.WriteToken(tokenHandler.CreateToken(tokenDescriptor));
    }

    public Task<SignInResult> PasswordSignInAsync(Account account
                                                , string   password
                                                , bool     lockoutOnFailure, CancellationToken token)
    {
        // A null account or password fails at once, without touching the sign-in manager or the
        // lockout counters.
        if (account == null || password == null)
            return Task.FromResult(SignInResult.Failed);

        // CheckPasswordSignInAsync verifies the password and applies lockout rules without issuing
        // a sign-in cookie. With lockoutOnFailure set, a wrong password counts toward lockout.
        return _signInManager.CheckPasswordSignInAsync(account, password, lockoutOnFailure);
    }

    public Task<bool> IsEmailConfirmedAsync(Account account, CancellationToken token)
    {
        return _userManager.IsEmailConfirmedAsync(account);
    }

    public async Task<IdentityResult> ResetPasswordAsync(long              accountId
                                                       , string            newPassword
                                                       , CancellationToken cancellation)
    {
        // A missing account throws ArgumentNullException instead of returning a failed
        // IdentityResult.
        var account = await Get(accountId, cancellation);

        ArgumentNullException.ThrowIfNull(account, nameof(account));

        // A security stamp is created if missing, so the reset token has a stamp to bind to.
        if (string.IsNullOrEmpty(account.SecurityStamp))
            await _userManager.UpdateSecurityStampAsync(account);

        // The reset token is generated and consumed at once, so the caller sets a password without
        // presenting any token.
        var token = await GeneratePasswordResetTokenAsync(account.Id, cancellation);

        var result = await _userManager.ResetPasswordAsync(account, token, newPassword);

        // A successful reset also clears failed attempts and any lockout.
        if (result.Succeeded)
            await UnlockAsync(account, cancellation);

        return result;
    }

    public async Task<IActionResult> ChangeEmailAsync(long              accountId
                                                    , string            newEmail
                                                    , CancellationToken cancellation)
    {
        var account = await Get(accountId, cancellation);

        ArgumentNullException.ThrowIfNull(account, nameof(account));
        ArgumentNullException.ThrowIfNull(newEmail, nameof(newEmail));

        // Email and username both become the new email as given, not lowercased. Their normalized
        // forms are uppercased invariantly, and the email is marked unconfirmed.
        return await _repository.Update(account)
                                      .Set(e => e.Email, newEmail)
                                      .Set(e => e.NormalizedEmail, newEmail.ToUpperInvariant())
                                      .Set(e => e.UserName, newEmail)
                                      .Set(e => e.NormalizedUserName, newEmail.ToUpperInvariant())
                                      .Set(e => e.EmailConfirmed, false)
                                      .SaveAsync(cancellation);
    }

    public async Task<IActionResult> UnlockAsync(long accountId, CancellationToken cancellation)
    {
        try
        {
            // When Get returns null, the overload below throws on its null check and reports the
            // message as an error.
            var account = await Get(accountId, cancellation);

            return await UnlockAsync(account, cancellation);
        }
        catch (Exception e)
        {
            _logger.Error(e);

            return Error(e.Message);
        }
    }

    public async Task<IActionResult> UnlockAsync(Account account, CancellationToken cancellation)
    {
        try
        {
            ArgumentNullException.ThrowIfNull(account, nameof(account));

            // Clearing both the failed-attempt count and the lockout end date lifts an Identity
            // lockout. Failures are logged and returned as an error carrying the exception
            // message.
            await _userManager.ResetAccessFailedCountAsync(account);
            await _userManager.SetLockoutEndDateAsync(account, null);

            return Ok;
        }
        catch (Exception exception)
        {
            _logger.Error(exception);

            return Error(exception.Message);
        }
    }

    public async IAsyncEnumerable<KeyValue<string, Country>> Countries([EnumeratorCancellation] CancellationToken token)
    {
        // Country names are deduplicated, and only the first country seen for each name is kept.
        foreach (var (name, country) in _geo.Countries()
                                            .DistinctBy(e => e.Item1))
            yield return new KeyValue<string, Country>(name, country);
    }

    public async IAsyncEnumerable<string> PlaceOfBirths([EnumeratorCancellation] CancellationToken token)
    {
        // Distinct non-null birthplaces are returned in sorted order. When none are stored, two
        // default place names from Lang are returned instead.
        var queryable = _repository.Where(e => e.PlaceOfBirth != null)
                                   .Select(e => e.PlaceOfBirth)
                                   .Where(e => e != null)
                                   .Distinct()
                                   .OrderBy(e => e);

        var places = await queryable.ToListAsync(token);

        if (places.Count > 0)
        {
            foreach (var place in places)
                yield return place;
        }
        else
        {
            yield return Paris;
            yield return New_York;
        }
    }

    #endregion

    public async Task<AccountModel> AccountInfo(CancellationToken cancellation)
    {
        // Describes _account, the account held by the base class, without choosing an
        // organization.
        return await AccountInfo((long?)null, cancellation);
    }

    public async Task<AccountModel> AccountInfo(long? organizationId, CancellationToken cancellation)
    {
        // An unknown _account throws a not-found error instead of returning null.
        var account = await Get(_account.Id, cancellation);

        if (account == null)
            throw galneTra.Platform.Standard.Models.Error.NotFound<Account>(_account.Id);

        return await AccountInfo(account, organizationId, cancellation);
    }

    /// <summary>
    /// The account of a staff member, described in that staff member's organisation; null when no such staff or
    /// account exists.
    /// </summary>
    public async Task<AccountModel?> GetAccountInfoByStaffId(long? staffId, CancellationToken token)
    {
        // Loads just the account and organization ids. An unknown staff id, or an account that
        // cannot be loaded, returns null.
        var staff = await _repository.Of<Staff>(true)
                                     .Where(e => e.Id == staffId)
                                     .Select(e => new { e.AccountId, e.OrganizationId })
                                     .FirstOrDefaultAsync(token);

        var account = staff == null ? null : await Get(staff.AccountId, token);

        return account == null ? null : await AccountInfo(account, staff!.OrganizationId, token);
    }

    public async Task<IActionResult> GetAccountInfo(long? accountId, long? organizationId, CancellationToken token)
    {
        var account = await Get(accountId, token);

        // A missing account gives a NotFound result; otherwise the account description is wrapped
        // in Ok.
        return account == null ? NotFound : OkAt(await AccountInfo(account, organizationId, token));
    }

    /// <summary>
    /// The membership groups of a team and of a staff member's account, those that exist.
    /// </summary>
    public async Task<List<Membership>> Memberships(long? teamId, long? staffId, CancellationToken token)
    {
        // The casts to long? make a missing team or staff give null rather than 0, so that side of
        // the filter below matches nothing.
        var teamMembershipId = await _repository.Of<Team>(true).Where(e => e.Id == teamId)
                                                .Select(e => (long?)e.MembershipId).FirstOrDefaultAsync(token);
        var accountId = await _repository.Of<Staff>(true).Where(e => e.Id == staffId)
                                         .Select(e => (long?)e.AccountId).FirstOrDefaultAsync(token);
        var accountMembershipId = await _lazyMemberships.Value.MembershipId<Account>(accountId, token);

        return await _repository.Of<Membership>(true)
                                .Where(e => e.Id == teamMembershipId || e.Id == accountMembershipId)
                                .ToListAsync(token);
    }

    public async Task<AccountModel> AccountInfo(Account? account, long? organizationId, CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(account, nameof(account));

        // The mapped model gets a new JWT with the configured lifespan on every call.
        var model = Map<AccountModel>(account);

        model.Token = GenerateToken(account.Id, _authSetting.Jwt.LifeSpan, token);

        // The workspace comes from the authorization service for this account and organization. A
        // null organization id is passed through unchanged.
        model.Organization = await _authz.Value.Workspace(account.Id, organizationId, token);

        if (model.Organization != null)
        {
            // Settings are created if absent, then overwritten with the current SMS and email
            // switches, whatever values they held.
            model.Organization.Settings              ??= new OrganizationSetting();
            model.Organization.Settings.IsSmsEnabled   =   _smsSetting.IsEnabled;
            model.Organization.Settings.IsEmailEnabled =   _emailingSetting.IsEnabled;
        }

        return model;
    }

    public async Task<AccountModel?> AccountInfo(Account? account, CancellationToken token)
    {
        return await AccountInfo(account, null, token);
    }

    public async Task<IActionResult> ConfirmEmailAsync(Account           account, string token
                                                     , CancellationToken cancellation)
    {
        // Identity validates the token against the account, and its IdentityResult is converted to
        // an action result.
        var result = await _userManager.ConfirmEmailAsync(account, token);

        return await result.AsActionResult();
    }

    public async Task<IActionResult> SendEmailConfirmationAsync(Account           account
                                                              , CancellationToken token)
    {
        try
        {
            // Nothing is sent, and Ok is returned, when the email is already confirmed or the
            // account has no email.
            var emailConfirmed = await IsEmailConfirmedAsync(account, token);

            if (emailConfirmed || account.Email.IsEmpty())
                return Ok;

            // The mail is only queued here. Success returns Ok with no payload; failure returns
            // the queue's error.
            var sendResult = await _emails.Enqueue(account.Id
                                                 , EmailTemplate.EmailConfirmation, token);

            return sendResult.Succeeded
                       ? OkAt(null)
                       : Error(sendResult.Error!);
        }
        catch (Exception e)
        {
            return Error(e);
        }
    }

    public async Task<string> GenerateEmailConfirmationTokenAsync(long accountId, CancellationToken token)
    {
        var account = await Get(accountId, token);

        ArgumentNullException.ThrowIfNull(account, nameof(account));

        // A missing security stamp is created first, so the confirmation token has a stamp to bind
        // to.
        if (string.IsNullOrEmpty(account.SecurityStamp))
            await _userManager.UpdateSecurityStampAsync(account);

        return await _userManager.GenerateEmailConfirmationTokenAsync(account);
    }

    public async Task<string> GeneratePasswordResetTokenAsync(long accountId, CancellationToken token)
    {
        var account = await Get(accountId, token);

        // Unlike the confirmation token, this path does not check that Get found an account before
        // reading its stamp.
        if (string.IsNullOrEmpty(account.SecurityStamp))
            await _userManager.UpdateSecurityStampAsync(account);

        return await _userManager.GeneratePasswordResetTokenAsync(account);
    }
}
