/*
 * Places one widget on a dashboard as a grid item: position X and Y, optional width and height
 * with their bounds, optional drag and resize switches, and a template type.
 */
using galneTra.Platform.Models.Analytics.Enums;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Models.Analytics;

public class Widget : RootEntity<Widget>
{
    /// <summary>
    /// Non-nullable, so EF Core treats the dashboard link as required even though the Dashboard
    /// navigation is nullable.
    /// </summary>
    public long DashboardId { get; set; }
    public string? Name { get; set; }
    public string? Entity { get; set; }
    public string? Resource { get; set; }
    public WidgetTemplate Type { get; set; }
    /// <summary>
    /// X and Y default to 0 when unset, while the nullable size and behaviour fields stay null.
    /// </summary>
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

    #region Navigations
    public virtual Dashboard? Dashboard { get; set; }
    #endregion
}
