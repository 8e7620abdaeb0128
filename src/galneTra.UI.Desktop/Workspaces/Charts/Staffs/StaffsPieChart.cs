/*
 * Shows a campaign's staff counts as a pie chart. The query from StaffsByCampaign for the current
 * CampaignId feeds OnItem, which turns each key/value pair into its own one-slice PieSeries.
 * SubscribeWhenVisible links loading to the control's visibility and is keyed on CampaignId.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using Humanizer;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Measure;
using LiveChartsCore.Painting;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.Painting.Effects;
using LiveChartsCore.SkiaSharpView.VisualElements;
using SkiaSharp;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using galneTra.Platform.Standard.Constructs;
using Wpf = galneTra.UI.Desktop.Shared.Extensions.Wpf;

namespace galneTra.UI.Desktop.Workspaces.Charts.Staffs;

public partial class StaffsPieChart : ListViewBase<StatisticClient, ISeries>
{
  public DrawnLabelVisual Title { get; set; } = ChartHelpers.MakeTitle(R.Number_of_staff);

  public StaffsPieChart()
  {
    InitializeComponent();

    this.From(() => _client.StaffsByCampaign(CampaignId), this)
      .OnItem(item =>
      {
        // The key names the slice and the integer is its staff count.
        var (name, value) = (KeyValue<string, int>)item;
        // The palette colour is chosen by Items.Count modulo the palette length, so colours cycle:
        // with 8 colours and 10 items, the slice gets entry 2. An empty key picks the tooltip
        // message for staff with no department, and a null model counts as zero staff. The one
        // value maps to index 0, and its count sets the slice size.
        return new PieSeries<KeyValue>
        {
          Name = name,
          Values = [new KeyValue(name, value)],
          Stroke = null,
          Fill = new SolidColorPaint(Wpf.Colors[Items.Count % Wpf.Colors.Length]),
          ToolTipLabelFormatter = point => !(point.Model?.Key).IsEmpty() ?
            string.Format(R.Refresh__0__have__1_, point.Model?.Key, Lang.Staff.ToQuantity(point.Model?.Value ?? 0)) :
            string.Format(R.Refresh__0__are_not_affected_to_any_department, Lang.Staff.ToQuantity(point.Model?.Value ?? 0)),
          DataLabelsPosition = PolarLabelsPosition.ChartCenter,
          DataLabelsFormatter = point => $"{point.Model?.Key} ({point.Model?.Value})",
          DataLabelsPaint = new SolidColorPaint(SKColors.Black),
          DataLabelsSize = 8,
          Mapping = (model, index) => new Coordinate(index, model.Value)
        };
      })
      .SubscribeWhenVisible(e => e.CampaignId);
  }

  public Id CampaignId
  {
    get => campaignId;
    set => SetProperty(ref campaignId, value);
  }
  Id campaignId;
}
