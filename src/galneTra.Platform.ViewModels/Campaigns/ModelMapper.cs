/*
 * Groups the campaign-area mappings: the term types are passed as the base class's type arguments,
 * and the constructor calls Map for campaigns and sections. Every group lists four types in the
 * same order: stored record, display model, create form, update form.
 */
using AutoMapper;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;
using galneTra.Platform.ViewModels.Campaigns.Sections;
using galneTra.Platform.ViewModels.Campaigns.Sections.Forms;
using galneTra.Platform.ViewModels.Campaigns.Terms;
using galneTra.Platform.ViewModels.Campaigns.Terms.Forms;

namespace galneTra.Platform.ViewModels.Campaigns
{
    public class ModelMapper : ModelMap<Term, TermModel, CreateTermForm, UpdateTermForm>
    {
        public ModelMapper()
        {
            Map<Campaign, CampaignModel, CreateCampaignForm, UpdateCampaignForm>();

            Map<Section, SectionModel, CreateSectionForm, UpdateSectionForm>();
        }
    }
}
