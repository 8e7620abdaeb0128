/*
 * Records a mark sent against one entrance rule, optionally for an admission and with a supporting
 * file, plus whether the rule's condition was met. Configure makes the document link one-to-one
 * and optional.
 */
using galneTra.Academics.Models.Admissions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using EFC = Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Models.Admissions;

public class Submission : RootEntity<Submission>
{
	public long SubmissionId { get; set; }
	public long? AdmissionId { get; set; }
	public long RuleId { get; set; }
	public long? DocumentId { get; set; }
	public double Mark { get; set; }
	/// <summary>
	/// Stored as given; nothing in this class derives it from Mark or the rule's MarkRequire.
	/// </summary>
	public bool IsConditionMeet { get; set; }
	[ForeignKey(nameof(DocumentId))]
	public virtual FileEntry Document { get; set; }
	[ForeignKey(nameof(RuleId))]
	public virtual EntranceRule Rule { get; set; }
	[ForeignKey(nameof(AdmissionId))]
	public virtual Admission Admission { get; set; }
	/// <summary>
	/// The ForeignKey attribute makes DocumentId on Submission the key, and FileEntry gets no
	/// navigation back; IsRequired(false) matches the nullable DocumentId.
	/// </summary>
	public override void Configure(EntityTypeBuilder<Submission> builder)
	=> builder.HasOne(e => e.Document)
		.WithOne()

		.IsRequired(false);
}
