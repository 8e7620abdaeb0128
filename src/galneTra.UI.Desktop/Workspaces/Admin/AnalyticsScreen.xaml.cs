/*
 * Fills the campaign selector with the workspace organization's campaigns, as an id-to-name
 * dictionary. Picking a campaign passes its id to each card and chart and then raises
 * CampaignChanged. While the page is loaded, exceptions that reach its dispatcher unhandled are
 * marked handled and logged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Workspaces.Charts.Finance;
using galneTra.UI.Desktop.Workspaces.Charts.Staffs;
using galneTra.UI.Desktop.Workspaces.Charts.Students;
using galneTra.Platform.Standard.Extensions;

namespace galneTra.UI.Desktop.Workspaces.Admin;

/// <summary>
///     Analytics screen hosting the campaign selector, summary card, operational alerts,
///     and all the per-domain breakdown charts. The campaign selector drives every data
///     chart's CampaignId.
/// </summary>
public partial class AnalyticsScreen
{
    public event EventHandler<Id> CampaignChanged = null!;

    public AnalyticsScreen()
    {
        InitializeComponent();

        galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackPageView(this);

        // Keys are campaign ids and values are display names, so SelectedValue yields an id.
        _campaign_selector.ItemsSource = new ObservableDictionary<object, string>();

        // Each streamed campaign is added as it arrives. On completion, the collection is assigned
        // back to ItemsSource.
        App.Run<CampaignModel>(() => App.Get<CampaignClient>().All(e => e.OrganizationId = App.Settings.Workspace.Id),
            item => ((IDictionary<object, string>)_campaign_selector.ItemsSource)?.Add(item.Id, item.Name),
            () => _campaign_selector.ItemsSource = _campaign_selector.ItemsSource
            );

        _campaign_selector.OnSelectionChanged += (_, _) =>
        {
            // Assumes SelectedValue holds an Id, which is the key type added above.
            var campaignId = (Id)_campaign_selector.SelectedValue;
            _finance_card.CampaignId = campaignId;
            _operational_alerts.CampaignId = campaignId;
            _top_debtors.CampaignId = campaignId;
            _debt_aging.CampaignId = campaignId;
            _debt_per_class.CampaignId = campaignId;
            _daily_revenue.CampaignId = campaignId;
            _monthly_revenue.CampaignId = campaignId;
            _payments_by_method.CampaignId = campaignId;
            _students_pie.CampaignId = campaignId;
            _staffs_pie.CampaignId = campaignId;
            _recent_payments.CampaignId = campaignId;
            CampaignChanged?.Invoke(this, campaignId);
        };

        Loaded += (_, _) =>
        {
            // Removing the handler before adding it keeps repeated Loaded events from attaching it
            // more than once.
            Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
            Dispatcher.UnhandledException += OnDispatcherUnhandledException;
        };
        Unloaded += (_, _) => Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
    }

    private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Marking the exception handled keeps it from ending the application, and it is logged
        // instead. This applies to every exception on this dispatcher until Unloaded detaches the
        // handler.
        e.Handled = true;
        galneTra.Academics.WPF.Shared.Logging.WpfLogger.Log(e.Exception);
    }
}
