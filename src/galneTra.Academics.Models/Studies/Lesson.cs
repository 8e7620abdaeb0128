/*
 * Stores a lesson as a database entity that belongs to one discipline and one campaign, with a
 * name, description, optional date range and done flag. It groups the chapters, attached file
 * entries and evaluation questions of the lesson. Its Configure override sets up the file link as
 * optional and one-directional.
 */
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Hr.Definition;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Studies
{
    /// <summary>
    /// Represents a lesson, typically containing educational content and associated metadata.
    /// </summary>
    [Display(Name = nameof(R.Lesson), Description = "A_lesson_is_a_structured_unit_of_instruction_that_focuses_on_a_specific_topic_or_skill__typically_delivered_within_an_educational_setting_to_facilitate_learning_and_understanding_", ResourceType = typeof(R))]
    public class Lesson : RootEntity<Lesson>,
                          IHaveCampaign, IHaveName, IHaveDiscipline, IDateRange, IDateRange<DateTimeOffset?>, IHaveDescription
    {
        public long DisciplineId { get; set; }

        /// <summary>
        /// Unlike Class, where the campaign key is nullable, this key is a plain long, so every
        /// lesson must belong to a campaign; this class therefore implements the non-generic
        /// IHaveCampaign.
        /// </summary>
        public long CampaignId { get; set; }

        public string? Name { get; set; }

        public string? Description { get; set; }

        /// <summary>
        /// The lesson and each of its chapters carry their own IsDone flag, and nothing here keeps
        /// the two in step.
        /// </summary>
        public bool IsDone { get; set; }

        public DateTimeOffset? StartOn { get; set; }

        public DateTimeOffset? EndsOn { get; set; }

        [ForeignKey(nameof(DisciplineId))]
        public virtual Discipline? Discipline { get; set; }

        [ForeignKey(nameof(CampaignId))]
        public virtual Campaign? Campaign { get; set; }

        public virtual ObservableHashSet<Chapter> Chapters { get; set; } = [];

        public virtual ObservableHashSet<FileEntry> Files { get; set; } = [];

        public virtual ObservableHashSet<QcmQuestion> EvaluationQuestions { get; set; } = [];

        /// <summary>
        /// WithOne() is called without a navigation, so FileEntry has no property pointing back to
        /// the lesson, and the link exists only as a foreign key on the file entry side.
        /// </summary>
        public override void Configure(EntityTypeBuilder<Lesson> builder)
        {
            // IsRequired(false) makes that foreign key optional, so a file entry can exist without
            // a lesson, and by Entity Framework's default for optional links, deleting a lesson
            // does not cascade to its files.
            builder.HasMany(e => e.Files)
                .WithOne()
                .IsRequired(false);
        }
    }
}
