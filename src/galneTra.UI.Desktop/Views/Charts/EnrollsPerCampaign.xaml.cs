/*
 * Fills a column chart with the enrolments of the selected campaign. Refresh clears the shared
 * series collection, streams per-session results from the enrollment client and adds one column
 * series per grade entry, with one colour per session. A change of CampaignId reaches Refresh by
 * two paths: the generated change hook, and a subscription that waits for 500 ms without a change,
 * drops repeats and skips empty ids. Errors are logged, and any series added before the error stay
 * on the chart.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Printing;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Admissions;
using galneTra.Platform.Calendar.Report;
using galneTra.Platform.Calendar.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using Humanizer;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Measure;
using LiveChartsCore.Painting;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using ReactiveUI;
using SkiaSharp;

namespace galneTra.UI.Desktop.Views.Charts;

[ObservableObject]
public partial class EnrollsPerCampaign: ReactiveUserControl<EnrollsPerCampaign>, IRefresh
{
	/// <summary>
	/// The chart's source; a new value triggers a reload.
	/// </summary>
	[ObservableProperty] Id _campaignId;
	[ObservableProperty] ObservableCollection<ISeries> _series;
	[ObservableProperty] ObservableCollection<Axis> _xAxes;
	[ObservableProperty] ObservableCollection<Axis> _yAxes;

	public LabelVisual Title { get; set; }

	// Incremented under the series lock by each Refresh; an older Refresh stops adding once it differs.
	private int _refreshGeneration;

	/// <summary>
	/// Nothing awaits this async void method, so every exception is caught and logged here.
	/// </summary>
	public async void Refresh()
	{
		try
		{
			// The clear and each add run under a lock on the same collection instance.
			int generation;
			lock (_series)
			{
				generation = ++_refreshGeneration;
				_series.Clear();
			}

			await foreach (var sessionEnrollments in App.Get<EnrollmentClient>().ByCampaign(_campaignId))
			{
				// The colour is chosen once per session from the number of series added so far, so
				// all grades of a session share it. For example, with 8 colours and 10 series
				// already present, index 2 is used.
				var color = Extensions.Wpf.Colors[_series.Count % Extensions.Wpf.Colors.Length];

				foreach (var sessionGradeEnrollments in sessionEnrollments.Children)
				{
					lock (_series)
					{
						if (generation != _refreshGeneration) return;
						// Each grade gets its own single-value series, so it draws as a separately
						// named and coloured column.
						_series.Add(new ColumnSeries<KeyValue>
						{
							Name = sessionGradeEnrollments.Key,
							Values = [sessionGradeEnrollments],
							Stroke = null,
							Fill = new SolidColorPaint(color),
							MaxBarWidth = int.MaxValue,
							YToolTipLabelFormatter = point => string.Format(Lang.Refresh__0__enrolled_to__1_,
								Lang.Student.ToQuantity(point.Model?.Value ?? 0),
								point.Model?.Key),
							XToolTipLabelFormatter = point => string.Format(Lang.Refresh__0__enrolled_to__1_,
								Lang.Student.ToQuantity(point.Model?.Value ?? 0),
								point.Model?.Key),
							DataLabelsPosition = DataLabelsPosition.End,
							DataLabelsFormatter = point => point.Model?.Key,
							DataLabelsPaint = new SolidColorPaint(SKColors.White),
							DataLabelsSize = 8,
							DataLabelsRotation = -90,
							Mapping = (model, point) =>
							{
								// X is the point's entity index, or 0 without metadata; Y is the
								// enrolled count.
								point.Coordinate = new Coordinate(point.Context.Entity.MetaData?.EntityIndex ?? 0, model.Value);
							}
						});
					}
				}
			}
		}
		catch (Exception e)
		{
			Loggy.Log(e);
		}
	}

	/// <summary>
	/// Only an id that stays unchanged for 500 ms is passed on, so a burst of selections gives one
	/// reload; the same id twice in a row is skipped.
	/// </summary>
	private void BindCampaignRefresh(CompositeDisposable disposables)
	{
		this.WhenAnyValue(e => e.CampaignId)
			.Throttle(TimeSpan.FromMilliseconds(500))
			.DistinctUntilChanged()
			.Where(e => !e.IsEmpty)
			.Subscribe(e => Refresh())
			.DisposeWith(disposables);
	}

	/// <summary>
	/// The generated CampaignId setter calls this after each change; it reloads at once, without
	/// the throttle.
	/// </summary>
	private void OnCampaignIdChanged(Id campaignId)
	{
		Refresh();
	}
}
