/*
 * Shows a form for creating or editing an academic-year campaign. The constructor loads the
 * workspace's sections into _session_items. Separately, it either builds a default campaign or
 * fetches the existing one by id, and binds the result to _form. On execute the form is saved
 * through the FormBase Save. The school's activities are then queried, and an InitializeActivities
 * form opens when there are none.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.App.Sdk.Studies;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.App.Sdk.Campaigns;

namespace galneTra.UI.Desktop.Academics.Schools.Campaigns;

public partial class AddCampaign : FormBase<AddCampaign, CampaignClient, CampaignModel, CampaignCreateForm, CampaignUpdateForm>
{
    public AddCampaign(Id id = default, string message = null)
    {
        InitializeComponent();
        
        WpfLogger.TrackPageView<AddCampaign>(this);
        
        Title = R.Academic_Year;
        SubTitle = message;
        Description = R.Campaign_Description;
        
        // Section choices come from the workspace organization, and a "None" entry with Id.Empty
        // is added to them. The selection falls back to the first item only when nothing is
        // selected, or an empty Id is, and the list has items.
        App.Run(_session_items, () => App.Get<SectionClient>().Query(e => e.OrganizationId = App.Settings.Workspace.Id),
            add: items => items.Add(new SectionModel {Name = Lang.None, Id = Id.Empty}),
            select: items =>
            {
                if ((_session_items.SelectedValue is not Id selected || selected.IsEmpty) && !items.IsEmpty())
                {
                    _session_items.SelectedValue = items.First().Id;
                }
            });
        
        App.Run(async () =>
        {
            if (id.IsEmpty)
            {
                return new CampaignModel
                {
                    Name = string.Format(R.Academic_Year_20_0_yy____20_1_yy_, DateTime.Today, DateTime.Today.AddYears(1)),
                    OrganizationId = App.Settings.Workspace.Id,
                    SectionId = Id.Empty,
                    StartOn = new DateTime(DateTime.Today.Year, 10, 1),
                    EndsOn = new DateTime(DateTime.Today.Year, 12, 1).AddMonths(9)
                };
            }
            
            return await App.Get<CampaignClient>().ByIdAsync(id);
        },
            e =>
            {
                _form.DataContext = e.Reset();
            } );
    }

    protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs a)
    {
        await Save(form: _form);
        
        // This query runs after Save returns and is scoped to the workspace's school. An empty
        // result opens the activities setup form.
        var activities = await App.Get<ActivityClient>()
            .All(false, false, false, false, false, false, e => e.SchoolId = App.Settings.Workspace.SchoolId)
            .ToListAsync();
        
        if (activities.Count == 0)
        {
            await App.ShowForm(new InitializeActivities());
        }
    }
}
