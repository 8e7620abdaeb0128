/*
 * Image is 0, the value an unset print type holds.
 */
namespace galneTra.Platform.Models.Shared.Enums
{
    public enum PrintType
    {
        Image,
        Text,
    }
}
