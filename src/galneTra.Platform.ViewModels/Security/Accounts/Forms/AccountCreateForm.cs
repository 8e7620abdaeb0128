/*
 * Create form for an account that adds identifiers, credentials and nested create forms on top of
 * the update form. The identifier, Email and UserName properties use plain backing fields.
 * Password, ConfirmPassword and the nested Address, Preference, Biometric and SecurityPin forms go
 * through the inherited Get/Set keyed by property name. Derived records such as AccountModel reuse
 * those keys when they re-declare these members.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.Platform.ViewModels.Shared.Preferences.Forms;

namespace galneTra.Platform.ViewModels.Security.Accounts.Forms;

public record AccountCreateForm : AccountUpdateForm
{
    /// <summary>
    /// Declared without ?, unlike the AddressId, PreferenceId, BiometricId and SecurityPinId links
    /// below, which may be null.
    /// </summary>
    public Id OrganizationId
    {
        get;
        set => field = value;
    }

    public Id? AddressId
    {
        get;
        set => field = value;
    }

    public Id? PreferenceId
    {
        get;
        set => field = value;
    }

    public Id? BiometricId
    {
        get;
        set => field = value;
    }

    public Id? SecurityPinId
    {
        get;
        set => field = value;
    }

    [Display(ResourceType = typeof(Lang), Name = nameof(Email)), DataType(DataType.EmailAddress)]
    public string? Email
    {
        get;
        set => field = value;
    }

    public string? UserName
    {
        get;
        set => field = value;
    }

    /// <summary>
    /// DataType.Password tells UI and metadata consumers to treat the value as a password, for
    /// example with masked input.
    /// </summary>
    [DataType(DataType.Password)]
    public string? Password
    {
        get => Get<string?>(nameof(Password));
        set => Set(value, nameof(Password));
    }

    public string? ConfirmPassword
    {
        get => Get<string?>(nameof(ConfirmPassword));
        set => Set(value, nameof(ConfirmPassword));
    }

    public AddressCreateForm? Address
    {
        get => Get<AddressCreateForm?>(nameof(Address));
        set => Set(value, nameof(Address));
    }

    public PreferenceCreateForm? Preference
    {
        get => Get<PreferenceCreateForm?>(nameof(Preference));
        set => Set(value, nameof(Preference));
    }

    public BiometricInfoCreateForm? Biometric
    {
        get => Get<BiometricInfoCreateForm?>(nameof(Biometric));
        set => Set(value, nameof(Biometric));
    }

    public SecurityPinCreateForm? SecurityPin
    {
        get => Get<SecurityPinCreateForm?>(nameof(SecurityPin));
        set => Set(value, nameof(SecurityPin));
    }
}
