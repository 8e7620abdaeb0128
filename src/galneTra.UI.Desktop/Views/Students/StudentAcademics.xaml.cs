/*
 * Loads a student's campaigns into the tree and turns the tree's selection into a date range for
 * listeners. Refresh moves the state overlay to TaskStart, then to TaskSuccess, or to
 * OperationInvalid when no campaign came back. Selecting a campaign or a term raises
 * PeriodSelectionChanged, and expanding a node collapses the other branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Terms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;

namespace galneTra.UI.Desktop.Views.Students
{
    /// <summary>
    /// Interaction logic for StudentAcademics.xaml
    /// </summary>
    [ObservableObject]
    public partial class StudentAcademics : UserControl, IRefresh
    {
        /// <summary>
        /// Refresh passes this id to the campaign query, so it must be set before Refresh runs.
        /// </summary>
        [ObservableProperty]
        private Id _studentId;

        public StudentAcademics()
        {
            InitializeComponent();
            
            Tracky.TrackPageView(this);
        }

        public event EventHandler? PeriodSelectionChanged;

        public async void Refresh()
        {
            await await Dispatcher.InvokeAsync(async () =>
            {
                _state.UxState = UxState.TaskStart;
                // The whole async sequence is collected into a list before binding, so the overlay
                // stays at TaskStart until every campaign has arrived.
                try
                {
                    _academics.ItemsSource = await (App.Get<galneTra.App.Sdk.Schools.StudentClient>().Campaigns(_studentId) as IAsyncEnumerable<CampaignModel?>).ToListAsync();
                }
                catch
                {
                    _state.UxState = UxState.OperationInvalid;
                    throw;
                }
                _state.UxState = _academics.HasItems ? UxState.TaskSuccess : UxState.OperationInvalid;
            });
        }
        
        private void _ACADEMICS_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
        {
            var campaign = routedPropertyChangedEventArgs.NewValue as CampaignModel;

            var startTime = campaign?.StartOn.LocalDateTime();
            var endTime = campaign?.EndsOn.LocalDateTime();

            if (campaign is null)
            {
                // A value that is neither a campaign nor a term, such as null, returns without
                // raising the event.
                if (routedPropertyChangedEventArgs.NewValue is not TermModel termData)
                {
                    return;
                }
                startTime = termData.StartOn.LocalDateTime();
                endTime = termData.EndsOn.LocalDateTime();
            }

            // Listeners receive the range as the sender, a KeyValuePair with the start as key and
            // the end as value, rather than this control.
            PeriodSelectionChanged?.Invoke(new KeyValuePair<DateTime, DateTime>(
                    key: startTime.LocalDateTime(),
                    value: endTime.LocalDateTime()),
                e: EventArgs.Empty);
        }

        private void _ACADEMICS_OnExpanded(object sender, RoutedEventArgs e)
        {
            // Nothing is collapsed unless the current selection is a campaign.
            if ((sender as TreeView)!.SelectedItem is not CampaignModel selected)
            {
                return;
            }
            
            // Every TreeViewItem whose DataContext is not the selected object by reference is
            // collapsed, term items included, except the item just expanded and its ancestors.
            foreach (var entry in (sender as TreeView)!.FindVisualChildren<TreeViewItem>().Where(entry => entry.DataContext != (sender as TreeView)?.SelectedItem
                         && !(e.OriginalSource is DependencyObject source && (ReferenceEquals(entry, source) || entry.IsAncestorOf(source)))))
            {
                entry.IsExpanded = false;
            }
        }

        private void _ACADEMICS_OnLoaded(object sender, RoutedEventArgs e)
        {
            // An empty list leaves no TreeViewItem to find, so nothing expands.
            var firstTerm = _academics.FindVisualChildren<TreeViewItem>().FirstOrDefault();
            if (firstTerm is not null)
            {
                firstTerm.IsExpanded = true;
            }
        }
    }
}
