/*
 * Declares an empty public class that has no members, state or behavior.
 */
namespace galneTra.Platform.Geo.Standard
{
    public class SharedResource { }
}
