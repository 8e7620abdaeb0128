/*
 * Declares an empty public class with no members, fields or methods.
 */
namespace galneTra.Portal.Globalization
{
    public class SharedResource
    {
    }
}
