using galneTra.Platform.API;
using galneTra.Platform.Models.Geo.Zones;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Geo;
using galneTra.Platform.Standard.Models.Shared;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Zones;

public class ZoneService : BaseAPI<Zone, ZoneService>
{
    public ZoneService(Factory factory) : base(factory) { }

    /// <summary>
    /// Expands the given ids in place to include every nested sub-zone, level by level, and returns
    /// the same set.
    /// </summary>
    public async Task<HashSet<long>> GetZones(HashSet<long> zones, CancellationToken token)
    {
        await GetZones(zones);
        return zones;


        async Task GetZones(HashSet<long> zoneIds)
        {
            if (zoneIds.Count == 0)
            {
                return;
            }

            // Each level is merged into the result before its children are loaded, so the caller's
            // set ends up holding all descendants.
            zones.AddRange(zoneIds);

            var children = await _repository.Of<Zone>(true)
                .Where(e => e.ZoneId != default && zoneIds.Contains((long)e.ZoneId))
                .Select(e => e.Id)
                .ToHashSetAsync(token);

            // Recursion stops when a level has no children; a cycle in parent links would keep
            // returning the same ids and never stop.
            await GetZones(children);
        }
    }

    /// <summary>
    /// Calculates the area of a polygon based on its coordinates using the shoelace formula.
    /// </summary>
    /// <param name="coordinates">Array of coordinates defining the polygon</param>
    /// <param name="unit">The unit of area to be used for the calculation</param>
    /// <returns>Area in the requested unit</returns>
    public long? CalculateArea(Coordinate[] coordinates, MetricUnit unit = MetricUnit.Hectare)
    {
        if (coordinates == null || coordinates.Length < 3)
        {
            // Not a valid polygon
            return null;
        }

        var units = new[] { MetricUnit.Hectare, MetricUnit.MeterSquared };
        if (!units.Contains(unit))
        {
            throw new NotImplementedException($"Unsupported unit: {unit}");
        }

        double area = 0.0;
        int n = coordinates.Length;

        // Shoelace sum; j wraps to 0 so the last vertex closes back to the first, e.g. a unit
        // square gives a sum of 2, hence area 1.
        for (int i = 0; i < n; i++)
        {
            int j = (i + 1) % n;
            area += coordinates.ElementAt(i).Latitude * coordinates.ElementAt(j).Longitude;
            area -= coordinates.ElementAt(j).Latitude * coordinates.ElementAt(i).Longitude;
        }

        // Area is half of the absolute value of the shoelace sum
        area = Math.Abs(area) / 2.0;

        // Converts square degrees to square metres on a mean-radius sphere, scaling longitude by the
        // cosine of the polygon's mean latitude.
        double metresPerDegree = 6371008.8 * Math.PI / 180.0;
        area *= metresPerDegree * metresPerDegree * Math.Cos(coordinates.Average(c => c.Latitude) * Math.PI / 180.0);

        if (unit == MetricUnit.Hectare)
        {
            // 1 hectare is 10000 square metres, so 25000 m² becomes 2.5 ha.
            area = area / 10000.0;
        }

        // Truncates toward zero, so areas under one unit come back as 0, not null.
        return (long)area;
    }
}
