/*
 * Lists the answer kinds a response can take: yes/no, one choice, several choices or free text.
 * Each Display attribute names a resource key in Lang or R that supplies its description.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using Lang = galneTra.Platform.Standard.Lang;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Examinations;

public enum ReponseType
{
	[Display(Description = nameof(Lang.Yes_No), ResourceType = typeof(Lang))]
	Bool,

	[Display(Description = nameof(R.Multiple_choice__one_answer), ResourceType = typeof(R))]
	OneChoice,

	[Display(Description = nameof(R.Multiple_choices__multiple_reponses), ResourceType = typeof(R))]
	Checks,

	[Display(Description = nameof(Lang.Text), ResourceType = typeof(Lang))]
	Text
}
