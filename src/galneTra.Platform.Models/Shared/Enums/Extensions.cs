/*
 * Reads the Display attribute of a FileFormat member by reflection to give its file extension,
 * display name and media type, taken from ShortName, Name and GroupName. A member without the
 * attribute yields null.
 */
namespace galneTra.Platform.Models.Shared.Enums
{
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Reflection;
using galneTra.Platform.Standard.Models.Shared.Enums;

    /// <summary>
    /// Enum extensieso
    /// </summary>
    public static class Extensions
    {
        public static string? GetExtension(this FileFormat fileFormat)
        {
            return fileFormat
                    .GetType()
                    .GetMember(fileFormat.ToString())
                    .First()
                    .GetCustomAttribute<DisplayAttribute>()?.ShortName?.ToLower();

        }

        public static string? GetName(this FileFormat fileFormat)
        {
            return fileFormat
                .GetType()
                .GetMember(fileFormat.ToString())
                .First()
                .GetCustomAttribute<DisplayAttribute>()?.Name;

        }

        public static string? GetMediaType(this FileFormat fileFormat)
        {
            return fileFormat
                    .GetType()
                    .GetMember(fileFormat.ToString())
                    .First()
                    .GetCustomAttribute<DisplayAttribute>()?.GroupName;

        }
    }
}
