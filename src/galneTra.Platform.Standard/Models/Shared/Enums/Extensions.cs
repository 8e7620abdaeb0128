/*
 * Reads the Display attribute on a FileFormat enum member to give its lowercased short name as a
 * file extension, its display name, or its group name as a media type.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace galneTra.Platform.Standard.Models.Shared.Enums;

public static class Extensions
{
    public static string? GetExtension(this FileFormat fileFormat)
    {
        // For an undefined value, ToString gives digits, GetMember finds nothing and First throws.
        var member = fileFormat.GetType().GetMember(fileFormat.ToString()).First();
        var attribute = member.GetCustomAttribute<DisplayAttribute>();
        // This is null when the member has no Display attribute or no ShortName.
        return attribute?.ShortName?.ToLower();
    }

    public static string? GetName(this FileFormat fileFormat)
    {
        var member = fileFormat.GetType().GetMember(fileFormat.ToString()).First();
        var attribute = member.GetCustomAttribute<DisplayAttribute>();
        return attribute?.Name;
    }

    public static string? GetMediaType(this FileFormat fileFormat)
    {
        var member = fileFormat.GetType().GetMember(fileFormat.ToString()).First();
        var attribute = member.GetCustomAttribute<DisplayAttribute>();
        return attribute?.GetGroupName();
    }

}
