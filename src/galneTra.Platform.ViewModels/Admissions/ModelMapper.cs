/*
 * Sets up mappings from stored admissions and entrance rules to their forms and display models,
 * turning campaign and group references into their names.
 */
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Admissions;
using galneTra.Platform.ViewModels.Admissions.EntranceRules;
using galneTra.Platform.ViewModels.Admissions.EntranceRules.Forms;
using galneTra.Platform.ViewModels.Admissions.Forms;

namespace galneTra.Platform.ViewModels.Admissions;

public class ModelMapper: Standard.Models.ModelMap
{
    public ModelMapper()
    {
        Map<Admission, CreateAdmissionForm, UpdateAdmissionForm>();
        // Reqs is filled from the group's Rules, so an admission lists its group's entrance rules
        // as its requirements.
        CreateMap<Admission, AdmissionModel>()
            .ForMember(e => e.Campaign, e => e.MapFrom(v => v.Campaign.Name))
            .ForMember(e => e.Group, e => e.MapFrom(v => v.Group.Name))
            .ForMember(e => e.Reqs,e=>e.MapFrom(v=>v.Group.Rules))
            ;

        Map<EntranceRule, CreateEntranceRuleForm, UpdateEntranceRuleForm>()
            .Map<EntranceRule, EntranceRuleModel>(map =>
            {
                // A Mark rule gets the localized minimum text with MarkRequire put into
                // placeholder {0}, so MarkRequire 10 fills it with 10; any other demand type gets
                // its enum member name.
                map.ForMember(e => e.Description,
                (e => e.MapFrom(v => v.DemandType == Models.Economat.Enums.DemandType.Mark
                                         ? string.Format(Lang.Min__0_, v.MarkRequire)
                                         : v.DemandType.ToString())));
                map.ForMember(e => e.Group, (e => e.MapFrom(v => v.Group.Name)));
                map.ForMember(e => e.Id, (e => e.MapFrom(v => v.EntranceRuleId)));
            });
        
    }



}
