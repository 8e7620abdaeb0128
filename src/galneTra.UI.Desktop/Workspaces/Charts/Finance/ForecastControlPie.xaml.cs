/*
 * A WPF chart control that, once visible, watches CampaignId and draws a donut chart of collected,
 * projected and remaining amounts for that campaign. A changed id passes a 500 ms throttle and a
 * duplicate filter. An empty id only sets UxState and stops there. Any other id calls Refresh,
 * which loads today's balance, the campaign and a balance up to the campaign's end. Refresh then
 * rebuilds Series and reports progress through UxState.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions;
using LiveChartsCore;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using ReactiveUI;
using SkiaSharp;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance
{
    [ObservableObject]
    public partial class ForecastControlPie : IRefresh
    {
        [ObservableProperty]
        private Id _campaignId;

        [ObservableProperty]
        private ObservableCollection<ISeries> _series = [];

        [ObservableProperty]
        private UxState _uxState;

        public DrawnLabelVisual Title { get; set; } = ChartHelpers.MakeTitle( galneTra.Academics.ViewModels.Resources.R.Forecast___Control_by_End_of_Campaign );

        public ForecastControlPie()
        {
            InitializeComponent();

            // XAML bindings to Series, Title and UxState resolve against the control itself.
            DataContext = this;

            this.WhenVisible(() =>
            {
                // Throttle emits only after CampaignId has stayed unchanged for 500 ms, so a burst
                // of changes yields one refresh. DistinctUntilChanged then drops an id equal to
                // the last one emitted.
                this.WhenAnyValue( e => e.CampaignId )
                .Throttle( TimeSpan.FromMilliseconds( 500 ) )
                .DistinctUntilChanged()
                .Where( e =>
                {
                    // An empty id fetches nothing but sets Fulfill so the control does not stay in
                    // its loading state.
                    if( e.IsEmpty )
                        UxState = UxState.Fulfill;
                    return !e.IsEmpty;
                } )
                .Subscribe( _ => Refresh() );
            } );
        }

        /// <summary>
        /// Being async void, it catches everything itself, since no caller can observe its
        /// exceptions.
        /// </summary>
        public async void Refresh()
        {
            try
            {
                UxState = UxState.Load;

                var client      = App.Get<FinanceClient>();
                var balanceToday = await client.Balance( e => e.CampaignId = CampaignId );

                var campaign    = await App.Get<CampaignClient>().ByIdAsync( CampaignId );

                // EndsOn comes from the campaign fetched above, so this call must follow it. Its
                // Total is read as the projection to the campaign's end.
                var balance     = await client.Balance( e =>
                {
                    e.CampaignId = CampaignId;
                    e.EndsOn     = campaign.EndsOn;
                } );

                // A missing Paid or Total counts as zero.
                var paid = (double)( balanceToday.Paid?.Value ?? 0 );
                var projected = (double)( balance.Total?.Value ?? 0 );
                // Clamped at zero: paid 400 with projected 1000 gives 600, and paid 1200 with
                // projected 1000 gives 0.
                var remaining = Math.Max( projected - paid, 0 );

                lock( Series )
                {
                    Series.Clear();

                    // Each slice is a separate single-value series. InnerRadius 50 makes the donut
                    // hole, and the tooltip shows the value as currency with two decimals.
                    Series.Add( new PieSeries<double>
                    {
                        Name = R.Collected,
                        Values = new[] { paid },
                        Fill = new SolidColorPaint( SKColors.Green ),
                        InnerRadius = 50,
                        ToolTipLabelFormatter = ( point ) => $"{point.Context.Series.Name}: {point.Model:C2}"
                    } );

                    Series.Add( new PieSeries<double>
                    {
                        Name = R.Projected,
                        Values = new[] { projected },
                        Fill = new SolidColorPaint( SKColors.Gold ),
                        InnerRadius = 50,
                        ToolTipLabelFormatter = ( point ) => $"{point.Context.Series.Name}: {point.Model:C2}"
                    } );

                    Series.Add( new PieSeries<double>
                    {
                        Name = R.Remaining,
                        Values = new[] { remaining },
                        Fill = new SolidColorPaint( SKColors.Red ),
                        InnerRadius = 50,
                        ToolTipLabelFormatter = ( point ) => $"{point.Context.Series.Name}: {point.Model:C2}"
                    } );
                }

                UxState = Series.Count > 0 ? UxState.Fulfill : UxState.Empty;
            }
            catch( Exception e )
            {
                // Series keeps whatever it held before the failure.
                UxState = UxState.Reject;
                e.Log();
            }
        }
    }
}
