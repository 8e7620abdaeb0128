/*
 * Maps a student that belongs to an account and a school and is marked approvable and auditable.
 * It takes its displayed name from its account.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Models.Finance.Payments;

namespace galneTra.Academics.Models.Schools;

[Approvable]
[Auditable]
public partial class Student : RootEntity<Student>, IHaveAccount, IHaveSchool, IHaveNumber, galneTra.Platform.Models.Finance.Payments.Shared.IHaveAccountBook<long?>
{
    /// <summary>
    /// This is null when no account is attached; the auto-include below makes queried students
    /// carry their account.
    /// </summary>
    public string FullName => Account?.FullName;

    public long? AccountBookId { get; set; }
    public virtual AccountBook AccountBook { get; set; }

    public override void Configure(EntityTypeBuilder<Student> builder)
    {
        // Deleting a student makes the database take no cascading action on its marks.
        builder.HasMany(e => e.Marks).WithOne(e => e.Student).OnDelete(DeleteBehavior.NoAction);
        builder.Navigation(e => e.Account).AutoInclude();
        builder.HasOne(e => e.AccountBook).WithOne().HasForeignKey<Student>(e => e.AccountBookId).OnDelete(DeleteBehavior.NoAction);
    }
}
