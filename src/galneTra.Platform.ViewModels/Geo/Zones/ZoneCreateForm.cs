/*
 * Adds to the zone update fields what creating a zone needs: the organization, optional zone and
 * coordinate ids, a level, an optional polygon or coordinate, and a zones list.
 */
using System.Collections.ObjectModel;
using galneTra.Platform.Standard.Models.Geo;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Geo.Zones.Coordinates;
using galneTra.Platform.ViewModels.Geo.Zones.Polygons;

namespace galneTra.Platform.ViewModels.Geo.Zones;

public record ZoneCreateForm : ZoneUpdateForm
{
    public Id OrganizationId
    {
        get;
        set;
    }
    
    public Id? ZoneId
    {
        get;
        set;
    }
    
    public Id? CoordinateId
    {
        get;
        set;
    }

    public AdministrativeLevel Level
    {
        get;
        set;
    }

    public PolygonModel? Polygon
    {
        get;
        set;
    }

    public CoordinateModel? Coordinate
    {
        get;
        set;
    }
    
    /// <summary>
    /// Set in no constructor, so it stays null until assigned.
    /// </summary>
    public ObservableCollection<ZoneModel> Zones
    {
        get;
        set;
    }
}
