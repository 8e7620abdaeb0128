/*
 * Holds the editable values of one address as properties with no fields of their own: every getter
 * calls the inherited Get and every setter calls the inherited Set, so storage belongs to
 * Standard.Models.Model. Only Phone and Email carry validation attributes, and a DataAnnotations
 * validator reads them when it runs, not on assignment. CreateAddressForm derives from this record
 * unchanged.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Standard.Culture;

namespace galneTra.Platform.ViewModels.Shared.Addresses.Forms;
/// <summary>
/// Record equality also compares the runtime type, so a CreateAddressForm never equals an
/// UpdateAddressForm.
/// </summary>
public record UpdateAddressForm : Standard.Models.Model
{
    public string Name
    {
        get => Get<string>();
        set => Set(value);
    }

    /// <summary>
    /// PhoneAttribute lets null pass and otherwise accepts only phone-like text: digits, separators
    /// and an optional extension. An invalid number can still be assigned, because the check runs
    /// only during validation.
    /// </summary>
    [Phone]
    public string Phone
    {
        get => Get<string>();
        set => Set(value);
    }

    /// <summary>
    /// Unlike Phone, Fax has no format attribute, so validation accepts any text.
    /// </summary>
    public string Fax
    {
        // The ! only silences nullable warnings and does not check or convert anything, so
        // whatever Get returns comes through unchanged.
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// EmailAddressAttribute lets null pass and accepts any text with exactly one @ that is neither
    /// first nor last, so "a@b" is valid.
    /// </summary>
    [EmailAddress]
    public string Email
    {
        get => Get<string>()!;
        set => Set(value);
    }

    public string Company
    {
        get => Get<string>()!;
        set => Set(value);
    }

    public Country Country
    {
        get => Get<Country>()!;
        set => Set(value);
    }

    /// <summary>
    /// Ev
    /// </summary>
    public string Building
    {
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Daire
    /// </summary>
    public string Flat
    {
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Cadde
    /// </summary>
    public string Street
    {
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Şehir
    /// </summary>
    public string City
    {
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Eyalet
    /// </summary>
    public string State
    {
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Posta Kodu
    /// </summary>
    public string Zip
    {
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Kat
    /// </summary>
    public string Floor
    {
        get => Get<string>()!;
        set => Set(value);
    }

    #region Social media
    /// <summary>
    /// WebSite
    /// </summary>
    public string WebSite
    {
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Resim
    /// </summary>
    public Uri Logo
    {
        // Logo and the network links below are typed Uri, and a plain string cannot be assigned to
        // them, so a caller must supply a parsed Uri.
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Facebook
    /// </summary>
    public Uri Facebook
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Twitter
    /// </summary>
    public Uri Twitter
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// LinkedIn
    /// </summary>
    public Uri LinkedIn
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Instagram
    /// </summary>
    public Uri Instagram
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Youtube
    /// </summary>
    public Uri Youtube
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Pinterest
    /// </summary>
    public Uri Pinterest
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Tumblr
    /// </summary>
    public Uri Tumblr
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Flickr
    /// </summary>
    public Uri Flickr
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Vimeo
    /// </summary>
    public Uri Vimeo
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Skype
    /// </summary>
    public Uri Skype
    {
        get => Get<Uri>()!;
        set => Set(value);
    }

    /// <summary>
    /// Whatsapp
    /// </summary>
    public string Whatsapp
    {
        // Whatsapp, Viber, Telegram and Wechat are plain strings rather than Uri, so they take any
        // text without a format check.
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Viber
    /// </summary>
    public string Viber
    {
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Telegram
    /// </summary>
    public string Telegram
    {
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Wechat
    /// </summary>
    public string Wechat
    {
        get => Get<string>()!;
        set => Set(value);
    }


    #endregion Social media

    /// <summary>
    /// İp
    /// </summary>
    public string Ip
    {
        // No attribute constrains the IP format.
        get => Get<string>()!;
        set => Set(value);
    }

    /// <summary>
    /// Enlem
    /// </summary>
    public decimal Latitude
    {
        // Decimal keeps typed-in degrees exact, so 41.0082 stays 41.0082 instead of becoming the
        // nearest double. The ! on a value type has no effect.
        get => Get<decimal>()!;
        set => Set(value);
    }

    /// <summary>
    /// Boylam
    /// </summary>
    public decimal Longitude
    {
        get => Get<decimal>()!;
        set => Set(value);
    }

    /// <summary>
    /// Başlangıç
    /// </summary>
    public DateTimeOffset? StartOn
    {
        // StartOn and EndsOn may each be null, and no attribute relates them, so validation does
        // not check their order.
        get => Get<DateTimeOffset?>();
        set => Set(value);
    }

    /// <summary>
    /// Bitiş
    /// </summary>
    public DateTimeOffset? EndsOn
    {
        get => Get<DateTimeOffset?>();
        set => Set(value);
    }


}
