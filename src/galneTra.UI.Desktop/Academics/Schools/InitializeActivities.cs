/*
 * Lists the activities returned by the client's Seed call for the workspace's school; checking a
 * box creates that activity on the server and unchecking deletes it. Each checkbox's data context
 * is the activity model, whose Id records whether it has been saved.
 */
using System.Windows;
using System.Windows.Controls;
using static galneTra.App.Sdk.Extensions;
using galneTra.App.Sdk.Studies;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.ViewModels;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using Microsoft.Extensions.Logging;

namespace galneTra.UI.Desktop.Academics.Schools;

public partial class InitializeActivities : UserControl
{
    public InitializeActivities(string message = null) 
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        
        _form_title.SubTitle = message;
        
        App.Run(_items, 
            () => App.Get<ActivityClient>().Seed(App.Settings.Workspace.SchoolId)
            );
    }
    
    private async void AddItem_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        if (sender is not CheckBox checkBox) return;
        
        try
        {
            var request = (ActivityModel)checkBox.DataContext;
            request.SchoolId = App.Settings.Workspace.SchoolId;
            // Checked means add: the server-assigned Id is stored on the model so a later uncheck
            // can delete it.
            if (checkBox.IsChecked.GetValueOrDefault())
            {
                request.Id = (await App.Get<ActivityClient>()
                        .AddAsync(request))
                    .Id;
                return;
            }
            
            // An empty Id means the item was never saved, so unchecking it needs no delete call.
            if(!request.Id.IsEmpty)
                await App.Get<ActivityClient>()
                    .DeleteByIdAsync(request.Id);
        }
        catch (Exception e)
        {
            // Failures are logged, the checkbox is put back to its previous state and the user is told.
            WpfLogger.Log(e);
            checkBox.IsChecked = !checkBox.IsChecked.GetValueOrDefault();
            await App.ShowError(e);
        }
        
    }
}
