using System.Diagnostics.CodeAnalysis;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Extensions;

public static class EmptyExtensions
{
    public const bool IsDebug
        #if DEBUG
        = true;
        #else
        = false;
        #endif
    public static string GetName(this Uri url) => url.OriginalString.Substring(url.OriginalString.LastIndexOf('/') + 1);
    public static string GetPath(this Uri url) => url.OriginalString.Substring(0, url.OriginalString.LastIndexOf('/') + 1);
    
    public static bool IsZero(this long @long) => (decimal)@long == System.Decimal.Zero;
    public static bool IsZero(this long? @long) => @long is null || (decimal?)@long == System.Decimal.Zero;
    public static bool IsEmpty(this long @long) => @long.IsZero();
    public static bool IsEmpty(this long? @long) => @long is null || @long.IsZero();

    public static bool NotEmpty(this long @long) => !@long.IsEmpty();

    public static bool IsEmpty(this double? @double) => @double == 0 || @double is null;
    public static bool NotEmpty(this double? @double) => !@double.IsEmpty();
    public static bool IsEmpty(this double @double) => @double == 0;
    public static bool NotEmpty(this double @double) => !@double.IsEmpty();

    public static long? OrNull(this long? @long) => !@long.IsZero() ? @long : null;

    public static bool IsEmpty(this int? @int) => @int == 0 || @int is null;
    public static bool NotEmpty(this int? @int) => !@int.IsEmpty();
    public static bool IsEmpty(this int @int) => @int == 0;
    public static bool NotEmpty(this int @int) => !@int.IsEmpty();
    
    public static bool IsEmpty(this decimal? @decimal) => @decimal == System.Decimal.Zero || @decimal is null;
    public static bool NotEmpty(this decimal? @decimal) => !@decimal.IsEmpty();
    
    public static bool IsEmpty(this Id? id) => id.GetValueOrDefault().IsEmpty;
    public static bool NotEmpty(this Id? id) => !id.IsEmpty();

    public static bool IsEmpty(this Id id) => id.IsEmpty;
    public static bool NotEmpty(this Id id) => id is { IsEmpty: false };
    
    public static bool NotEmpty(this long? @long) => !@long.IsEmpty();

    public static bool NotEmpty(this DateTimeOffset dateTimeOffset) =>
        dateTimeOffset != default && dateTimeOffset != DateTimeOffset.MinValue;
    public static bool IsEmpty(this DateTimeOffset dateTimeOffset) => !NotEmpty(dateTimeOffset);
    public static bool NotEmpty(this DateTimeOffset? dateTimeOffset) => dateTimeOffset.HasValue && dateTimeOffset.Value.NotEmpty();
    public static bool IsEmpty(this DateTimeOffset? dateTimeOffset) => !dateTimeOffset.HasValue || dateTimeOffset.Value.IsEmpty();

    public static bool IsEmpty<TEnum>([NotNullWhen(returnValue: false)] this TEnum? @enum)
        where TEnum : Enum => @enum is null || Convert.ToInt32(@enum) == 0 || @enum.ToString().IsEmpty();

    [return: NotNullIfNotNull(nameof(@enum))]
    public static bool IsEmpty([NotNullWhen(returnValue: false)] this Enum? @enum) =>
        @enum is null || Convert.ToInt32(@enum) == 0 || @enum.ToString().IsEmpty();

    [return: NotNullIfNotNull(nameof(@string))]
    public static bool IsEmpty([NotNullWhen(returnValue: false)] this string? @string) => string.IsNullOrWhiteSpace(@string);

    public static bool NotEmpty<TEnum>([NotNullWhen(returnValue: true)] this TEnum? @enum)
        where TEnum : Enum => @enum is not null && Convert.ToInt32(@enum) != 0 && @enum.ToString().NotEmpty();

    public static bool NotEmpty([NotNullWhen(returnValue: true)] this string? @string) => !string.IsNullOrWhiteSpace(@string);
    
    public static bool IsEmpty(this Uri? value) => value is null || value.ToString().IsEmpty();
    public static bool NotEmpty(this Uri? value) => !value.IsEmpty();
    
    public static bool IsEmpty<TArray>(this TArray[]? array) => array?.Length is not > 0;
    public static bool NotEmpty<TArray>(this TArray[]? array) => !array.IsEmpty();
    public static bool IsEmpty<TSource>(this IEnumerable<TSource>? array) => !array.NotEmpty();
    public static bool NotEmpty<TSource>(this IEnumerable<TSource>? array) => array?.Any() == true;
    
    public static bool IsEmpty(this TimeSpan value) => value == default || value == System.TimeSpan.Zero;
    public static bool NotEmpty(this TimeSpan value) => !value.IsEmpty();
    public static bool IsEmpty(this TimeSpan? value) => value is null || value == System.TimeSpan.Zero;
    public static bool NotEmpty(this TimeSpan? value) => !value.IsEmpty();

    public static bool IsEmpty(this DateTime value) => value == default || value == DateTime.MinValue;
    public static bool NotEmpty(this DateTime value) => !value.IsEmpty();
    public static bool IsEmpty(this DateTime? value) => value is null || value == DateTime.MinValue;
    public static bool NotEmpty(this DateTime? value) => !value.IsEmpty();

    public static bool IsEmpty(this TimeOnly value) => value == default || value == TimeOnly.MinValue;
    public static bool NotEmpty(this TimeOnly value) => !value.IsEmpty();
    public static bool IsEmpty(this TimeOnly? value) => value is null || value == TimeOnly.MinValue;
    public static bool NotEmpty(this TimeOnly? value) => !value.IsEmpty();

    public static bool NotEmpty(this object @object) => !@object.IsEmpty();
    public static bool IsEmpty(this object @object)
        => @object switch
           {
               null => true,
               string @string => @string.IsEmpty(),
               long @long => @long.IsEmpty(),
               int @int => @int.IsEmpty(),
               double @double => @double.IsEmpty(),
               decimal @decimal => @decimal == System.Decimal.Zero,
               bool @bool => !@bool,
               Id id => id.IsEmpty,
               Enum @enum => @enum.IsEmpty(),
               Uri uri => uri.IsEmpty(),
               TimeSpan timeSpan => timeSpan.IsEmpty(),
               DateTime dateTime => dateTime.IsEmpty(),
               DateTimeOffset dateTimeOffset => dateTimeOffset.IsEmpty(),
               TimeOnly timeOnly => timeOnly.IsEmpty(),
               System.Collections.IEnumerable enumerable => !enumerable.Cast<object>().Any(),
               _ => IsDefaultValue(@object)
           };

    private static bool IsDefaultValue(object @object)
    {
        Type type = @object.GetType();

        return type.IsValueType && @object.Equals(Activator.CreateInstance(type));
    }

    public static long? OrNull(this long @long) => !@long.IsZero() ? @long : null;
}
