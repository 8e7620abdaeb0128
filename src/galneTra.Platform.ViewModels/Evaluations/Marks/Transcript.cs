/*
 * Holds one term's transcript: its label, date text and average as strings ready to show, plus the
 * set of marks it lists.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using System.Collections.Generic;


namespace galneTra.Platform.ViewModels.Evaluations.Marks
{
	/// <summary>
	/// Marks starts as an empty set, so a new transcript can be filled without a null check, and
	/// adding a mark equal to one already present leaves the set unchanged.
	/// </summary>
	public record Transcript:Model
	{
		/// <summary>
		/// Represents the description of the the period(Term of the year)
		/// </summary>
		public string? Libel { get; set; }
		/// <summary>
		/// Represents the start and end dates a the period describe above
		/// </summary>
		public string? TermTime { get; set; }
		/// <summary>
		/// Represents the general average or  mean
		/// </summary>
		public string? Average { get; set; }
		/// <summary>
		/// Represents the list of marks of the <see cref="Transcript"/>
		/// </summary>
		public HashSet<MarkModel> Marks { get; set; } = new();
	}
}
