/*
 * Entity for a contact record. It holds a name, phone and e-mail, social and messaging handles,
 * postal parts, an IP address, coordinates and an optional validity date range. Phone and Email go
 * through private fields whose getters turn empty values into null; the rest are plain
 * auto-properties. Deconstruct lets callers take the country and city in one statement.
 */
namespace galneTra.Platform.Models.Social;

/// <summary>
/// Represents a physical address of any entity that is capable of having an address.
/// </summary>
[Table("Addresses")]
public class Address
    : RootEntity<Address>, IDateRange, IHaveName
{

    #region Core Fields

    /// <summary>
    /// The name of the object
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The fax
    /// </summary>
    public string Fax { get; set; }

    /// <summary>
    /// The phone
    /// </summary>
    private string _phone;

    /// <summary>
    /// [Phone] checks the format during data-annotation validation, and the display name comes from
    /// the Phone_Number key in Geo.Standard.Lang. The validator accepts null, and the getter
    /// reports an empty value as null, so an empty phone passes.
    /// </summary>
    [Phone, Display(ResourceType = typeof(Geo.Standard.Lang), Name = "Phone_Number")]
    public string Phone
    {
        // Whatever the IsEmpty extension treats as empty reads back as null; any other value is
        // returned unchanged.
        get => !_phone.IsEmpty() ? _phone : null;

        // The setter stores the value as given, so the field can hold an empty value while the
        // property shows null.
        set => _phone = value;
    }

    /// <summary>
    /// E-mail
    /// </summary>
    private string _email;

    /// <summary>
    /// As with Phone, the [EmailAddress] validator accepts null, so an empty e-mail passes
    /// validation.
    /// </summary>
    [EmailAddress]
    public string Email
    {
        get => !_email.IsEmpty() ? _email : null;

        set => _email = value;
    }

    #endregion

    #region Navigation Fields

    /// <summary>
    /// Time Zone
    /// </summary>
    public string TimeZone { get; set; }

    /// <summary>
    /// The logo
    /// </summary>
    public Uri Logo { get; set; }

    /// <summary>
    /// The web site
    /// </summary>
    public Uri WebSite { get; set; }

    /// <summary>
    /// The facebook
    /// </summary>
    public Uri Facebook { get; set; }

    /// <summary>
    /// The twitter
    /// </summary>
    public Uri Twitter { get; set; }

    /// <summary>
    /// The linked in
    /// </summary>
    public Uri LinkedIn { get; set; }

    /// <summary>
    /// The instagram
    /// </summary>
    public Uri Instagram { get; set; }

    /// <summary>
    /// The youtube
    /// </summary>
    public Uri Youtube { get; set; }

    /// <summary>
    /// The pinterest
    /// </summary>
    public Uri Pinterest { get; set; }

    /// <summary>
    /// The tumblr
    /// </summary>
    public Uri Tumblr { get; set; }

    /// <summary>
    /// The flickr
    /// </summary>
    public Uri Flickr { get; set; }

    /// <summary>
    /// The vimeo
    /// </summary>
    public Uri Vimeo { get; set; }

    /// <summary>
    /// The skype
    /// </summary>
    public Uri Skype { get; set; }

    /// <summary>
    /// The whatsapp
    /// </summary>
    public string Whatsapp { get; set; }

    /// <summary>
    /// The viber
    /// </summary>
    public string Viber { get; set; }

    /// <summary>
    /// Telegram and Wechat are plain strings, like Whatsapp and Viber, while the other social links
    /// are Uri values.
    /// </summary>
    public string Telegram { get; set; }

    public string Wechat { get; set; }

    // Address

    public string Company { get; set; }

    /// <inheritdoc cref="Culture.Country"/>
    public Country Country { get; set; }

    /// <summary>
    /// Postal parts are free-form strings with no format checks, unlike the typed Country above.
    /// </summary>
    public string State { get; set; }

    public string City { get; set; }

    public string Street { get; set; }

    public string Zip { get; set; }

    public string Building { get; set; }

    public string Flat { get; set; }

    public string Floor { get; set; }

    #endregion

    #region Geo Location

    // https://db-ip.com/

    /// <summary>
    /// The address ip
    /// </summary>
    public string Ip { get; set; }

    /// <summary>
    /// The latitude
    /// </summary>
    public float Latitude { get; set; }

    /// <summary>
    /// The logitude
    /// </summary>
    public float Longitude { get; set; }

    #endregion

    #region Dates Management

    /// <inheritdoc/>
    public DateTimeOffset? StartOn { get; set; }

    /// <inheritdoc/>
    public DateTimeOffset? EndsOn { get; set; }

    #endregion

    /// <summary>
    /// Enables syntax such as var (country, city) = address; both values are returned as stored.
    /// </summary>
    public void Deconstruct(out Country country, out string city)
    {
        country = Country;
        city = City;
    }

}
