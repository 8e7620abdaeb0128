/*
 * Lets TypeDescriptor-based code turn strings into Base36 and back. Non-empty strings are wrapped
 * without validation, and everything else falls through to the base TypeConverter.
 */
using System.ComponentModel;
using System.Globalization;

using galneTra.Platform.Standard.Extensions;


namespace galneTra.Platform.Standard.Constructs.Types;

public class Base36Converter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    /// <summary>
    /// An empty string yields null here, so it also reaches the base class and fails there like any
    /// unsupported value.
    /// </summary>
    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value) =>
        (value as string is string str && !str.IsEmpty()
            ? new Base36(str)
            : (object?)null) ?? base.ConvertFrom(context, culture, value);

    public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType) => destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

    /// <summary>
    /// A Base36 whose Value is null also falls through to the base converter.
    /// </summary>
    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object value, Type destinationType) => (value is Base36 base36 && destinationType == typeof(string)
        ? base36.Value
        : default) ?? base.ConvertTo(context, culture, value, destinationType);
}
