/*
 * Attribute for Country enum fields, read back through reflection by CultureExtensions to map each
 * country to its culture, currency and region.
 */
namespace galneTra.Platform.Geo.Standard.Culture
{
    [AttributeUsage(AttributeTargets.Field)]
    public class CultureAttribute(string name, string code, string abbreviation2, string abbreviation3, string lcid, Currency currency, CultureRegion region) : Attribute
    {
        public string Name { get; set; } = name;

        public string Code { get; set; } = code;

        public string Abbreviation2 { get; set; } = abbreviation2;

        public string Abbreviation3 { get; set; } = abbreviation3;

        /// <summary>
        /// Holds a culture name such as fr-FR rather than a number, because it is compared with
        /// CultureInfo.Name and passed to the CultureInfo constructor.
        /// </summary>
        public string LCID { get; set; } = lcid;

        public Currency Currency { get; set; } = currency;

        public CultureRegion Region { get; set; } = region;
    }
}
