/*
 * Draws a donut chart of one campaign's payment totals, split by payment method, and keeps a
 * UxState that tracks loading, empty, error and normal. The constructor passes a callback to
 * WhenVisible that watches CampaignId, and settled, changed, non-empty ids trigger Refresh.
 * Refresh fetches the totals from PaymentClient and rebuilds Series, one slice per method with a
 * positive total, coloured in turn from a fixed palette.
 */
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using LiveChartsCore;
using LiveChartsCore.Painting;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions;
using SkiaSharp;
using ReactiveUI;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.UI.Desktop.Workspaces.Charts.Finance;

[ObservableObject]
public partial class PaymentsByMethodChart : UserControl, IRefresh
{
    #region Properties

    [ObservableProperty] private Id _campaignId;
    [ObservableProperty] private UxState _uxState;
    [ObservableProperty] private ObservableCollection<ISeries> _series = [];
    public DrawnLabelVisual Title { get; set; } =
        ChartHelpers.MakeTitle(R.Payments_by_method);

    #endregion Properties

    public PaymentsByMethodChart()
    {
        InitializeComponent();

        // The XAML bindings resolve against this control's own properties, such as Series, UxState
        // and Title.
        DataContext = this;

        this.WhenVisible(() =>
        {
            // The throttle waits for 500 ms of quiet before passing an id on, and
            // DistinctUntilChanged then drops an id equal to the last one passed. An empty id
            // resets the state to Normal and is filtered out, so it never triggers a fetch.
            this.WhenAnyValue(e => e.CampaignId)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .Where(e =>
                {
                    if (e.IsEmpty) UxState = UxState.Normal;

                    return !e.IsEmpty;
                })
                .Subscribe(_ => Refresh());
        });
    }

    #region Methods

    public async void Refresh()
    {
        try
        {
            UxState = UxState.Processing;

            KeyValue<string, MoneyModel>[] totals = await App.Get<PaymentClient>()
                .ByMethod(e => e.CampaignId = CampaignId);

            lock (Series)
            {
                Series.Clear();

                var index = 0;

                foreach (var (name, total) in totals)
                {
                    // Totals not above zero get no slice.
                    if (total <= 0) continue;

                    // Each loop pass binds a fresh total, so every slice's tooltip shows its own
                    // formatted amount.
                    Series.Add(new PieSeries<double>
                    {
                        Name = name,
                        Values = [(double)total.Value],
                        Fill = new SolidColorPaint(_methodColors[index % _methodColors.Length]),
                        InnerRadius = 50,
                        ToolTipLabelFormatter = _ => total.FormattedValue
                    });

                    // Only added slices advance the index, so colours stay consecutive. With 12
                    // colours, the 13th slice gives 12 % 12 = 0 and reuses DodgerBlue.
                    index++;
                }
            }

            // The state is Empty when nothing was returned or every total was skipped.
            UxState = Series.Count > 0 ? UxState.Normal : UxState.Empty;
        }
        catch (Exception ex)
        {
            UxState = UxState.Error;

            ex.Log();
        }
    }

    #endregion Methods

    #region Constants

    private static readonly SKColor[] _methodColors =
    [
        SKColors.DodgerBlue,
        SKColors.Orange,
        SKColors.MediumSeaGreen,
        SKColors.MediumPurple,
        SKColors.Crimson,
        SKColors.Gold,
        SKColors.Teal,
        SKColors.Coral,
        SKColors.SlateBlue,
        SKColors.HotPink,
        SKColors.SteelBlue,
        SKColors.OliveDrab
    ];

    #endregion Constants
}
