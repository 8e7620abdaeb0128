/*
 * Names two grading choices, all answers or by option, with display descriptions looked up by key
 * in R.
 */
using galneTra.Academics.ViewModels.Resources;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Examinations;

public enum GradeMethod
{
	[Display(Description = nameof(R.All_answers), ResourceType = typeof(R))]
	AllSet,

	[Display(Description = nameof(R.By_option), ResourceType = typeof(R))]
	BySet
}
