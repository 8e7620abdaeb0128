/*
 * Defines one band of a grade-point scale: a named range from Min to Max, its Point value and an
 * Alpha label, with no relationships.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;



namespace galneTra.Platform.Models.Groups
{
	public class GradePoint : RootEntity<GradePoint>, IHaveName, IHaveDescription
	{
		#region Attributes

		public string Name { get; set; }


		public string Description { get; set; }


		public double Min { get; set; }


		public double Point { get; set; }


		public double Max { get; set; }


		public string Alpha { get; set; }


		#endregion

	}
}
