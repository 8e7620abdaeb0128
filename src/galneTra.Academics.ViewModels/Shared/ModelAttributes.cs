/*
 * Marks the view models use from the shared namespaces: the data model a form maps to (DataModel,
 * Class), an id field (Id), a required id (NotEmpty), and IDescribable for things with a number, a name and a
 * description, and ITimeRange for a span between two times of day.
 */
namespace galneTra.Platform.Standard.Models.Definition
{
	/// <summary>The interfaces the data model of a form implements.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DataModelAttribute(params Type[] types) : Attribute
	{
		public Type[] Types { get; } = types;
	}

	/// <summary>The key type and the class of the data model of a form.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DataModelAttribute<TKey, TClass> : Attribute;

	/// <summary>Names a class as a type argument.</summary>
	public class Class<T>;
}

namespace galneTra.Platform.Standard.Models.Definition.Shared
{
	/// <summary>Has a number, a name and a description (reports list themselves by Number).</summary>
	public interface IDescribable : IHaveNumber, IHaveName, IHaveDescription;
}

namespace galneTra.Platform.Standard.Models.Attributes
{
	/// <summary>The property holds the id of another record.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class IdAttribute : Attribute;
}

namespace galneTra.Platform.Standard.Attributes.Validations
{
	using System.ComponentModel.DataAnnotations;
	using galneTra.Platform.Standard.Extensions;

	/// <summary>The id must be set.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class NotEmptyAttribute : ValidationAttribute
	{
		public override bool IsValid(object value) => value is Id id && id.NotEmpty();
	}
}

namespace galneTra.Platform.Standard.Models.Definition.Dates
{
	/// <summary>A span between two times of day.</summary>
	public interface ITimeRange : ITimeRange<TimeOnly>;
}
