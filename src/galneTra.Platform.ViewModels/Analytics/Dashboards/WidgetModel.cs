/*
 * A dashboard widget as the dashboard routes return it: the widget's fields with its id, which the
 * delete route takes (the Widget entity leaves its id out of JSON).
 */
using galneTra.Platform.Models.Analytics.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Analytics.Dashboards;

public record WidgetModel : Model
{
    public Id DashboardId { get; set; }
    public string? Name { get; set; }
    public string? Entity { get; set; }
    public string? Resource { get; set; }
    public WidgetTemplate Type { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
    public int? W { get; set; }
    public int? MinW { get; set; }
    public int? MaxW { get; set; }
    public int? H { get; set; }
    public int? MinH { get; set; }
    public int? MaxH { get; set; }
    public bool? IsDraggable { get; set; }
    public bool? IsResizable { get; set; }
}
