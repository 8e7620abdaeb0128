/*
 * Shows a student's campaigns and their terms in a tree and reports the chosen period's dates to
 * the host. Refresh fetches the campaigns for StudentId and sets the UX state. The tree handlers
 * open the first item on load, keep only the selected campaign's path open, and turn a selection
 * into a PeriodSelectionChanged event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Windows.Controls;

using CommunityToolkit.Mvvm.ComponentModel;

using Xceed.Wpf.Toolkit;

using galneTra.App.Sdk;
using galneTra.App.Sdk.Schools;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;

using galneTra.UI.Desktop.Shared.Extensions;

namespace galneTra.UI.Desktop.Academics.Students;

[ObservableObject]
public partial class StudentAcademics : UserControl, IRefresh
{
    [ObservableProperty]
    private Id _studentId;

    public StudentAcademics()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
    }

    // BUBBLE UP SELECTED ACADEMIC TERM
    public event EventHandler PeriodSelectionChanged;
    /// <summary>
    /// A selected item must be a CampaignModel or a TermModel. The start/end pair is passed as the
    /// event's sender, not this control.
    /// </summary>
    void _ACADEMICS_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        // A cleared selection raises no event.
        if (e.NewValue is null) return;

        (DateTime? start, DateTime? ends) = e.NewValue is CampaignModel campaign
            ? (campaign.StartOn.LocalDateTime(),
               campaign.EndsOn.LocalDateTime())
            : (((TermModel)e.NewValue).StartOn.LocalDateTime(),
               ((TermModel)e.NewValue).EndsOn.LocalDateTime());

        // RAISE SELECTED TERM EVENT
        PeriodSelectionChanged?.Invoke(new KeyValuePair<DateTime, DateTime>(start.LocalDateTime(),
                       ends.LocalDateTime()), System.EventArgs.Empty);
    }
    void _ACADEMICS_OnExpanded(object sender, RoutedEventArgs e)
    {
        // Collapsing runs only while a campaign is selected.
        if (((TreeView)sender).SelectedItem is not CampaignModel) return;

        // Closes every item except the selected one and any item that contains the one being
        // expanded, so only that path stays open.
        foreach (TreeViewItem? entry in ((TreeView)sender).FindVisualChildren<TreeViewItem>()
                                                          .Where(entry => entry.DataContext != ((TreeView)sender)?.SelectedItem
                                                                          && !(e.OriginalSource is DependencyObject expanded && entry.IsAncestorOf(expanded))))
            entry.IsExpanded = false;
    }
    void _ACADEMICS_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Once the tree is built, opens the first item found, if there is one.
        TreeViewItem item = _academics.FindVisualChildren<TreeViewItem>().FirstOrDefault();
        if (item != null) item.IsExpanded = true;
    }

    /// <summary>
    /// InvokeAsync of an async lambda yields a task of a task: the first await gets the inner task
    /// and the second waits for the load to finish.
    /// </summary>
    public async void Refresh() => await await Dispatcher.InvokeAsync(async () =>
    {
        // Empty shows while loading, and StudentId must already be set.
        _state.UxState = UxState.Empty;
        _academics.ItemsSource = await App.Get<StudentClient>().Campaigns(StudentId).ToListAsync();

        // Data if any campaign came back, otherwise NotFound.
        _state.UxState = _academics.HasItems ? UxState.Data : UxState.NotFound;
    });
}
