/*
 * Builds a pie chart of enrolment counts for one campaign. A command fetches the campaign's
 * key-value pairs and turns each pair into its own single-value pie series. Settled changes to the
 * campaign id rerun the command while the view is active, and Refresh reruns it on demand. An
 * empty id sets the no-value state.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Admissions;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.ViewModels;
using Humanizer;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using ReactiveUI;
using SkiaSharp;

namespace galneTra.UI.Desktop.Views.Charts;

public partial class StudentsPieChart : ViewModel<HierarchicalKeyValue, ISeries>, IRefresh
{
	public StudentsPieChart()
	{
		InitializeComponent();

		this.WhenActivated(disposables =>
			{
				// Runs only once the id has stayed unchanged for 500 ms, and repeats of the same
				// settled id are dropped. The subscription ends when the view deactivates.
				this.WhenAnyValue(e => e.CampaignId)
					.Throttle(TimeSpan.FromMilliseconds(500))
					.DistinctUntilChanged()
					.Select(_ => Unit.Default)
					.InvokeCommand(Command)
					.DisposeWith(disposables);
			});

		Command = Of(
			() => App.Get<EnrollmentClient>().ByCampaign(CampaignId),
			item =>
			{
				// The colour is picked by wrapping Items.Count over the palette. For example, with
				// 5 colours and a count of 7, index 2 is used.
				var col = Wpf.Colors[Items.Count % Wpf.Colors.Length];

				// Each series holds one value, so it draws one slice. Mapping places it at its
				// entity index, with the count as its size.
				var serie = new PieSeries<KeyValue>
				{
					Name = item.Value.Key,
					Values = new[] { item.Value },
					Stroke = null,
					Fill = new SolidColorPaint(col),
					TooltipLabelFormatter = point => string.Format(Lang.Refresh__0__enrolled_to__1_, Lang.Student.ToQuantity(point.Model?.Value ?? 0), point.Model?.Key),

					DataLabelsPosition = PolarLabelsPosition.ChartCenter,
					DataLabelsFormatter = point => $"{point.Model?.Key} ({point.Model?.Value})",

					DataLabelsPaint = new SolidColorPaint(SKColors.Black),
					DataLabelsSize = 8,

					Mapping = (model, point) => point.Coordinate = new Coordinate(
						point.Context.Entity.MetaData.EntityIndex,
						model.Value)
				};

				return serie;
			},
			this.WhenAnyValue(e => e.CampaignId)
				.Select(e =>
				{
					// Yields false for an empty id and also switches the view to the no-value
					// state.
					if (!e.IsEmpty)
						return true;

					UxState = Platform.Models.Shared.Enums.UxState.NoValue;
					return false;
				}),
			null);

		Command.ThrownExceptions.Subscribe(e => Loggy.Log(e));
	}

	[ObservableProperty]
	private Id _campaignId;

	public LabelVisual Title { get; set; } = ChartHelpers.MakeTitle(Lang.Number_of_enrolled_students);

	public void Refresh()
	{
		// Execute yields an observable, and subscribing to it starts the load. Failures reach the
		// logging handler.
		Command.Execute().Subscribe();
	}
}
