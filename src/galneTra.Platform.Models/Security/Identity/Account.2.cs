/*
 * Extends the Identity user, keyed by a long, with schools, files, an address, preferences and a
 * photo. Accounts compare by Id, and every account query loads its address, photo and preference.
 */
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Models.Definition.Attributes;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Humanizer;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Security.Identity;

public partial class Account : IdentityUser<long>, IHaveIdentityGroups, IHaveNumber, IAccount
{
    /// <summary>
    /// True only when x is not null and both ids match; a null x, or a null y with a real x, gives
    /// false.
    /// </summary>
    public bool Equals(Account x, Account y)
    {
        return x?.Id.Equals(y?.Id) == true;
    }

    /// <summary>
    /// A null other passes a null boxed Id, and long.CompareTo returns 1 for that, so any account
    /// sorts after null.
    /// </summary>
    public int CompareTo(Account other)
    {
        return Id.CompareTo(other?.Id);
    }

    public void Configure(EntityTypeBuilder<Account> builder)
    {
        builder.ToTable("Accounts");
        builder.HasOne(e => e.Photo).WithOne().IsRequired(false);
        builder.HasMany(e => e.Schools).WithOne(e => e.Owner);
        // Files get a shadow foreign key named AccountFiles, because the file side has no
        // navigation back.
        builder.HasMany(e => e.Files).WithOne().HasForeignKey("AccountFiles").IsRequired(false);
        builder.HasOne(e => e.Address).WithOne().HasForeignKey<Account>(e => e.AddressId).IsRequired(false);
        builder.HasOne(e => e.Preference).WithOne().HasForeignKey<Account>(e => e.PreferenceId).IsRequired(false);
        builder.Navigation(e => e.Address).AutoInclude();
        builder.Navigation(e => e.Photo).AutoInclude();
        builder.Navigation(e => e.Preference).AutoInclude();
    }

    [Display(Name = nameof(Lang.FullName), ResourceType = typeof(Lang))]
    public string FullName => $"{FirstName} {LastName}";
}
