/*
 * Extension helpers that turn enum values into display text using their DisplayAttribute, convert
 * between strings, integers and enum types, and map a TimeSpan to a TimeInterval value. GetName
 * and Description both read the attribute through GetDisplay and GetAttribute, then fall back to
 * the member's own name when no text is found.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Standard.Extensions
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The member is looked up by the value's ToString text, so a value with no matching member
		/// name gives no member and a null result. For example, an undefined value 5 prints as "5".
		/// </summary>
		public static TAttribute? GetAttribute<TAttribute>(this Enum enumValue)
			where TAttribute : Attribute
		{
			var memberInfo = enumValue.GetType()
				.GetMember(enumValue.ToString())
				.FirstOrDefault();

			return memberInfo == null ? null : (TAttribute?)Attribute.GetCustomAttribute(memberInfo, typeof(TAttribute));
		}

		public static bool HasAttribute<T>(this Enum enumValue)
			where T : Attribute
		{
			return enumValue.GetAttribute<T>() != null;
		}

		/// <summary>
		/// The extended Type is ignored, and the names come from T. Each name is resolved through
		/// GetName, so display names replace member names where present.
		/// </summary>
		public static IEnumerable<string> GetNames<T>(this Type _)
			where T : struct, Enum
		{
			return Enum.GetValues<T>().Select(e => e.GetName());
		}

		public static IEnumerable<T> GetValues<T>(this Type _) where T : Enum
		{
			return Enum.GetValues(typeof(T)).Cast<T>();
		}

		/// <summary>
		/// Parsing ignores case. Text that does not parse returns default(T), which is the zero
		/// value, instead of throwing.
		/// </summary>
		public static T ToEnum<T>(this string value)
			where T : Enum
		{
			return Enum.TryParse(typeof(T), value, true, out var result) ? (T)result : default!;
		}

		public static T ToEnum<T>(this int value)
		{
			return (T)Enum.ToObject(typeof(T), value);
		}

		/// <summary>
		/// Maps by member name, so Enum.Parse throws when TEnum has no member with the same name as
		/// the EntityKind value.
		/// </summary>
		public static TEnum ToEnum<TEnum>(this EntityKind entityKind)
			where TEnum : Enum
		{
			return (TEnum)Enum.Parse(typeof(TEnum), entityKind.ToString());
		}

		public static TEnum To<TEnum>(this Enum value)
			where TEnum : struct, IConvertible
		{
			return (TEnum)Enum.Parse(typeof(TEnum), value.ToString());
		}

		public static DisplayAttribute? GetDisplay(this Enum enumValue) => enumValue.GetAttribute<DisplayAttribute>();

		public static string GetName<T>(this T enumValue)
			where T : Enum
		{
			try
			{
				var display = enumValue.GetDisplay();
				// The display name wins, then the description, then the member name.
				return display?.GetName() ?? display?.GetDescription() ?? enumValue?.ToString()!;
			}
			catch (Exception x)
			{
				// DisplayAttribute lookups can throw, for example when a localized resource cannot
				// be read. In that case the error is logged and the plain member name is still
				// returned.
				Debugger.Break();
				Console.Error.WriteLine(x);
				return enumValue?.ToString()!;
			}
		}

		public static IEnumerable<T> GetValues<T>(this Enum _)
		{
			return Enum.GetValues(typeof(T)).Cast<T>();
		}

		/// <summary>
		/// Unlike GetName, the description is preferred over the display name. Each attribute read
		/// is guarded separately, so a failing description lookup still falls through to the name.
		/// </summary>
		public static string Description<T>(this T enumValue)
			where T : Enum
		{
			var display = enumValue.GetDisplay();
			string description = null!;
			try
			{
				description = display?.GetDescription()!;
			}
			catch { }
			try
			{
				if (description is null)
				{
					description = display?.GetName()! ?? enumValue?.ToString()! ?? string.Empty;
				}
			}
			catch { }
			return description ?? enumValue?.ToString()! ?? string.Empty;
		}

		public static IEnumerable<KeyValuePair<string, TEnum>> GetAllValuesAndDescriptions<TEnum>()
			where TEnum : struct, Enum
		{
			return Enum.GetValues(typeof(TEnum))
				.Cast<TEnum>()
				.Select(e => new KeyValuePair<string, TEnum>(e.Description(), e))
				;
		}

		/// <summary>
		/// Property names match ignoring case under the current culture. A property without a
		/// description yields its name, and no match yields null.
		/// </summary>
		public static string Description(this Type? myObject, string propName)
		{
			return TypeDescriptor.GetProperties(myObject!)
				.Cast<PropertyDescriptor>()
				.Where(prop => prop.Name.Equals(propName, StringComparison.CurrentCultureIgnoreCase))
				.Select(prop => prop.Description ?? prop.Name)
				.FirstOrDefault()!
			;
		}

		public static TimeInterval ToTimeInterval(this TimeSpan timeSpan)
		{
			// Only exact lengths match: 60 seconds gives Minutely and 7 days gives Weekly. Any
			// other length, such as 2 days or 31 days, falls through to Once.
			return timeSpan.TotalSeconds switch
			{
				1 => TimeInterval.Secondly,
				60 => TimeInterval.Minutely,
				3600 => TimeInterval.Hourly,
				_ => timeSpan.TotalDays switch
				{
					1 => TimeInterval.Daily,
					7 => TimeInterval.Weekly,
					14 => TimeInterval.BiWeekly,
					30 => TimeInterval.Monthly,
					90 => TimeInterval.Quarterly,
					180 => TimeInterval.HalfYearly,
					365 => TimeInterval.Yearly,
					730 => TimeInterval.TwoYearly,
					1095 => TimeInterval.ThreeYearly,
					1825 => TimeInterval.FiveYearly,
					_ => TimeInterval.Once,
				},
			};
		}

		public static TimeInterval? ToTimeInterval(this TimeSpan? timeSpan)
		{
			return timeSpan?.ToTimeInterval();
		}
	}
}
