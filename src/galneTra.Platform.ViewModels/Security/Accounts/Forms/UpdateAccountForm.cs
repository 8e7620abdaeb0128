/*
 * Holds the editable details of an account: photo, nested address and preference forms, personal
 * and identity data, newsletter and terms flags, and the password question and answer. No property
 * has a field of its own: each reads and writes through the Get/Set store of Model, with reads
 * keyed by the property name. AccountCreateForm builds on this set for sign-up.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.Platform.ViewModels.Shared.Preferences.Forms;

namespace galneTra.Platform.ViewModels.Security.Accounts.Forms;

/// <summary>
/// PhotoId is nullable, so an account can be saved without a photo.
/// </summary>
public record AccountUpdateForm : Model, IHaveOptionalPhoto
{
    /// <summary>
    /// User photo entry point
    /// </summary>
    public Id? PhotoId
    {
        get => Get<Id?>(nameof(PhotoId));
        set => Set(value);
    }

    /// <summary>
    /// Account address
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = nameof(Address))]
    public AddressUpdateForm Address
    {
        // A fresh AddressUpdateForm is passed to Get as the fallback value. Unlike the plain
        // getters, this one names its own default instead of relying on the type's default.
        get => Get(nameof(Address), new AddressUpdateForm());
        set => Set(value);
    }

    /// <summary>
    /// Account preference
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = nameof(Preference))]
    public PreferenceUpdateForm Preference
    {
        // Same fallback pattern as Address, with a new PreferenceUpdateForm.
        get => Get(nameof(Preference), new PreferenceUpdateForm());
        set => Set(value);
    }

    /// <summary>
    /// Face picture and identity documents; null when none are attached
    /// </summary>
    public BiometricInfoUpdateForm? Biometric
    {
        get => Get<BiometricInfoUpdateForm?>(nameof(Biometric));
        set => Set(value);
    }

    /// <summary>
    /// The account's own extra fields (name and text value); null when none are given.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<galneTra.Platform.ViewModels.Shared.EntityAttributes.Forms.EntityAttributeUpdateForm>? Attributes
    {
        get => Get<System.Collections.ObjectModel.ObservableCollection<galneTra.Platform.ViewModels.Shared.EntityAttributes.Forms.EntityAttributeUpdateForm>?>(nameof(Attributes));
        set => Set(value, nameof(Attributes));
    }

    /// <summary>
    /// User's personal information 
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = nameof(FirstName))]
    public string? FirstName
    {
        get => Get<string?>(nameof(FirstName));
        set => Set(value);
    }

    /// <summary>
    /// User's personal information 
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = nameof(LastName))]
    public string? LastName
    {
        get => Get<string?>(nameof(LastName));
        set => Set(value);
    }

    /// <summary>
    /// Gender of the accounted user
    /// </summary>
    public Gender Gender
    {
        // Gender and Health are not nullable, so "not given" can never be expressed as null. An
        // unset value comes back as whatever Get yields for the type.
        get => Get<Gender>(nameof(Gender));
        set => Set(value);
    }

    /// <summary>
    /// Accounted user's current health state flag
    /// </summary>
    public HealthStates Health
    {
        get => Get<HealthStates>(nameof(Health));
        set => Set(value);
    }

    /// <summary>
    /// Accounted user's identity card number, if any
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = "Identity_Number")]
    public string? Number
    {
        // The Display attribute looks up the label in Lang under the resource name Identity_Number
        // rather than the property name. Birth_Date and Birth_Place below use the same scheme.
        get => Get<string?>(nameof(Number));
        set => Set(value);
    }

    /// <summary>
    /// Accounted user's nationality code
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = nameof(Nationality))]
    public Country Nationality
    {
        get => Get<Country>(nameof(Nationality));
        set => Set(value);
    }

    /// <summary>
    /// Date of birth of the accounted user 
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = "Birth_Date")]
    public DateTime? DateOfBirth
    {
        // Nullable, so a profile can leave the birth date empty.
        get => Get<DateTime?>(nameof(DateOfBirth));
        set => Set(value);
    }

    /// <summary>
    /// Place of birth of the accounted user
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = "Birth_Place")]
    public string? PlaceOfBirth
    {
        get => Get<string?>(nameof(PlaceOfBirth));
        set => Set(value);
    }

    /// <summary>
    /// Account preference subscription 
    /// </summary>
    public bool SignedUpForNewsletter
    {
        get => Get<bool>(nameof(SignedUpForNewsletter));
        set => Set(value);
    }

    /// <summary>
    /// Generic agreement status to internal rules
    /// </summary>
    public bool AgreeToTerms
    {
        get => Get<bool>(nameof(AgreeToTerms));
        set => Set(value);
    }

    /// <summary>
    /// Account question 
    /// </summary>
    public string? PasswordQuestion
    {
        // The question and answer are stored and returned exactly as given; this form does no
        // hashing or checking of them.
        get => Get<string?>(nameof(PasswordQuestion));
        set => Set(value);
    }

    /// <summary>
    /// Account answer 
    /// </summary>
    public string? PasswordAnswer
    {
        get => Get<string?>(nameof(PasswordAnswer));
        set => Set(value);
    }
}
