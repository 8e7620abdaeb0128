/*
 * Account view model that extends the create form and re-declares its nested members with `new` so
 * they use full model types instead of create-form types. Address, Biometric, SecurityPin and
 * Attributes keep the inherited Get/Set storage keyed by property name, so each shares its key
 * with the base property of the same name. Preference, Organization, Description and Token use
 * their own backing fields.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Platform.ViewModels.Shared.Addresses;
using galneTra.Platform.ViewModels.Shared.EntityAttributes;
using galneTra.Platform.ViewModels.Shared.Preferences;

namespace galneTra.Platform.ViewModels.Security.Accounts;

public record AccountModel : AccountCreateForm, IHaveDescription, IHaveBiometric
{
    /// <summary>
    /// Unlike the base Preference, which goes through Get/Set, this one has its own backing field,
    /// so a value set through either property does not reach the other.
    /// </summary>
    public new PreferenceModel? Preference
    {
        get;
        set =>
            field = value;
    }

    public new AddressModel? Address
    {
        get => Get<AddressModel?>(nameof(Address));
        set => Set(value, nameof(Address));
    }

    public new BiometricInfoModel? Biometric
    {
        get => Get<BiometricInfoModel?>(nameof(Biometric));
        set => Set(value, nameof(Biometric));
    }

    public new SecurityPinModel? SecurityPin
    {
        get => Get<SecurityPinModel?>(nameof(SecurityPin));
        set => Set(value, nameof(SecurityPin));
    }

    public new ObservableCollection<EntityAttributeModel>? Attributes
    {
        get => Get<ObservableCollection<EntityAttributeModel>?>(nameof(Attributes));
        set => Set(value, nameof(Attributes));
    }

    public OrganizationSpace Organization
    {
        get;
        set => field = value;
    }

    [Display(ResourceType = typeof(Lang), Name = nameof(FullName))]
    [JsonIgnore]
    public string FullName => FirstName + " " + LastName;

    public string? Description
    {
        get;
        set => field = value;
    }

    public string? Token
    {
        get;
        set => field = value;
    }
}
