/*
 * Holds the data for one student's bulletin: the photo bytes, the student, their marks, an
 * assiduity summary and a set of rank entries.
 */
namespace galneTra.Academics.ViewModels.Reports
{
	using galneTra.Academics.ViewModels.Evaluations.Assiduity;
	using galneTra.Academics.ViewModels.Evaluations.Marks;
	using galneTra.Academics.ViewModels.Students;
	using System.Collections.Generic;

	public record BulletinContext
	{
		public byte[] Photo { get; set; }
		public StudentModel Student { get; set; }
		public List<MarkModel> Marks { get; set; } = [];
		public AssiduitySummary Assiduity { get; set; }
		public HashSet<RankContext> Ranks { get; set; } = [];

		/// <summary>
		/// The hash depends only on Student, and is 0 when Student is null, while record equality
		/// still compares every property.
		/// </summary>
		public override int GetHashCode() => Student?.GetHashCode() ?? 0;
	}
}
