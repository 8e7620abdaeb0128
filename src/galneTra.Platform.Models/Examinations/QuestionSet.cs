/*
 * Holds one answer choice for a question, with an optional illustration file and the responses
 * that selected it. Configure sets how the file, responses and question link.
 */
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Examinations;

public class QuestionSet(
) : RootEntity<QuestionSet>(
), IHaveName
{
    #region Propreties
    public long QuestionId { get; set; }
    public string? Name { get; set; }

    #endregion


    #region Navigation Properties
    public virtual FileEntry? Illustration { get; set; }
    public virtual QcmQuestion? Question { get; set; }

    public virtual ICollection<Response> Responses { get; set; } =
        new HashSet<Response>();

    #endregion

    #region configuration

    public override void Configure(EntityTypeBuilder<QuestionSet> builder)
    {
        // The key is a shadow QuestionSetIllustration column on the Files table, so the file row
        // points at the set.
        builder.HasOne(e => e.Illustration)
               .WithOne()
               .HasForeignKey<FileEntry>("QuestionSetIllustration")
               .IsRequired(false);

        // Matches Response.SelectedSets, and the join table is named by convention.
        builder.HasMany(e => e.Responses)
               .WithMany(e => e.SelectedSets);

        // With NoAction, the database refuses to delete a question while sets still reference it.
        builder.HasOne(e => e.Question)
               .WithMany(e => e.Sets)
               .OnDelete(DeleteBehavior.NoAction);
    }

    #endregion
}
