/*
 * Registers the mappings between organization-area entities and their view models and create and
 * update forms, all inside the constructor, through the Map calls inherited from ModelMap.
 */
using AutoMapper;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections.Forms;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.Platform.ViewModels.Organizations.Programs;
using galneTra.Platform.ViewModels.Organizations.Programs.Forms;
using galneTra.Platform.ViewModels.Organizations.Settings.Forms;

namespace galneTra.Platform.Models.Organizations;

public class ModelMapper : Standard.Models.ModelMap
{
    public ModelMapper()
    {
        // Organization's two forms are registered in one call, and a separate chained call maps
        // Organization to OrganizationModel.
        Map<Organization, OrganizationCreateForm, OrganizationUpdateForm>()
            .Map<Organization, OrganizationModel>();

        Map<OrganizationSetting, OrganizationSettingModel, OrganizationSettingCreateForm, OrganizationSettingUpdateForm>();
        Map<DocumentHeader, DocumentHeaderModel, DocumentHeaderCreateForm, DocumentHeaderUpdateForm>();
        Map<Program, ProgramCreateForm, ProgramUpdateForm>()
            .Map<Program, ProgramModel>(map =>
            {
                // Program declares no Status member, so Status is filled from the value that
                // ApprovalState() returns for the program being mapped.
                map.ForMember(e => e.Status, v => v.MapFrom(x => x.ApprovalState()));
            });

        Map<Campaigns.Section, SectionModel, SectionCreateForm, SectionUpdateForm>();

        Map<Campaigns.Campaign, CampaignModel, CampaignCreateForm, CampaignUpdateForm>();

        Map<Campaigns.Term, TermModel, TermCreateForm, TermUpdateForm>();
    }
}
