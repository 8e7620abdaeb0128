/*
 * Turns a DbObjectModel whose Value and Initial hold loosely typed data, often strings, into a new
 * DbObjectModel whose two values are typed according to its TypeName string. Materialize
 * dispatches on TypeName to a converter for each type. Each converter builds a fresh model and
 * passes Value and Initial separately through TryConvert, which keeps nulls and falls back to the
 * original ToString text when a conversion throws. CopyMetadata then moves the descriptive fields
 * onto the new object, so the converters only set the two value fields.
 */
using System.Linq.Expressions;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Auditing;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.ViewModels;

public static partial class Extensions
{
	/// <summary>
	///   Converts a DbObjectModel that contains primitive values in string form into a
	///   properly typed .NET object based on its TypeName.
	///   Ensures Mappings return real .NET types (int, decimal, DateTime, etc.)
	/// </summary>
	public static DbObjectModel Materialize(this DbObjectModel dbObject)
	{
		// A null input yields a new empty model rather than null, and it skips both conversion and
		// metadata copying.
		if(dbObject == null) return new DbObjectModel();

		DbObjectModel result;

		// TypeName must be the full CLR name, such as System.Int32; a short name like Int32 falls
		// to the default branch and becomes a string.
		switch(dbObject.TypeName)
		{
			case "System.String":
				result = MaterializeString(dbObject);
				break;

			case "System.Int32":
				result = MaterializeInt32(dbObject);
				break;

			case "System.Int64":
				result = MaterializeInt64(dbObject);
				break;

			case "System.Boolean":
				result = MaterializeBoolean(dbObject);
				break;

			case "System.DateTime":
				result = MaterializeDateTime(dbObject);
				break;

			case "System.DateTimeOffset":
				result = MaterializeDateTimeOffset(dbObject);
				break;

			case "System.Decimal":
				result = MaterializeDecimal(dbObject);
				break;

			case "System.Double":
				result = MaterializeDouble(dbObject);
				break;

			case "System.Single":
				result = MaterializeSingle(dbObject);
				break;

			case "System.Guid":
				result = MaterializeGuid(dbObject);
				break;

			// A null TypeName also lands here and goes to the string fallback through the
			// null-conditional check; the MoneyModel test is a plain substring match.
			default:
				// MoneyModel is returned as-is, any other type as string
				if(dbObject.TypeName?.Contains("MoneyModel") ?? false)
					result = MaterializeMoney(dbObject);
				else
					result = MaterializeFallback(dbObject);

				break;
		}

		// Copy metadata back to result
		CopyMetadata(dbObject, result);

		return result;
	}


	// ------------------------------------------------------------
	// Type-specific converters
	// ------------------------------------------------------------

	private static DbObjectModel MaterializeString(DbObjectModel dbObject)
	{
		return new DbObjectModel {
			Value   = dbObject.Value?.ToString(),
			Initial = dbObject.Initial?.ToString()
		};
	}

	private static DbObjectModel MaterializeInt32(DbObjectModel dbObject)
	{
		// Convert.ToInt32 parses a string with the current culture: "42" gives 42, while "4.2" or
		// "abc" throws and the string is kept; a double 4.6 is rounded to 5.
		return new DbObjectModel {
			Value   = TryConvert(dbObject.Value,   v => Convert.ToInt32(v)),
			Initial = TryConvert(dbObject.Initial, v => Convert.ToInt32(v))
		};
	}

	private static DbObjectModel MaterializeInt64(DbObjectModel dbObject)
	{
		return new DbObjectModel {
			Value   = TryConvert(dbObject.Value,   v => Convert.ToInt64(v)),
			Initial = TryConvert(dbObject.Initial, v => Convert.ToInt64(v))
		};
	}

	private static DbObjectModel MaterializeBoolean(DbObjectModel dbObject)
	{
		// Convert.ToBoolean accepts "True" or "False" in any letter case, but a string such as "1"
		// or "yes" throws, so the text is kept.
		return new DbObjectModel {
			Value   = TryConvert(dbObject.Value,   v => Convert.ToBoolean(v)),
			Initial = TryConvert(dbObject.Initial, v => Convert.ToBoolean(v))
		};
	}

