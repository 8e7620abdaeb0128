/*
 * Holds one student's standing within a group, with their rank, the group size and averages kept
 * as display strings with a colour, over an optional date range.
 */
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Indentifier;
using System;


namespace galneTra.Platform.ViewModels.Evaluations.Marks
{
	public record StudentRank :Model, IDateRange
	{
		/// <summary>
		/// Represents the identifier of the person!
		/// </summary>
		public Id StudentId { get; set; }

		public string? Group { get; set; }

		public int TotalStudents { get; set; }

		public int Rank { get; set; }
		/// <summary>
		/// This is either the grade or percentage depending on the context!
		/// </summary>
		public string Avg { get; set; }
		public string? Color { get; set; }
		public string? AvgFirst { get; set; }
		public string? AvgLast { get; set; }
		public GradeRepresentation Representation { get; set; }
		public GradeAverageMethod AverageMethod { get; set; }
		/// <summary>
		/// StartOn and EndsOn are init-only, so the range is fixed once the record is built, and
		/// either end may be left null.
		/// </summary>
		public DateTimeOffset? EndsOn { get; init; }
		public DateTimeOffset? StartOn { get; init; }
	}
}
