using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;


namespace galneTra.Platform.ViewModels.Evaluations.Marks.Forms
{
	/// <summary>
	/// Represents the form to update the mark of a student
	/// </summary>
	public record UpdateMarkForm:Model, IHaveScore
	{
		/// <summary>
		/// Represents the mark in numeric rep of the <see cref="UpdateMarkForm"/>
		/// </summary>
		public  double Score { get=>Get(nameof(Score), 0.0); set=>Set(value,nameof(Score)); }
		/// <summary>
		/// The description of the <see cref="UpdateMarkForm"/>
		/// </summary>
		public string Description { get=>Get<string>(nameof(Description)); set=> Set(value,nameof(Description)); }
	}
}
