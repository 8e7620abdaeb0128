/*
 * Turns an EntityKind into display text from the DisplayAttribute on the type it maps to, falling
 * back to its string form. It also exposes the kind's definition and permission scope checks.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Security.Definition;
using Humanizer;

namespace galneTra.Platform.Standard.Extensions;

public static class EntityKindExtensions
{
    public static DisplayAttribute? GetDisplay(this EntityKind entityKindValue) => entityKindValue.Type()
                                                                               ?.GetAttribute<DisplayAttribute>();

    public static string GetName(this EntityKind entityKindValue)
    {
        try
        {
            DisplayAttribute? display = entityKindValue is null ? null : entityKindValue.GetDisplay();

            // Name wins over Description, then ToString, so a kind with no Display attribute
            // yields its string form.
            return display?.GetName()
                ?? display?.GetDescription()
                ?? entityKindValue?.ToString()
                ?? string.Empty;
        }
        catch (Exception exception)
        {
            // A failure while reading the attribute breaks into an attached debugger and logs to
            // standard error, and the kind itself is returned rather than rethrowing.
            Debugger.Break();
            Console.Error.WriteLine(exception);

            return entityKindValue;
        }
    }

    public static string Description(this EntityKind entityKindValue)
    {
        try
        {
            DisplayAttribute? display = entityKindValue is null ? null : entityKindValue.GetDisplay();

            return display?.GetDescription() ?? entityKindValue?.ToString() ?? string.Empty;
        }
        catch (Exception exception)
        {
            Debugger.Break();
            Console.Error.WriteLine(exception);

            return null;
        }
    }

    public static string? Humanize(this EntityKind entityKindValue, LetterCasing letterCasing = LetterCasing.Title) =>
        entityKindValue.GetName().Humanize(letterCasing);

    public static EntityDefinition Define(this IRootEntity rootEntity) => EntityKind.Define(rootEntity);

    /// <summary>
    /// A definition whose Scope is null counts as lacking every scope.
    /// </summary>
    public static bool Has(this EntityKind entityKind, PermissionScope scope)
        => entityKind.Define().Scope?.HasFlag(scope) == true;
}
