/*
 * A user control that shows the school's academic years, terms and sections through a view model
 * and lets the user add, edit or delete them from context menus and buttons. Each click handler
 * logs the click and finds the right-clicked entry through its context menu's placement target. It
 * then opens the matching add or edit form, or deletes the entry with the matching service client.
 * Afterwards it asks the view model to reload. The constructor creates the view model, and a
 * DataContextChanged handler copies it into the ViewModel dependency property.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Sections;
using galneTra.Platform.ViewModels.Campaigns.Terms;
using galneTra.UI.Desktop.Extensions;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.WPF.Shared.Telemetry;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Models.Schedules;
using galneTra.UI.Desktop.ViewModels.Enums;
using ReactiveUI;
using Sdk = galneTra.App.Sdk;

namespace galneTra.UI.Desktop.Views.Pedagogy.Academics;

/// <summary>
/// Interaction logic for SectionsTree.xaml
/// </summary>
internal partial class SectionsTree : UserControl, IViewFor<ViewModels.SectionsTreeViewModel>
{
    /// <summary>
    /// Backing store for ViewModel, so that ReactiveUI's IViewFor and the XAML bindings read the
    /// same value.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(ViewModels.SectionsTreeViewModel), typeof(SectionsTree));

    public SectionsTree()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        // The handler is registered before the next line sets DataContext, so that assignment also
        // fills ViewModel. Any later DataContext that is not a SectionsTreeViewModel sets
        // ViewModel to null.
        DataContextChanged += (_, _) => ViewModel = DataContext as ViewModels.SectionsTreeViewModel;

        // The view model is built for the signed-in account's school and is given the section
        // client from App.Get.
        DataContext = new ViewModels.SectionsTreeViewModel(App.Settings.Account.SchoolId, App.Get<Sdk.Campaigns.SectionClient>());

        this.WhenAnyValue(e => e.ViewModel.UxState).Do(_ => OpenFirstItem()).Subscribe();
    }

    /// <summary>
    /// Opens the first treeview item
    /// </summary>
    private void OpenFirstItem()
    {
        // Searches the visual children of _three for the first TreeViewItem. If no item has been
        // created yet, nothing is expanded.
        var item = _three.FindVisualChildren<TreeViewItem>().FirstOrDefault();
        if (item != null)
        {
            item.IsExpanded = true;
        }
    }

    private async void Edit_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick<SectionsTree>(this, nameof(Edit_OnClick));

        // The menu item's parent is a ContextMenu whose PlacementTarget is the tree element that
        // was right-clicked, and that element's DataContext is the entry to edit. The casts throw
        // if the menu is hosted in any other way.
        var context = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;

        if (context == null)
            return;

        UserControl ctl = null;

        // Each model type maps to its own form: a section by its Id, a campaign by its Id, and a
        // term by its campaign Id plus its own Id. Any other type leaves ctl null, so no form
        // opens.
        if (context is SectionModel section)
        {
            ctl = new AddSection(section.Id);
        }
        else if (context is CampaignModel campaign)
        {
            ctl = new AddCampaign(campaign.Id, null);
        }
        else if (context is TermModel term)
        {
            ctl = new AddTerm(term.CampaignId, term.Id);
        }

        if (ctl != null)
        {
            // The callback reloads the tree only when the form was not cancelled.
            await App.ShowForm(ctl, async args =>
            {
                if (args.IsCancelled)
                {
                    return;
                }

                Refresh();

            }, true, false);
        }

        Refresh();
    }

    private async void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick<SectionsTree>(this, nameof(Delete_OnClick));

        var context = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;

        // The entry's type picks which service client deletes it by Id. Any other type deletes
        // nothing, but the tree still reloads.
        if (context is SectionModel section)
        {
            await App.Get<Sdk.Campaigns.SectionClient>().DeleteByIdAsync(section.Id);
        }
        else if (context is CampaignModel campaign)
        {
            await App.Get<Sdk.Campaigns.CampaignClient>().DeleteByIdAsync(campaign.Id);
        }
        else if (context is TermModel term)
        {
            await App.Get<Sdk.Campaigns.TermClient>().DeleteByIdAsync(term.Id);
        }

        Refresh();
    }

    private async void Add_Term_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick<SectionsTree>(this, nameof(Add_Term_OnClick));

        // Terms can only be added under an academic year. If the right-clicked entry is not a
        // CampaignModel, the handler returns without opening a form.
        if (((FrameworkElement)((ContextMenu)((FrameworkElement)sender).Parent).PlacementTarget).DataContext is not CampaignModel campaign)
            return;

        await App.ShowForm(new AddTerm(campaign.Id), async args =>
        {
            if (args.IsCancelled)
            {
                return;
            }

            Refresh();

        }, true, false);
    }

    private async void AddAcademic_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick<SectionsTree>(this, nameof(AddAcademic_OnClick));

        // Unlike the edit path, no existing campaign's Id is passed; the form gets default(Id) and
        // a null second argument.
        await App.ShowForm(new AddCampaign(default(Id), null), async args =>
        {
            if (args.IsCancelled)
            {
                return;
            }

            Refresh();

        }, true, false);
    }

    private async void AddSection_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick<SectionsTree>(this, nameof(AddSection_OnClick));

        await App.ShowForm(new AddSection(default(Id)), async args =>
        {
            if (args.IsCancelled)
            {
                return;
            }

            Refresh();

        }, true, false);
    }

    public async void Refresh()
    {
        // The null check makes calls made before a view model is set do nothing. The reload itself
        // is left to the view model.
        ViewModel?.Refresh();
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // Casting here throws InvalidCastException for a value of any other type, while null
        // passes through.
        set => ViewModel = (ViewModels.SectionsTreeViewModel)value;
    }

    public ViewModels.SectionsTreeViewModel ViewModel
    {
        get => (ViewModels.SectionsTreeViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
