/*
 * Holds a teaching assignment in plain fields, each exposed through a property whose attributes
 * give the form its category, column span, sort order and data type. DisciplineId is hidden from
 * the form. ToString wraps PrintMembers, which writes the base members and then each field in
 * declaration order. GetHashCode and Equals both start from the base result and then take in the
 * same seven fields, and the copy constructor carries those fields into a "with" copy.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Hr;

/// <summary>
/// View model for a teaching assignment. Hours and Percentage are held as text, so no numeric range
/// is enforced by this type.
/// </summary>
[ViewType("hr", Title = "Teaching", Icon ="description")]
public record TeachingModel : Model, IHaveDescription, IAsyncDisposable
{
	/// <summary>
	/// Hidden from the form by Visible = false, but it is still printed, hashed and compared like
	/// every other field.
	/// </summary>
	Id disciplineId;

	[Field(Visible = false)]
	public Id DisciplineId
	{
		get => disciplineId;
		set => disciplineId = value;
	}

	string name;

	[Unified("Name", Category = "Identification", ColSpan = 8, Sort = 0, Searches = "compound")]
	[Nullable]
	public string Name
	{
		get => name;
		set => name = value;
	}

	string color;

	/// <summary>
	/// The "#000000" default is only an attribute value for the form; the field itself stays null
	/// until something sets it.
	/// </summary>
	[Unified("Color", Category = "Identification", ColSpan = 4, Sort = 10, DataType = DataType.Color, DefaultValue = "#000000")]
	[Nullable]
	public string Color
	{
		get => color;
		set => color = value;
	}

	string hours;

	[Unified("Hours", Category = "Identification", ColSpan = 6, Sort = 20)]
	[Nullable]
	public string Hours
	{
		get => hours;
		set => hours = value;
	}

	MoneyModel amount;

	/// <summary>
	/// DataType.Double tells the form how to render this entry, while the value held is a
	/// MoneyModel object, not a number.
	/// </summary>
	[Unified("Amount", Category = "Identification", ColSpan = 6, Sort = 30, DataType = DataType.Double)]
	[Nullable]
	public MoneyModel Amount
	{
		get => amount;
		set => amount = value;
	}

	string percentage;

	[Unified("Percentage", Category = "Identification", ColSpan = 6, Sort = 40, DataType = DataType.Double)]
	[Nullable]
	public string Percentage
	{
		get => percentage;
		set => percentage = value;
	}

	string description;

	[Unified("Description", Category = "Identification", ColSpan = 8, DataType = DataType.MultilineText, Sort = 50)]
	[Nullable]
	[MaximumLength(32)]
	public string Description
	{
		get => description;
		set => description = value;
	}

    /// <summary>
    /// Nothing is held that needs releasing, so this returns an already completed task.
    /// </summary>
    public ValueTask DisposeAsync()
    {
        return default;
    }

    public override string ToString()
	{
		var builder = new StringBuilder();
		builder.Append(nameof(TeachingModel));
		builder.Append(" { ");

		// PrintMembers here always returns true, so a space always comes before the closing brace,
		// giving "TeachingModel { ... }".
		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}

		builder.Append('}');
		return builder.ToString();
	}

	protected override bool PrintMembers(StringBuilder builder)
	{
		// The comma is written only when the base reports that it wrote members, so the output
		// never starts with a stray separator.
		if (base.PrintMembers(builder))
		{
			builder.Append(", ");
		}

		builder.Append("DisciplineId");
		builder.Append(" = ");
		// The Id is turned into text through its own ToString before it is appended.
		builder.Append(DisciplineId.ToString());

		builder.Append(", ");
		builder.Append("Name");
		builder.Append(" = ");
		builder.Append(Name);

		builder.Append(", ");
		builder.Append("Color");
		builder.Append(" = ");
		builder.Append(Color);

		builder.Append(", ");
		builder.Append("Hours");
		builder.Append(" = ");
		builder.Append(Hours);

		builder.Append(", ");
		builder.Append("Amount");
		builder.Append(" = ");
		// Append(object) writes nothing for a null Amount and otherwise uses MoneyModel's
		// ToString.
		builder.Append(Amount);

		builder.Append(", ");
		builder.Append("Percentage");
		builder.Append(" = ");
		builder.Append(Percentage);

		builder.Append(", ");
		builder.Append("Description");
		builder.Append(" = ");
		builder.Append(Description);

		return true;
	}

	/// <summary>
	/// Amount takes part in hashing and equality through the MoneyModel's own comparer, so two
	/// amounts match only if that type says they do.
	/// </summary>
	public override int GetHashCode()
	{
		int disciplineIdHash = disciplineId!.GetHashCode();
		int nameHash = EqualityComparer<string?>.Default.GetHashCode(name!);
		int colorHash = EqualityComparer<string?>.Default.GetHashCode(color!);
		int hoursHash = EqualityComparer<string?>.Default.GetHashCode(hours!);
		int amountHash = EqualityComparer<MoneyModel?>.Default.GetHashCode(amount!);
		int percentageHash = EqualityComparer<string?>.Default.GetHashCode(percentage!);
		int descriptionHash = EqualityComparer<string?>.Default.GetHashCode(description!);
		// Each step multiplies the running value by -1521134295 and adds the next field's hash, so
		// the order of the terms matters. With a base hash of 0 and disciplineIdHash of 1, the
		// first step gives 0 * -1521134295 + 1 = 1.
		return ((((((base.GetHashCode() * -1521134295 + disciplineIdHash) * -1521134295 + nameHash) * -1521134295 + colorHash) * -1521134295 + hoursHash) * -1521134295 + amountHash) * -1521134295 + percentageHash) * -1521134295 + descriptionHash;
	}

	public virtual bool Equals(TeachingModel? other)
	{
		// Compares the base first, then every field in declaration order; keep this list aligned
		// with GetHashCode.
		return ((object)this == other) || (base.Equals((Model?)other) && EqualityComparer<Id>.Default.Equals(disciplineId, other.disciplineId) && EqualityComparer<string?>.Default.Equals(name, other.name) && EqualityComparer<string?>.Default.Equals(color, other.color) && EqualityComparer<string?>.Default.Equals(hours, other.hours) && EqualityComparer<MoneyModel?>.Default.Equals(amount, other.amount) && EqualityComparer<string?>.Default.Equals(percentage, other.percentage) && EqualityComparer<string?>.Default.Equals(description, other.description));
	}


	/// <summary>
	/// Leaves every field at its default: null strings, a null Amount and a default Id.
	/// </summary>
	public TeachingModel() : base()
	{

	}

	/// <summary>
	/// Copy constructor for "with" expressions; Amount is copied as a reference, not cloned.
	/// </summary>
	protected TeachingModel(TeachingModel original) : base(original)
	{
		// Any new field has to be added here as well as to Equals, GetHashCode and PrintMembers,
		// or a "with" copy will reset it.
		disciplineId = original.disciplineId;
		name = original.name;
		color = original.color;
		hours = original.hours;
		amount = original.amount;
		percentage = original.percentage;
		description = original.description;
	}

}
