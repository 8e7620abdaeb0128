/*
 * Stores and returns the grid widgets placed on analytics dashboards. Create and CreateAll pick a
 * target dashboard and build a widget from the request with a title-cased name and resource. They
 * then either insert that widget or merge it into the stored widget with the same Id. Get picks a
 * dashboard the same way but never creates one, and Delete removes one widget. The unnamed
 * dashboard (Name null) is the fallback whenever no dashboard is requested or the requested one is
 * missing.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using galneTra.Data.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Models.Analytics;
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.ViewModels.Analytics.Dashboards;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Dashboards;

public class DashboardController : ApiController<Dashboard, DashboardModel, DashboardController>
{
    private readonly Repository<Dashboard> _dashboards;
    private readonly Repository<Widget> _widgets;
    private readonly IIdGenerator _idGenerator;

    public DashboardController(Repository<Widget> widgets, Repository<Dashboard> dashboards, IIdGenerator idGenerator, Factory factory) : base(factory)
    {
        _widgets = widgets;
        _idGenerator = idGenerator;
        _dashboards = dashboards;
    }
    
    public async Task<IActionResult> Create([FromBody] Widget entry, [FromRoute] Id? dashboardId = null, CancellationToken token = default)
    {
        // A null or unknown dashboardId falls through to the unnamed dashboard. If that is absent
        // too, a new one is built with a generated Id.
        var requested = await _dashboards.FirstOrDefaultAsync(dashboardId, token);
        var dashboard = requested ?? await _dashboards.FirstOrDefaultAsync(d => d.Name == null, token);

        if (dashboard == null)
        {
            dashboard           = new Dashboard();
            dashboard.Id        = await _idGenerator.Next<Dashboard>(token);
        }
        
        await _dashboards.AddAsync(dashboard, token);
        
        // Name and Resource are title-cased with the current culture, so "grade summary" becomes
        // "Grade Summary". A null value becomes an empty string, not null.
        var widget = new Widget
        {
            Id          = entry.Id,
            DashboardId = dashboard.Id!,
            Name        = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(entry.Name ?? string.Empty),
            Resource    = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(entry.Resource ?? string.Empty),
            Type        = entry.Type,
            X           = entry.X,
            Y           = entry.Y,
            W           = entry.W,
            H           = entry.H,
            MaxH        = entry.MaxH,
            MaxW        = entry.MaxW,
            MinH        = entry.MinH,
            MinW        = entry.MinW,
            IsDraggable = entry.IsDraggable,
            IsResizable = entry.IsResizable
        };
        
        // The match is by widget Id alone, so a stored widget keeps its original DashboardId and
        // Type even when the request targets another dashboard.
        var item = await _widgets.FirstOrDefaultAsync(p => p.Id == widget.Id, token);
        
        if (item == null)
        {
            await _widgets.AddAsync(widget, token);
        }
        else
        {
            // Name and resource change only when the new value is not empty, and X and Y are
            // always overwritten. Every other nullable field keeps its stored value when the
            // request sends null.
            item.Name           = !widget.Name.IsEmpty()     ? widget.Name     : item.Name;
            item.Resource       = !widget.Resource.IsEmpty() ? widget.Resource : item.Resource;
            item.X              = widget.X;
            item.Y              = widget.Y;
            item.W              = widget.W        ?? item.W;
            item.H              = widget.H        ?? item.H;
            item.MaxH           = widget.MaxH     ?? item.MaxH;
            item.MaxW           = widget.MaxW     ?? item.MaxW;
            item.MinH           = widget.MinH     ?? item.MinH;
            item.MinW           = widget.MinW     ?? item.MinW;
            item.IsDraggable    = widget.IsDraggable ?? item.IsDraggable;
            item.IsResizable    = widget.IsResizable ?? item.IsResizable;
            await _widgets.UpdateAsync(item, token);
        }
        
        // The response carries the merged stored widget when one existed, otherwise the newly
        // added one.
        return  CreatedAt(string.Empty, Map<WidgetModel>(item ?? widget));
    }
    
    public async Task<IActionResult> CreateAll([FromBody] List<Widget> items, CancellationToken token)
    {
        var added   = new List<Widget>();
        var updated = new List<Widget>();
        // The widgets go on the dashboard Create puts them on, made when there is none yet.
        var dashboard = await _dashboards.FirstOrDefaultAsync(d => d.Name == null, token);

        if (dashboard == null)
            await _dashboards.AddAsync(dashboard = new Dashboard { Id = await _idGenerator.Next<Dashboard>(token) }, token).Throw();
        
        // ToWidget applies the same copying and title-casing as Create, binding each widget to the
        // resolved dashboard's Id.
        foreach (var widget in items.Select(e => ToWidget(e, dashboard.Id)))
        {
            var item = await _widgets.FirstOrDefaultAsync(p => p.Id == widget.Id, token);
            
            if (item == null)
            {
                await _widgets.AddAsync(widget, token).Throw();
                added.Add(widget);
            }
            else
            {
                item.Name           = widget.Name.IsEmpty()     ? item.Name     : widget.Name;
                item.Resource       = widget.Resource.IsEmpty() ? item.Resource : widget.Resource;
                item.X              = widget.X;
                item.Y              = widget.Y;
                item.W              = widget.W        ?? item.W;
                item.H              = widget.H        ?? item.H;
                item.MaxH           = widget.MaxH     ?? item.MaxH;
                item.MaxW           = widget.MaxW     ?? item.MaxW;
                item.MinH           = widget.MinH     ?? item.MinH;
                item.MinW           = widget.MinW     ?? item.MinW;
                item.IsDraggable    = widget.IsDraggable ?? item.IsDraggable;
                item.IsResizable    = widget.IsResizable ?? item.IsResizable;
                // Update only marks the entity here, and all changes in the loop are written
                // together by SaveAsync after it.
                _widgets.Update(item);

                // The request-built widget, not the merged stored item, goes into the response
                // list.
                updated.Add(widget);
            }
        }

        await _widgets.SaveAsync(token);
        
        // Updated widgets are listed before added ones, whatever their order in the request.
        return CreatedAt(string.Empty, Map<List<WidgetModel>>(updated.Concat(added).ToList()));
    }
    
    [HttpDelete("{dashboardId}/{widgetId}")]
    public async Task<IActionResult> Delete([FromRoute] Id dashboardId, [FromRoute] Id widgetId, CancellationToken token)
    {
        // Only widgetId selects the widget. It is converted to long to compare with the stored Id.
        var widget = await _widgets.FirstOrDefaultAsync(p => p.Id == (long)widgetId, token);

        if (widget == null)
        {
            // A missing widget yields Error() and nothing is deleted.
            return Error();
        }

        await _widgets.DeleteAsync(widget.Id, token);

        // The response is mapped from the widget loaded before deletion.
        return CreatedAt(string.Empty, Map<WidgetModel>(widget));
    }

    /// <summary>
    /// Copies every request field into a fresh Widget bound to dashboardId, so the caller's entry
    /// object itself is never stored.
    /// </summary>
    private Widget ToWidget(Widget entry, long dashboardId)
    {
        return new Widget
        {
            Id          = entry.Id,
            DashboardId = dashboardId,
            Name        = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(entry.Name ?? string.Empty),
            Resource    = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(entry.Resource ?? string.Empty),
            Type        = entry.Type,
            X           = entry.X,
            Y           = entry.Y,
            W           = entry.W,
            H           = entry.H,
            MaxH        = entry.MaxH,
            MaxW        = entry.MaxW,
            MinH        = entry.MinH,
            MinW        = entry.MinW,
            IsDraggable = entry.IsDraggable,
            IsResizable = entry.IsResizable
        };
    }

    /// <summary>
    /// Unlike Create, this never creates a dashboard. When neither the requested nor the unnamed
    /// dashboard exists, the stream is empty.
    /// </summary>
    public async IAsyncEnumerable<WidgetModel> Get(Id? dashboardId, [EnumeratorCancellation] CancellationToken token)
    {
        var requested = await _dashboards.FirstOrDefaultAsync(dashboardId, token);
        var dashboard = requested ?? await _dashboards.FirstOrDefaultAsync(d => d.Name == null, token);

        if (dashboard == null)
        {
            yield break;
        }

        // All widgets of the dashboard are loaded into a list before the first is yielded, so the
        // query completes before any mapping starts.
        var widgets = await _widgets.Where(w => w.DashboardId == dashboard.Id).ToListAsync(token);

        foreach (var widget in widgets)
        {
            yield return Map<WidgetModel>(widget);
        }
    }
}
