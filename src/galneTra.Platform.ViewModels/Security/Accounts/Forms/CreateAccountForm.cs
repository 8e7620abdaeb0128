/*
 * Extends the account update form with what sign-up needs: the owning school, optional address and
 * preference ids, email, user name and the password pair. Password and ConfirmPassword read and
 * write through the inherited Get/Set store, like the base fields. The other members added here
 * are plain auto-properties.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.Platform.ViewModels.Shared.Preferences.Forms;

namespace galneTra.Platform.ViewModels.Security.Accounts.Forms;

/// <summary>
/// Address and Preference below hide the inherited properties of the same names. Code holding a
/// CreateAccountForm sees the Create forms, while code holding it as an AccountUpdateForm sees the
/// base Update forms, which are separate values.
/// </summary>
public record CreateAccountForm : AccountUpdateForm
{
    /// <summary>
    /// Account school
    /// </summary>
    public Id SchoolId { get; set; }

    /// <summary>
    /// Account address
    /// </summary>
    public Id? AddressId { get; set; }

    /// <summary>
    /// Account preference
    /// </summary>
    public Id? PreferenceId { get; set; }

    /// <summary>
    /// Account email address
    /// </summary>
    [Display(ResourceType = typeof(Lang), Name = nameof(Email))]
    [DataType(DataType.EmailAddress)]
    public string? Email { get; set; }

    /// <summary>
    /// Account name
    /// </summary>
    public string? UserName { get; set; }

    /// <summary>
    /// Account password
    /// </summary>
    [DataType(DataType.Password)]
    public string? Password
    {
        get => Get<string?>(nameof(Password));
        set => Set(value);
    }

    /// <summary>
    /// Account password confirm field
    /// </summary>
    public string? ConfirmPassword
    {
        get => Get<string?>(nameof(ConfirmPassword));
        set => Set(value);
    }

    /// <summary>
    /// Account address
    /// </summary>
    public CreateAddressForm Address { get; set; }

    /// <summary>
    /// Account preference
    /// </summary>
    public CreatePreferenceForm Preference { get; set; }
}
