/*
 * Lists world regions for culture settings; Default is zero, the unset value.
 */
namespace galneTra.Platform.Standard.Culture;

public enum CultureRegion
{
    Default,

    APAC,

    Europe,

    MENA,

    Africa,

    LatinAmerica,

    NorthAmerica,

    Caribbean,

    Oceania
}
