/*
 * Fills a tree from TermClient.Query for the current school and lets staff add an academic year or
 * a term. Each form's close callback reloads the tree through Refresh unless the form was
 * cancelled. Expansion works like an accordion: opening one item collapses the others, and the
 * first item is opened once the tree loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Views.Pedagogy.Academics;

/// <summary>
///     Interaction logic for PlanView.xaml
/// </summary>
public partial class PlanView : IRefresh
{
    public PlanView()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
    }


    public async void Refresh()
    {
        await Dispatcher.InvokeAsync(async () =>
        {
            _main_three.ItemsSource =
                await App.Get<TermClient>().Query(App.Settings.Account.SchoolId).ToListAsync();
        });
    }

    private async void AddAcademic_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm(new AddCampaign(), async args =>
        {
            Tracky.TrackClick(this); if (args.IsCancelled) return;

            Refresh();
        }, allowMax: false);
    }

    private async void AddTerm_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // The Term button sits in the item template's StackPanel, whose DataContext is the tree
        // item's data, read here as the year that gets the new term.
        var campaign = (CampaignModel) ((FrameworkElement) ((FrameworkElement) sender).Parent).DataContext;

        await App.ShowForm(new AddTerm(campaign.Id), (FormClosedEventArgs args) =>
        {
            if (args.IsCancelled) return;

            Refresh();
        }, allowMax: false);
    }

    private void _three_OnExpanded(object sender, RoutedEventArgs a)
    {
        // Every generated item except the one just expanded is collapsed. Collapsing raises Collapsed,
        // not Expanded, so this handler does not run again for those items.
        foreach (var entry in _main_three.FindVisualChildren<TreeViewItem>()
                     .Where(entry => entry != a.OriginalSource))
        {
            entry.IsExpanded = false;
        }
    }

    private void _three_OnLoaded(object sender, RoutedEventArgs a)
    {
        var item = _main_three.FindVisualChildren<TreeViewItem>().FirstOrDefault();
        if (item != null)
        {
            item.IsExpanded = true;
        }
    }
}
