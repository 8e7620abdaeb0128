using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Shared.Licenses
{
  /// <summary>
  /// Represents a license key which defines a set of attributes, limits, and start/end date ranges
  /// for an associated product or machine.
  /// </summary>
  public class LicenseKey : IDateRange, IHaveName, IHaveDescription
  {
    /// <summary>
    /// Represents the attribute name used for signing the license key.
    /// This property provides the key name used to identify and retrieve
    /// the signature value within serialized license data.
    /// </summary>
    public static string SignaturePropName => "signature";

    /// <summary>
    /// Gets or sets the version of the license key. Default is 1.
    /// </summary>
    public int Version { get; set; } = 1;

    /// <summary>
    /// Gets or sets the unique identifier for the license key.
    /// </summary>
    /// <remarks>
    /// This property represents the primary identifier for the license key.
    /// It is useful for differentiating multiple license keys and is typically
    /// used to reference a specific key within the system.
    /// </remarks>
    public Id Id { get; set; }

    /// <summary>
    /// Represents the name of the license key.
    /// This property is used to identify or categorize the license key for easier reference and management.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets a detailed explanation or description of the license, such as its purpose or usage constraints.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Represents the machine identifier associated with a specific license key.
    /// This identifier links the license key to a specific machine or device.
    /// </summary>
    public string Machine { get; set; }

    /// <summary>
    /// Gets or sets the product associated with the license key.
    /// </summary>
    public string Product { get; set; }

    /// <summary>
    /// Represents a dictionary of attributes associated with the license key, where
    /// each attribute is a key-value pair uniquely identified by its name.
    /// </summary>
    public IDictionary<string, bool?> Attributes { get; set; } = new Dictionary<string, bool?>();

    /// <summary>
    /// Represents a dictionary of named numeric limits that define constraints such as resource usage,
    /// API call limits, or other licensed quotas. Each limit is identified by a unique string key
    /// and an optional integer value.
    /// </summary>
    public IDictionary<string, int?> Limits { get; set; } = new Dictionary<string, int?>();

    /// <summary>
    /// Gets or sets the start date for the interval.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }

    /// <summary>
    /// Gets or sets the ending date or point in an interval.
    /// </summary>
    public DateTimeOffset? EndsOn { get; set; }

    /// <summary>
    /// Sets the version of the license key and returns the current instance of the LicenseKey.
    /// </summary>
    /// <param name="version">Represents the version number to be set for the license key.</param>
    /// <returns>The current instance of the LicenseKey with the updated version.</returns>
    public LicenseKey WithVersion(int version)
    {
      // The fluent methods change this instance and return it rather than a copy. A chain
      // therefore edits any key that is shared elsewhere.
      Version = version;
      return this;
    }

    /// <summary>
    /// Sets the unique identifier for the license key and returns the current instance.
    /// </summary>
    /// <param name="id">The unique identifier to associate with the license key.</param>
    /// <returns>The current LicenseKey instance with the updated identifier.</returns>
    public LicenseKey WithId(long id)
    {
      // Relies on the explicit conversion from long that Id defines, so a plain numeric id can be
      // passed.
      Id = (Id)id;
      return this;
    }

    /// <summary>
    /// Sets the name of the license key and returns the current instance to allow method chaining.
    /// The name typically identifies or differentiates the license key within its context.
    /// </summary>
    /// <param name="name">Represents the name to assign to the license key.</param>
    /// <returns>The current instance of the <see cref="LicenseKey"/> with the updated name.</returns>
    public LicenseKey Named(string name)
    {
      // Assigns the name as given, with no null or empty check, even though Name is declared
      // non-nullable.
      Name = name;
      return this;
    }

    /// <summary>
    /// Sets the description for the license key and returns the updated LicenseKey instance.
    /// </summary>
    /// <param name="description">The textual description associated with the license key.</param>
    /// <returns>The LicenseKey instance with the updated description.</returns>
    public LicenseKey WithDescription(string description)
    {
      // Stores the description unchanged; like Name, nothing here blocks a null.
      Description = description;
      return this;
    }

    /// <summary>
    /// Sets the machine identifier for the license key and returns the updated instance.
    /// </summary>
    /// <param name="machine">Represents the machine identifier to associate with the license key.</param>
    /// <returns>Returns the <see cref="LicenseKey"/> instance with the updated machine identifier.</returns>
    public LicenseKey ForMachine(string machine)
    {
      // Binds the key to a machine identifier; the value is stored verbatim, so comparisons
      // elsewhere depend on the exact text.
      Machine = machine;
      return this;
    }

    /// <summary>
    /// Sets the product associated with the license key and returns the updated instance.
    /// </summary>
    /// <param name="product">The name of the product to associate with the license key.</param>
    /// <returns>The updated instance of the LicenseKey with the specified product.</returns>
    public LicenseKey ForProduct(string product)
    {
      // Stores the product unchanged; there is no check against a known product list here.
      Product = product;
      return this;
    }

    /// <summary>
    /// Specifies the start and end dates for the license key's validity period.
    /// </summary>
    /// <param name="startOn">The start date and time of the license validity period.</param>
    /// <param name="endsOn">The end date and time of the license validity period.</param>
    /// <returns>The current <see cref="LicenseKey"/> instance with the updated validity period.</returns>
    public LicenseKey During(DateTimeOffset? startOn, DateTimeOffset? endsOn)
    {
      // Both ends are replaced together, so passing null clears that end. Nothing checks that
      // startOn comes before endsOn.
      StartOn = startOn;
      EndsOn = endsOn;
      return this;
    }

    /// <summary>
    /// Adds or updates a named limit to the license key with the specified name and limit value.
    /// </summary>
    /// <param name="name">Represents the name of the limit being added to the license key.</param>
    /// <param name="limit">The numeric value representing the limit to associate with the given name.</param>
    /// <returns>The modified instance of <see cref="LicenseKey"/> containing the new limit.</returns>
    public LicenseKey AddLimit(string name, int? limit)
    {
      // The indexer adds the name or overwrites it, so a repeated name keeps only the last value.
      // A null limit is stored as an entry and differs from a missing name. With the default
      // Dictionary, a null name throws ArgumentNullException.
      Limits[name] = limit;
      return this;
    }

    /// <summary>
    /// Adds an attribute to the license key, associating a name with a boolean value.
    /// </summary>
    /// <param name="name">The name of the attribute to be added.</param>
    /// <param name="value">The boolean value representing the attribute state, or null if undefined.</param>
    /// <returns>The updated LicenseKey instance with the specified attribute added.</returns>
    public LicenseKey AddAttribute(string name, bool? value)
    {
      // Same rules as AddLimit: a repeated name overwrites the earlier value, and a null value is
      // kept as an entry, not removed. A null name throws with the default Dictionary.
      Attributes[name] = value;
      return this;
    }
  }
}
