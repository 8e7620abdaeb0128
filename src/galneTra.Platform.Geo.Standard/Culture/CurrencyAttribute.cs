/*
 * Attribute for Currency enum fields; CultureExtensions reads only Name and Symbol, while Format
 * and NumberOfDecimals default to null and zero when omitted.
 */
namespace galneTra.Platform.Geo.Standard.Culture
{
    [AttributeUsage(AttributeTargets.Field)]
    public class CurrencyAttribute(string name, string symbol, string format = default, int numberOfDecimals = default) : Attribute
    {
        public string Name { get; set; } = name;

        public string Symbol { get; set; } = symbol;

        public string Format { get; set; } = format;

        public int NumberOfDecimals { get; set; } = numberOfDecimals;
    }
}
