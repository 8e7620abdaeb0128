/*
 * Draws a three-ring doughnut of enrolment counts for one campaign: the school total fills the
 * inner ring, each track gets a slice in the middle ring, and each track's groups get lighter
 * slices on the outer ring. The constructor watches CampaignId, waits for 500 ms without a change,
 * drops repeated values and calls Refresh on the UI thread. Refresh fetches the breakdown tree,
 * rebuilds the shared Series collection that the chart binds to, and reports progress through
 * UxState.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Admissions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions;
using Humanizer;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using ReactiveUI;
using SkiaSharp;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Controls;
using ADM = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Workspaces.Charts.Students;

/// <summary>
/// Doughnut chart showing the distribution of enrolments by school
/// (inner ring), track (middle ring) and group (outer ring).
/// </summary>
[ObservableObject]
public partial class EnrollsBreakdown : UserControl, IRefresh
{
    #region Static Properties

    /// <summary>
    /// Track colours are taken in turn by track index and wrap after eight, so a ninth track reuses
    /// the first colour.
    /// </summary>
    private static readonly SKColor[] _palette =
    [
        new(76,  175,  80),
        new(244, 81,  30),
        new(33,  150, 243),
        new(255, 193,   7),
        new(156,  39, 176),
        new(0,   188, 212),
        new(233,  30,  99),
        new(96,  125, 139),
    ];

    /// <summary>
    /// Fill colour of the single school slice in the inner ring.
    /// </summary>
    private static readonly SKColor _schoolColor = new(33, 150, 243);

    #endregion

    #region Observable Properties

    /// <summary>
    /// Gets or sets the ID of the campaign for which to generate the enrolment breakdown.
    /// </summary>
    [ObservableProperty]
    public partial Id CampaignId { get; set; }

    /// <summary>
    /// Gets or sets the current state of the user interface.
    /// </summary>
    [ObservableProperty]
    public partial UxState UxState { get; set; } = UxState.Loading;

    /// <summary>
    /// Gets or sets the collection of data series.
    /// </summary>
    [ObservableProperty]
    public partial ObservableCollection<ISeries> Series { get; set; } = [];

    #endregion

    #region Construction & Initialization

    /// <inheritdoc />
    public EnrollsBreakdown()
    {
        InitializeComponent();

        // Binding to itself lets the control's XAML resolve Series, Title and UxState against this
        // instance.
        DataContext = this;

        this.WhenVisible(() =>
        {
            // Throttle runs off the UI thread, so ObserveOn must come before the filter that
            // writes UxState.
            this.WhenAnyValue(e => e.CampaignId)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Where(e =>
                {
                    // An empty id sends no request, and UxState becomes Success. Without this, the
                    // initial Loading state would stay forever.
                    if (e.IsEmpty)
                        UxState = UxState.Success;

                    return !e.IsEmpty;
                })
                .Subscribe(_ => Refresh());
        });
    }

    #endregion

    /// <summary>Gets the title visual element displayed as the chart's drawing title.</summary>
    public DrawnLabelVisual Title { get; set; } =
        ChartHelpers.MakeTitle(ADM.Distribution_of_enrollments);

    /// <summary>
    /// Because this is async void, no caller can await it or see its exceptions. The catch below
    /// turns any failure into Unsuccessful and logs it.
    /// </summary>
    public async void Refresh()
    {
        try
        {
            UxState = UxState.Loading;

            // The result is a tree: the root holds the school name and total, its Children are
            // tracks, and each track's Children are groups.
            var breakdown = await App.Get<EnrollmentClient>()
                                     .Breakdown(CampaignId);

            // Returning here skips Series.Clear, so slices from an earlier campaign stay in the
            // collection while the state shows Empty.
            if (breakdown == null || breakdown.Value == 0)
            {
                UxState = UxState.Empty;
                return;
            }

            // The tracks are copied into a list so each can be indexed for its palette colour.
            var tracks = breakdown.Children.ToList();

            // Build doughnut: inner ring = school, outer rings = tracks and groups
            Series.Clear();

            // Inner ring: school total (single slice = whole circle)
            Series.Add(new PieSeries<double?>
            {
                Name       = breakdown.Name,
                Values     = [breakdown.Value, null, null],
                Fill       = new SolidColorPaint(_schoolColor),
                Stroke     = new SolidColorPaint(SKColors.White) { StrokeThickness = 2 },
                HoverPushout = 0,
                DataLabelsFormatter = _ => null!,
                DataLabelsPaint     = new SolidColorPaint(SKColors.White),
                DataLabelsSize      = 9,
                DataLabelsPosition  = PolarLabelsPosition.End,
                ToolTipLabelFormatter = _ => ADM.Student.ToQuantity(breakdown.Value)
            });

            // Middle ring: one slice per track
            for (var i = 0; i < tracks.Count; i++)
            {
                // Each track's Values array has three positions, one per ring. Position 1 places
                // the slice in the middle ring, and the nulls keep it out of the other two.
                var track  = tracks[i];
                // For example, index 10 gives 10 % 8 = 2, the third palette colour.
                var colour = _palette[i % _palette.Length];

                Series.Add(new PieSeries<double?>
                {
                    Name   = track.Name,
                    Values = [null, track.Value, null],
                    Fill   = new SolidColorPaint(colour),
                    Stroke = new SolidColorPaint(SKColors.White) { StrokeThickness = 2 },
                    HoverPushout         = 0,
                    DataLabelsFormatter  = _ => track.Name,
                    DataLabelsPaint      = new SolidColorPaint(SKColors.White),
                    DataLabelsSize       = 8,
                    DataLabelsPosition   = PolarLabelsPosition.ChartCenter,
                    ToolTipLabelFormatter = _ => ADM.Student.ToQuantity(track.Value)
                });

                // Outer ring: groups for this track
                foreach (var group in track.Children)
                {
                    // Every group of a track gets the same tint, moved 25% toward white. For
                    // (76,175,80) this gives (120,195,123) after the byte casts truncate.
                    var groupColour = Lighten(colour, 0.25f);

                    Series.Add(new PieSeries<double?>
                    {
                        Name   = group.Name,
                        Values = [null, null, group.Value],
                        Fill   = new SolidColorPaint(groupColour),
                        Stroke = new SolidColorPaint(SKColors.White) { StrokeThickness = 1 },
                        HoverPushout        = 0,
                        DataLabelsFormatter = _ => group.Name,
                        DataLabelsPaint     = new SolidColorPaint(SKColors.Black),
                        DataLabelsSize      = 7,
                        DataLabelsPosition  = PolarLabelsPosition.ChartCenter,
                        ToolTipLabelFormatter = _ => ADM.Student.ToQuantity(group.Value)
                    });
                }
            }

            // The school slice is added before this point in every run, so this evaluates to
            // Success.
            UxState = Series.Count > 0 ? UxState.Success : UxState.Empty;
        }
        catch (Exception ex)
        {
            // Series may already be partly rebuilt when a failure reaches here.
            UxState = UxState.Unsuccessful;
            WpfLogger.Log(ex);
        }
    }

    /// <summary>
    /// Moves each colour channel the given fraction of the way toward 255 and keeps alpha: 0
    /// returns the colour unchanged, and 1 gives white. Under checked, an amount outside 0–1 that
    /// pushes a channel below 0 or above 255 throws OverflowException rather than wrapping.
    /// </summary>
    private static SKColor Lighten(SKColor c, float amount)
        => checked(new((byte)(c.Red   + (255 - c.Red)   * amount),
                       (byte)(c.Green + (255 - c.Green) * amount),
                       (byte)(c.Blue  + (255 - c.Blue)  * amount),
                       c.Alpha));
}