	private static DbObjectModel MaterializeDateTime(DbObjectModel dbObject)
	{
		return new DbObjectModel {
			Value   = TryConvert(dbObject.Value,   v => Convert.ToDateTime(v)),
			Initial = TryConvert(dbObject.Initial, v => Convert.ToDateTime(v))
		};
	}

	private static DbObjectModel MaterializeDateTimeOffset(DbObjectModel dbObject)
	{
		// A text that fails to parse becomes null here rather than staying a string, because
		// TryParse does not throw and so TryConvert's catch is not reached.
		return new DbObjectModel {
			Value = TryConvert(dbObject.Value, v =>
			{
				// A DateTimeOffset is handed back as a DateTimeOffset, so the offset is kept and
				// the result does not depend on the server time zone.
				return DateTimeOffset.TryParse(v?.ToString(), out var dto)
					? dto
					: (object) null;
			}),
			Initial = TryConvert(dbObject.Initial, v =>
			{
				return DateTimeOffset.TryParse(v?.ToString(), out var dto)
					? dto
					: (object) null;
			})
		};
	}

	private static DbObjectModel MaterializeDecimal(DbObjectModel dbObject)
	{
		return new DbObjectModel {
			Value   = TryConvert(dbObject.Value,   v => Convert.ToDecimal(v)),
			Initial = TryConvert(dbObject.Initial, v => Convert.ToDecimal(v))
		};
	}

	private static DbObjectModel MaterializeDouble(DbObjectModel dbObject)
	{
		return new DbObjectModel {
			Value   = TryConvert(dbObject.Value,   v => Convert.ToDouble(v)),
			Initial = TryConvert(dbObject.Initial, v => Convert.ToDouble(v))
		};
	}

	private static DbObjectModel MaterializeSingle(DbObjectModel dbObject)
	{
		return new DbObjectModel {
			Value   = TryConvert(dbObject.Value,   v => Convert.ToSingle(v)),
			Initial = TryConvert(dbObject.Initial, v => Convert.ToSingle(v))
		};
	}

	private static DbObjectModel MaterializeGuid(DbObjectModel dbObject)
	{
		return new DbObjectModel {
			Value = TryConvert(dbObject.Value, v =>
			{
				// As with DateTimeOffset, a Guid text that cannot be parsed becomes null rather
				// than the original string.
				return Guid.TryParse(v?.ToString(), out var g) ? g : (object) null;
			}),
			Initial = TryConvert(dbObject.Initial, v =>
			{
				return Guid.TryParse(v?.ToString(), out var g) ? g : (object) null;
			})
		};
	}

	/// <summary>
	/// Value and Initial are assigned with no conversion, so both models refer to the same objects.
	/// </summary>
	private static DbObjectModel MaterializeMoney(DbObjectModel dbObject)
	{
		// Just return as is.
		return new DbObjectModel {
			Value   = dbObject.Value,
			Initial = dbObject.Initial
		};
	}

	private static DbObjectModel MaterializeFallback(DbObjectModel dbObject)
	{
		return new DbObjectModel {
			Value   = dbObject.Value?.ToString(),
			Initial = dbObject.Initial?.ToString()
		};
	}

	// ------------------------------------------------------------
	// Safe conversion helper
	// ------------------------------------------------------------

	private static object TryConvert(object value, Func<object, object> converter)
	{
		if(value == null) return null;

		try
		{
			// Any exception from the converter is swallowed: for example, "3000000000" overflows
			// Int32, so it comes back as that string.
			return converter(value);
		}
		catch
		{
			// Fallback: return original string if conversion fails
			return value.ToString();
		}
	}


	// ------------------------------------------------------------
	// Metadata Transfer
	// ------------------------------------------------------------

	private static void CopyMetadata(DbObjectModel source, DbObjectModel target)
	{
		// TypeName is copied unchanged, so running Materialize again on the result repeats the
		// same conversion on values that are already typed.
		target.Name             = source.Name;
		target.AssemblyName      = source.AssemblyName;
		target.TypeName          = source.TypeName;
		target.IsArray           = source.IsArray;
		target.ReferencedEntity  = source.ReferencedEntity;
		target.ListingOrder      = source.ListingOrder;
	}
}
