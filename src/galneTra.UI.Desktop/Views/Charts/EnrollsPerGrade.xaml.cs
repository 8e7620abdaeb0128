/*
 * Fills a column chart with enrolments per grade for a school calendar, the same way as the
 * campaign chart. Refresh clears the series, streams per-session grade counts from the enrollment
 * client and adds one column series per grade, with one colour per session. Each column is named
 * and labelled with the grade description, and its height is the grade's counter. Errors are
 * logged, and series already added stay.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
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
public partial class EnrollsPerGrade: IRefresh
{
	/// <summary>
	/// Refresh reads this to choose whose enrolments to request.
	/// </summary>
	[ObservableProperty] Id _calendarId;
	[ObservableProperty] ObservableCollection<ISeries> _series;
	[ObservableProperty] ObservableCollection<Axis> _xAxes;
	[ObservableProperty] ObservableCollection<Axis> _yAxes;

	public LabelVisual Title { get; set; }

	/// <summary>
	/// Nothing awaits this async void method, so exceptions are caught here rather than lost.
	/// </summary>
	public async void Refresh()
	{
		try
		{
			lock (_series) _series.Clear();

			await foreach (var sessionEnrollments in App.Get<EnrollmentClient>().ByCalendar(_calendarId))
			{
				// The index is the series count before this session's grades are added, so one
				// colour covers the whole session and the colours wrap around the palette.
				var color = Extensions.Wpf.Colors[_series.Count % Extensions.Wpf.Colors.Length];

				foreach (var sessionGradeEnrollments in sessionEnrollments)
				{
					lock (_series)
					{
						// A missing grade gives a null series name, and the label and tooltip text
						// fall back to empty interpolation.
						_series.Add(new ColumnSeries<PreEnrollmentsPerGrade>
						{
							Name = sessionGradeEnrollments.Grade?.Description,
							Values = [sessionGradeEnrollments],
							Stroke = null,
							Fill = new SolidColorPaint(color),
							MaxBarWidth = int.MaxValue,
							YToolTipLabelFormatter = point => Lang.Refresh__0__enrolled_to__1_
								.F($"{Lang.Student.ToQuantity(point.Model?.Counter ?? 0)}",
									$"{point.Model?.Grade?.Description}"),
							XToolTipLabelFormatter = point => Lang.Refresh__0__enrolled_to__1_
								.F($"{Lang.Student.ToQuantity(point.Model?.Counter ?? 0)}",
								$"{point.Model?.Grade?.Description}"),
							DataLabelsPosition = DataLabelsPosition.End,
							DataLabelsFormatter = point => $"{point.Model?.Grade?.Description}",
							DataLabelsPaint = new SolidColorPaint(SKColors.White),
							DataLabelsSize = 8,
							DataLabelsRotation = -90,
							Mapping = (model, point) =>
							{
								// X comes from the entity index, or 0 without metadata; Y is the
								// grade's counter, which is also the number the tooltip shows.
								point.Coordinate = new Coordinate(point.Context.Entity.MetaData?.EntityIndex ?? 0, model.Counter);
							}
						});
					}
				}
			}
		}
		catch (Exception e)
		{
			// A failure partway through keeps the series added before it.
			Loggy.Log(e);
		}
	}
}
