using AutoMapper.Configuration.Annotations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Models.Geo.Zones;
using galneTra.Platform.Standard.Models.Geo;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Geo;

/// <summary>
/// Represents a detailed address including its associated zone or administrative area.
/// </summary>
public partial class Address : RootEntity<Address>,
					   IDateRange, IDateRange<DateTimeOffset?>,
					   IHaveName
{
    /// <summary>
    /// Backing fields let the Phone and Email getters turn empty values into null without changing
    /// what was stored.
    /// </summary>
    private string? phone;
    private string? email;

    /// <summary>
    /// Gets the unique identifier for the zone or administrative area that this address belongs to.
    /// </summary>
    public long? ZoneId { get; set; }

    /// <summary>
    /// Gets the unique identifier for social page link can be either smtp or internet address protocol.
    /// </summary>
    [Ignore]
    public long? SocialLinksId { get; set; }
    
	/// <summary>
	/// The address fax number.
	/// </summary>
    public string? Fax { get; set; }

	/// <summary>
	/// The address phone number.
	/// </summary>
	[Display(ResourceType = typeof(Standard.Lang), Name = "Phone_Number")]
    public string? Phone
    { 
        // An empty phone reads back as null, so callers only need to test for null.
        get => !phone.IsEmpty() ? phone : null;
        set => phone = value;
    }

	/// <summary>
	/// The address email of associated with the model.
	/// </summary>
    public string? Email
    { 
        // An empty email is read as null, the same as Phone.
        get => !email.IsEmpty() ? email : null;
        set => email = value;
    }
    
	/// <summary>
	/// The address company.
	/// </summary>
    public string? Company { get; set; }

	/// <summary>
	/// The address country.
	/// </summary>
    public Country? Country { get; set; }

	/// <summary>
	/// The address state.
	/// </summary>
    public string? State { get; set; }

	/// <summary>
	/// The address city.
	/// </summary>
    public string? City { get; set; }

	/// <summary>
	/// The address street.
	/// </summary>
    public string? Street { get; set; }

	/// <summary>
	/// The address zip.
	/// </summary>
    public string? Zip { get; set; }

	/// <summary>
	/// The address building number.
	/// </summary>
    public string? Building { get; set; }

	/// <summary>
	/// The address flat number.
	/// </summary>
    public string? Flat { get; set; }

	/// <summary>
	/// The address floor number.
	/// </summary>
    public string? Floor { get; set; }

    /// <summary>
    /// Gets the associated zone or administrative area for this address.
    /// </summary>
    public virtual Zone? Zone { get; set; }
    
    /// <summary>
    /// Gets the associated link that has internet protocol address such as skype, facebook etc.
    /// </summary>
    public virtual SocialLinks? SocialLinks { get; set; }
    #region IDateRange

    /// <summary>
    /// Gets or sets the starting date range of this model.
    /// Represents the membership start date from which this membership period begins.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }

    /// <summary>
    /// Gets or sets the end date range of this model.
    /// Represents the membership end date to which this membership period extend.
    /// </summary>
    public DateTimeOffset? EndsOn { get; set; }
	
	#endregion

	/// <summary>
	/// The address name.
	/// </summary>
    public string? Name { get; set; }
}
	
public partial class Address
{
    /// <summary>
    /// Allows `var (country, city) = address;` to pull out just the country and city.
    /// </summary>
    public void Deconstruct(out Country? country, out string? city)
    {
        country = Country;
		city = City;
    }
    /// <summary>
    /// Zone and SocialLinks are optional many-to-one links stored as foreign keys on Address.
    /// </summary>
    public override void Configure(EntityTypeBuilder<Address> builder)
    {
        // Restrict prevents deleting a zone that an address still points to.
        builder.HasOne(e => e.Zone)
               .WithMany()
               .HasForeignKey(e => e.ZoneId)
               .OnDelete(DeleteBehavior.Restrict)
               .IsRequired(false);

        // Restrict prevents deleting a social-links record while an address references it.
        builder.HasOne(e => e.SocialLinks)
               .WithMany()
               .HasForeignKey(e => e.SocialLinksId)
               .OnDelete(DeleteBehavior.Restrict)
               .IsRequired(false);

        // A one-to-one foreign key would normally get a unique index. Replacing it with a
        // non-unique one lets many addresses share one zone.
        builder.Metadata.RemoveIndex(builder.HasIndex(e => e.ZoneId).IsUnique().Metadata.Properties);
        // This index is filtered to non-deleted rows and is not unique.
        builder.HasIndex(e => e.ZoneId).WhenNotDeleted().IsUnique(false);
        
        // The same replacement as for ZoneId lets several addresses share one SocialLinks record.
        builder.Metadata.RemoveIndex(builder.HasIndex(e => e.SocialLinksId).IsUnique().Metadata.Properties);
        builder.HasIndex(e => e.SocialLinksId).WhenNotDeleted().IsUnique(false);

        // Every query for addresses loads Zone and SocialLinks without an explicit Include.
        builder.Navigation(e => e.Zone).AutoInclude();
        builder.Navigation(e => e.SocialLinks).AutoInclude();
    }
}
