/*
 * Holds country-level facts for a location (capital, spoken languages, flag image and emoji forms,
 * calling code and EU membership) with no logic of its own.
 */
namespace galneTra.Platform.Models.Geo;

public class GeoCoordinate
{
    public int         GeonameId                { get; set; }
    public string      Capital                  { get; set; }
    public GeoLanguage[] Languages                { get; set; }
    public string      CountryFlag              { get; set; }
    public string      CountryFlagEmoji          { get; set; }
    public string      CountryFlagEmojiUnicode   { get; set; }
    public string      CallingCode              { get; set; }
    public bool        IsEu                      { get; set; }
}
