/*
 * Shows a collection summary for one campaign. The control is its own binding source. Once
 * visible, it watches CampaignId, waits for changes to settle, and asks FinanceClient for the
 * collection rate. The result fills the display strings and a clamped percent, while UxState moves
 * through Loading to Available or Failed.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.App.Sdk.Finances;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.App.Sdk;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Academics.WPF.Shared.Logging;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance;

[ObservableObject]
public partial class FinanceSummaryCard : UserControl, IRefresh {

    [ObservableProperty] private Id _campaignId;

    [ObservableProperty] string _healthLabel = R.Financial_Health;

    [ObservableProperty] string _totalPaidLabel = R.Total_Paid;

    [ObservableProperty] string _collectionRateLabel = R.Collection_rate;

    [ObservableProperty] string _totalExpectedLabel = R.Total_Expected;

    [ObservableProperty] string _totalUnPaidLabel = R.Total_Arears;

    /// <summary>
    /// Placeholder shown until a refresh succeeds, and used again when the server returns a null
    /// amount.
    /// </summary>
    [ObservableProperty] private string _totalPaid = "--";

    [ObservableProperty] private string _collectionRate = "--";

    [ObservableProperty] private double _collectionRatePercent;

    [ObservableProperty] private string _totalExpected = "--";

    [ObservableProperty] private string _totalUnPaid = "--";

    [ObservableProperty] private UxState _uxState;

    public FinanceSummaryCard() {
        InitializeComponent();
        DataContext = this;

        this.WhenVisible(() => {
            // Throttle waits for 500 ms without changes, so rapid id edits send one request.
            // DistinctUntilChanged then skips a repeat of the last id.
            this.WhenAnyValue(e => e.CampaignId)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .Where(e => {
                    // An empty id sends no request. The card is marked Available and keeps its
                    // current values.
                    if (e.IsEmpty) UxState = UxState.Available;
                    return !e.IsEmpty;
                })
                .Subscribe(_ => Refresh());
        });
    }

    /// <summary>
    /// Because this is async void, every failure must be caught here, since no caller can await it.
    /// </summary>
    public async void Refresh() {
        try {
            UxState = UxState.Loading;

            var client = App.Get<FinanceClient>();
            var balanceModel = await client.CollectionRate(filter => {
                filter.CampaignId = CampaignId;
            });

            // The clamp shows 130 as 100% and -5 as 0%. F0 rounds, so 42.6 is displayed as 43%.
            var percent = Math.Clamp((double)balanceModel.Percentage, 0, 100);
            CollectionRate = $"{percent:F0}%";
            CollectionRatePercent = percent;
            TotalPaid = balanceModel.Paid?.ToString() ?? "--";
            TotalUnPaid = balanceModel.Balance?.ToString() ?? "--";
            TotalExpected = balanceModel.Final?.ToString() ?? "--";
            UxState = UxState.Available;
        } catch (Exception exception) {
            UxState = UxState.Failed;
            exception.Log();
        }
    }
}
