/*
 * Ties an IP address to a place (country, region, city, postal code and optional coordinates) and
 * to a nested GeoCoordinate carrying country details.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Models.Geo;

public class GeoLocation : IHaveId
{
    public string?       Ip             { get; set; }
    public string?       CountryName    { get; set; }
    public string?       RegionName     { get; set; }
    public string?       City           { get; set; }
    public string?       Zip            { get; set; }
    /// <summary>
    /// Both coordinates are nullable, so an unknown position stays null rather than reading as 0,0.
    /// </summary>
    public float?        Latitude       { get; set; }
    public float?        Longitude      { get; set; }
    public GeoCoordinate Location       { get; set; }
    public long          Id { get; set; }
}
