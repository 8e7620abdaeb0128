/*
 * Shows the plan tree along with buttons that add campaigns and terms. Each add button opens a
 * modal form and reloads the tree unless the form was cancelled. Refresh queries terms for the
 * current workspace and binds them to _main_three through App.Run. The expand handler collapses
 * every branch except the one being expanded and the selected item. The load handler opens the
 * first item.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.Academics.WPF.Shared.Logging;

namespace galneTra.UI.Desktop.Academics.Schools.Campaigns;

public partial class PlanView : IRefresh
{
    public PlanView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView<PlanView>(this);
    }

    private async void AddAcademic_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm(new AddCampaign(), async args =>
        {
            WpfLogger.TrackClick<PlanView>(this);

            if (args.IsCancelled)
                return;
            Refresh();
        }, isDialog: true);
    }

    private async void AddTerm_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<PlanView>(this);

        // The clicked button's parent carries the campaign row as its DataContext, which
        // identifies the campaign the new term belongs to. Any other DataContext type makes this
        // cast throw.
        var data = (CampaignModel)((FrameworkElement)((FrameworkElement)sender).Parent).DataContext;
        await App.ShowForm(new AddTerm(data.Id), args =>
        {
            if (args.IsCancelled)
                return;
            Refresh();
        }, isDialog: true);
    }

    private void _three_OnExpanded(object sender, RoutedEventArgs a)
    {
        foreach (var item in ((TreeView)sender).FindVisualChildren<TreeViewItem>())
        {
            // Items that contain the node just expanded stay open, so expanding a child does not
            // collapse its own ancestors.
            if (a.OriginalSource is DependencyObject expanded && item.IsAncestorOf(expanded))
                continue;
            // Every remaining item is collapsed unless its data is the tree's selected item.
            if (item.DataContext != ((TreeView?)sender)?.SelectedItem)
                item.IsExpanded = false;
        }
    }

    private void _three_OnLoaded(object sender, RoutedEventArgs a)
    {
        // Only the first item found is opened, and with no items nothing happens.
        var item = _main_three.FindVisualChildren<TreeViewItem>().FirstOrDefault();
        if (item != null)
            item.IsExpanded = true;
    }

    public async void Refresh()
    {
        App.Run<TermModel>(_main_three,
            () => App.Get<TermClient>().Query(e => { e.OrganizationId = App.Settings.Workspace.Id; }));
    }
}
