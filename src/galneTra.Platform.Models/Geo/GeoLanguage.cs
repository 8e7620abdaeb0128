/*
 * One language entry, given by code, name and native name.
 */
namespace galneTra.Platform.Models.Geo;

public class GeoLanguage
{
    public string         Code   { get; set; }
    public string         Name   { get; set; }
    public string         Native { get; set; }
}
