/*
 * Shows the entity rule settings for the current workspace account's organization and lets the
 * user switch each rule on or off. The list loads the first time the view becomes visible. Refresh
 * streams rules into the Rules collection and sets _state to found or failed. A toggle click sends
 * the rule's enabled value to RuleSettingClient and reverts it if the call throws.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Rules;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Platform.Settings;

[ObservableObject]
public partial class RulesView : IRefresh
{

    public ObservableCollection<EntityRuleSettingModel> Rules { get; } = [];

    /// <summary>
    /// Set on the first visible change so the automatic load runs once; later reloads need an
    /// explicit Refresh call.
    /// </summary>
    private bool _isLoaded;

    public RulesView()
    {
        InitializeComponent();
        this.TrackPageView<RulesView>();
        DataContext = this;
        IsVisibleChanged += (_, args) =>
        {
            // Ignores hiding (NewValue false) and any showing after the first.
            if (_isLoaded || args.NewValue is false)
                return;
            _isLoaded = true;
            Refresh();
        };
    }

    private async void EnableChecked_OnClick(object sender, RoutedEventArgs arg)
    {
        if (sender is not FrameworkElement { DataContext: RuleSettingModel rule })
            return;
        try
        {
            await App.Get<RuleSettingClient>()
                .Enable(rule.Number, rule.IsEnabled, e =>
                {
                    e.OrganizationId = App.Settings.Workspace.Account?.OrganizationId;
                }, e =>
                {
                    e.Entity = rule.EntityKind;
                });
        }
        catch (Exception ex)
        {
            // Flips the toggle back to its previous value because the server call failed.
            rule.IsEnabled = !rule.IsEnabled;
            await App.ShowError(ex, true);
        }
    }

    private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        var scrollViewer = (ScrollViewer)sender;
        // Subtracting Delta scrolls up on a forward wheel turn, e.g. offset 300 with Delta 120
        // gives 180.
        scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
        e.Handled = true;

    }

    public async void Refresh()
    {
        try
        {
            // Clearing first stops a repeated Refresh from duplicating rules.
            Rules.Clear();
            await foreach (var item in App.Get<RuleSettingClient>().Query(e =>
            {
                e.OrganizationId = App.Settings.Workspace.Account?.OrganizationId;
            }))
            {
                Rules.Add(item);
            }
            _state.UxState = UxState.Found;
        }
        catch (Exception err)
        {
            WpfLogger.Log(err);
            // Drops any rules streamed before the failure so no partial list is shown.
            Rules.Clear();
            var error = new Error(err);
            _state.UxState = UxState.Failed;
            _state.TitleText = error.Title;
            _state.DescriptionText = error.Detail;
        }
        finally
        {
            // Runs on success and failure, so the list is always bound to Rules.
            _rules.ItemsSource = Rules;
        }
    }
}
