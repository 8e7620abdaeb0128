/*
 * Defines an entrance rule for a group, with a demand type, required and maximum marks, and its
 * submissions. It also registers object mappings between admission, entrance rule and submission
 * entities and their forms and view models. A ModelMapper must be constructed for these mappings
 * to be registered. The rule's view model gets a readable requirement text built from the demand
 * type.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Admissions;
using galneTra.Academics.ViewModels.Admissions.EntranceRules;
using galneTra.Academics.ViewModels.Admissions.EntranceRules.Forms;
using galneTra.Academics.ViewModels.Admissions.Enums;
using galneTra.Academics.ViewModels.Admissions.Forms;
using galneTra.Academics.ViewModels.Admissions.Submissions;
using galneTra.Academics.ViewModels.Admissions.Submissions.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.ComponentModel.DataAnnotations.Schema;
using static galneTra.Academics.ViewModels.Admissions.Enums.DemandType;
using EFC = Microsoft.EntityFrameworkCore;
using PS = galneTra.Platform.Standard;

namespace galneTra.Academics.Models.Admissions;

public class EntranceRule : RootEntity<EntranceRule>, IHaveName
{
	public string Name { get; set; }
	/// <summary>
	/// A separate key from any inherited one; the mapper copies it into the view model's Id.
	/// </summary>
	public long EntranceRuleId { get; set; }
	public long GroupId { get; set; }
	public  DemandType DemandType { get; set; }
	public double MarkRequire { get; set; }
	public double MarkMax { get; set; }
	public string Description { get; set; }
	[ForeignKey(nameof(GroupId))]
	public virtual Group Group { get; set; }
	public virtual EFC.ChangeTracking.ObservableHashSet<Submission> Submissions { get; set; } = new();
}

public class ModelMapper : PS.Models.ModelMap
{
	public ModelMapper()
	{
		Map<Admission, AdmissionCreateForm, AdmissionUpdateForm>();
		// Flattens navigations: Campaign and Group become their names, and Reqs takes the group's
		// Rules, so those navigations must be loaded for the values to be filled.
		CreateMap<Admission, AdmissionModel>()
			.ForMember(e => e.Campaign, e => e.MapFrom(v => v.Campaign.Name))
			.ForMember(e => e.Group, e => e.MapFrom(v => v.Group.Name))
			.ForMember(e => e.Reqs, e => e.MapFrom(v => v.Group.Rules))
		;
		Map<EntranceRule, EntranceRuleCreateForm, EntranceRuleUpdateForm>()
		.Map<EntranceRule, EntranceRuleModel>(map =>
		{
			// For a Mark demand, MarkRequire fills the {0} slot of R.Min__0_ (12.5 becomes "12.5"
			// in the current culture); any other demand type shows its enum name.
			map.ForMember(e => e.Description, e => e.MapFrom(v => v.DemandType == DemandType.Mark ? string.Format(R.Min__0_, v.MarkRequire) : v.DemandType.ToString()));
			map.ForMember(e => e.Group, e => e.MapFrom(v => v.Group.Name));
			// The model's Id is taken from EntranceRuleId.
			map.ForMember(e => e.Id, e => e.MapFrom(v => v.EntranceRuleId));
		});
		Map<SubmissionCreateForm, Submission>();
		Map<Submission, SubmissionModel>();
	}
}
