/*
 * Page showing one group. It holds only the group id and passes it to the child controls for
 * enrollments, disciplines and fees, then loads the header and the campaign list. Refresh runs
 * once on construction and again whenever the enrollment control raises its campaign-add event, so
 * a newly added campaign appears in the selector. Choosing an entry in the academic selector
 * copies its value as the campaign id into the enrollment and fee controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.UI.Desktop.Shared.Components.Controls;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups;

public partial class GroupView : Page, IRefresh
{
     private readonly GroupModel _group = new();

     
     public GroupView(Id groupId)
     {
          _group.Id = groupId;
          
          InitializeComponent();
          WpfLogger.TrackPageView(this);
         
          
          Refresh();
     }

     private void AcademicSelector_OnOnSelectionChanged(object sender, EventArgs e)
     {
          if (sender == null) return;
          
          // The sender's string form is turned into an Id. A null sender returns early above, so
          // both controls keep their previous campaign.
          _group_enrolls.CampaignId = _group_fees.CampaignId = new (sender.ToString()!);
     }

    
     private void _group_enrolls_OnCampaignAdd(object sender, EventArgs e)
     {
          Refresh();
     }

     public void Refresh()
     {
          Dispatcher.InvokeAsync(() =>
          {
               _group_enrolls.LoadServices();
               _group_disciplines.Client = App.Get<CourseClient>();
               _group_fees.Client = App.Get<GroupPaymentPlanClient>();
               
               _group_enrolls.GroupId = _group_disciplines.GroupId = _group_fees.GroupId = _group.Id;

               // The three lookups run in the first delegate, and their tuple is handed to the
               // second delegate, which fills the header and the year selector.
               App.Run(async () =>
               {
                    GroupModel group = await App.Get<GroupClient>().ByIdAsync(_group.Id);
                    TrackModel track = await App.Get<TrackClient>().ByIdAsync(group?.TrackId);
                    List<CampaignModel> campaigns = await App.Get<GroupClient>().Campaigns(_group.Id).ToListAsync();
               
                    return (group, track, campaigns);
               }, result =>
               {
                    (GroupModel? group, TrackModel? track, List<CampaignModel>? campaigns) =  result;
                    
                    // A missing group or track leaves its side of the title empty, so the header
                    // can read just " - ".
                    _page_header.Title = $"{group?.Name} - {track?.Name}";
                    _year_selector.ItemsSource =  campaigns.ToObservableDictionary(item => (object)item.Id,item => item.Name);
               });
          });
     }
}
