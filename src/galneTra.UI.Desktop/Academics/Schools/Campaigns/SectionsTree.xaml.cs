/*
 * Hosts a tree of sections, campaigns and terms backed by SectionsTreeViewModel, along with the
 * context-menu actions on its nodes. The constructor queues creation of a fresh view model as the
 * DataContext. The DataContextChanged handler copies that view model into ViewModel, starts a load
 * and opens the first tree item when loading finishes. Edit and delete read the right-clicked
 * node's model and branch on its type, while the add actions open modal forms. Every action path
 * reloads through Refresh, which delegates to the view model.
 */
using System;
using System.Windows;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
using galneTra.Academics.WPF.Shared.Logging;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Academics.Schools.Campaigns;

public partial class SectionsTree : IViewFor<SectionsTreeViewModel>
{
    /// <summary>
    /// Registering ViewModel as a dependency property lets bindings observe it, and its default
    /// value is null.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(
            nameof(ViewModel),
            typeof(SectionsTreeViewModel),
            typeof(SectionsTree), new PropertyMetadata(null));

    public SectionsTree()
    {
        InitializeComponent();
        WpfLogger.TrackPageView<SectionsTree>(this);

        /// Run when the DataContext changes
        DataContextChanged += (_, _) =>
        {
            // A DataContext of any other type yields null here, and the handler then stops without
            // loading.
            ViewModel = DataContext as SectionsTreeViewModel;

            /// Refresh the data once a view model is set
            if (ViewModel == null) return;
            Refresh();

            /// When the data is done loading
            ViewModel.OnLoaded += (_, _) =>
            {
                _main_three.OpenFirstItem();
            };
        };

        /// Run once the UI is loaded, even when DataContext is empty
        Dispatcher.InvokeAsync(() =>
        {
            // Assigning DataContext here fires the handler above, which performs the first load.
            DataContext = new SectionsTreeViewModel();
            return DataContext;
        });
    }

    private async void Edit_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<SectionsTree>(this);

        // The menu item's parent is the ContextMenu, whose PlacementTarget is the right-clicked
        // tree element, and that element's DataContext is the node's model.
        var data = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
        if (data == null)
            return;

        UserControl? form = null;

        // A term needs its campaign id as well as its own id to open its form. Any type other than
        // these three leaves form null.
        if (data is SectionModel section)
            form = new AddSection(section.Id);
        else if (data is CampaignModel campaign)
            form = new AddCampaign(campaign.Id);
        else if (data is TermModel term)
            form = new AddTerm(term.CampaignId, term.Id);

        if (form != null)
            await App.ShowForm(form, async args =>
            {
                if (args.IsCancelled) return;
                Refresh();
            }, isDialog: true);

        // This reload runs whether or not a form was shown, and it also runs after a cancelled
        // dialog.
        Refresh();
    }

    private async void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<SectionsTree>(this);

        var data = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
        if (data == null) return;

        // A failed delete shows the error and returns early, so the tree is not reloaded. A node
        // of an unmatched type deletes nothing but still triggers a refresh.
        try
        {
            switch (data)
            {
                case SectionModel section:
                    await App.Get<SectionClient>().DeleteByIdAsync(section.Id);
                    break;
                case CampaignModel campaign:
                    await App.Get<CampaignClient>().DeleteByIdAsync(campaign.Id);
                    break;
                case TermModel term:
                    await App.Get<TermClient>().DeleteByIdAsync(term.Id);
                    break;
            }
        }
        catch (Exception e)
        {
            await App.ShowError(e);
            return;
        }

        Refresh();
    }

    private async void Add_Term_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<SectionsTree>(this);

        // The as-cast yields null when the clicked node is not a campaign, and in that case no
        // form opens.
        var data = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as CampaignModel;
        if (data == null) return;
        await App.ShowForm(new AddTerm(data.Id), args =>
        {
            if (args.IsCancelled)
                return;
            Refresh();
        }, isDialog: true);
    }

    private async void AddAcademic_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<SectionsTree>(this);

        await App.ShowForm(new AddCampaign(), args =>
        {
            if (args.IsCancelled)
                return;
            Refresh();
        }, isDialog: true);
    }

    private async void AddSection_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<SectionsTree>(this);

        await App.ShowForm(new AddSection(), args =>
        {
            if (args.IsCancelled)
                return;
            Refresh();
        }, isDialog: true);
    }

    public async void Refresh()
    {
        ViewModel?.Refresh();
    }

    /// <summary>
    /// The untyped interface member forwards to the typed property, so setting a value of another
    /// type throws InvalidCastException.
    /// </summary>
    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (SectionsTreeViewModel)value!;
    }

    /// <summary>
    /// Reads and writes go through ViewModelProperty so that WPF bindings and ReactiveUI both see
    /// the same value.
    /// </summary>
    public SectionsTreeViewModel? ViewModel
    {
        get => (SectionsTreeViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
