/*
 * Model of a specialty tied to a discipline by a hidden DisciplineId. It also holds a full name,
 * weight, color, description, module and an IsSpecialty flag. Each value is a plain backing field.
 * ToString, PrintMembers, GetHashCode, Equals and the copy constructor all walk the seven fields
 * in the same declaration order on top of the Model base. Display metadata comes from Unified
 * attributes, which group the fields under the Identification and Settings categories.
 */
using System.Collections.Generic;
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Hr;

[ViewType("hr", Title = "Specialty", Icon = "account_tree")]
public record SpecialtyModel : Model
{
	Id disciplineId;

	[Field(Visible = false)]
	public Id DisciplineId
	{
		get => disciplineId;
		set => disciplineId = value;
	}

	string fullName;

	[Unified("Name", Category = "Identification", ColSpan = 8, Sort = 0, Searches = "compound")]
	[Nullable]
	public string FullName
	{
		get => fullName;
		set => fullName = value;
	}

	int weight;

	/// <summary>
	/// Weight and Color declare default values of "0" and "#000000" in their attributes. The fields
	/// themselves start at 0 and null until set.
	/// </summary>
	[Unified("Weight", Category = "Identification", ColSpan = 4, Sort = 10, DataType = DataType.Number, DefaultValue = "0")]
	public int Weight
	{
		get => weight;
		set => weight = value;
	}

	string color;

	[Unified("Color", Category = "Identification", ColSpan = 4, Sort = 20, DataType = DataType.Color, DefaultValue = "#000000")]
	[Nullable]
	public string Color
	{
		get => color;
		set => color = value;
	}

	string description;

	/// <summary>
	/// Description is limited to 32 characters and uses a multiline text data type.
	/// </summary>
	[Unified("Description", Category = "Identification", ColSpan = 8, DataType = DataType.MultilineText, Sort = 30)]
	[Nullable]
	[MaximumLength(32)]
	public string Description
	{
		get => description;
		set => description = value;
	}

	string module;

	[Unified("Module", Category = "Identification", ColSpan = 4, Sort = 40, Searches = "compound")]
	[Nullable]
	public string Module
	{
		get => module;
		set => module = value;
	}

	bool isSpecialty;

	[Unified("Is Specialty", Category = "Settings", ColSpan = 4, Sort = 80)]
	public bool IsSpecialty
	{
		get => isSpecialty;
		set => isSpecialty = value;
	}

	public override string ToString()
	{
		var builder = new StringBuilder();
		builder.Append(nameof(SpecialtyModel));
		builder.Append(" { ");

		if (PrintMembers(builder))
		{
			builder.Append(' ');
		}

		builder.Append('}');
		return builder.ToString();
	}

	protected override bool PrintMembers(StringBuilder builder)
	{
		if (base.PrintMembers(builder))
		{
			builder.Append(", ");
		}

		builder.Append("DisciplineId");
		builder.Append(" = ");
		// DisciplineId is converted with ToString explicitly. The other values go through
		// StringBuilder's overloads, so a null string appends nothing.
		builder.Append(DisciplineId.ToString());

		builder.Append(", ");
		builder.Append("FullName");
		builder.Append(" = ");
		builder.Append(FullName);

		builder.Append(", ");
		builder.Append("Weight");
		builder.Append(" = ");
		builder.Append(Weight);

		builder.Append(", ");
		builder.Append("Color");
		builder.Append(" = ");
		builder.Append(Color);

		builder.Append(", ");
		builder.Append("Description");
		builder.Append(" = ");
		builder.Append(Description);

		builder.Append(", ");
		builder.Append("Module");
		builder.Append(" = ");
		builder.Append(Module);

		builder.Append(", ");
		builder.Append("IsSpecialty");
		builder.Append(" = ");
		builder.Append(IsSpecialty);

		return true;
	}

	public override int GetHashCode()
	{
		// Calls GetHashCode on disciplineId directly. The other fields go through EqualityComparer
		// defaults, where a null string contributes 0.
		int disciplineIdHash = disciplineId!.GetHashCode();
		int fullNameHash = EqualityComparer<string?>.Default.GetHashCode(fullName!);
		int weightHash = EqualityComparer<int>.Default.GetHashCode(weight!);
		int colorHash = EqualityComparer<string?>.Default.GetHashCode(color!);
		int descriptionHash = EqualityComparer<string?>.Default.GetHashCode(description!);
		int moduleHash = EqualityComparer<string?>.Default.GetHashCode(module!);
		int isSpecialtyHash = EqualityComparer<bool>.Default.GetHashCode(isSpecialty!);
		// Seven fold steps follow the base hash, each computing running = running * -1521134295 +
		// fieldHash, in declaration order from DisciplineId to IsSpecialty.
		return ((((((base.GetHashCode() * -1521134295 + disciplineIdHash) * -1521134295 + fullNameHash) * -1521134295 + weightHash) * -1521134295 + colorHash) * -1521134295 + descriptionHash) * -1521134295 + moduleHash) * -1521134295 + isSpecialtyHash;
	}

	public virtual bool Equals(SpecialtyModel? other)
	{
		// Reference equality short-circuits. Otherwise the Model base and all seven fields must
		// match, with strings compared ordinally and DisciplineId compared through the default Id
		// comparer.
		return ((object)this == other) || (base.Equals((Model?)other) && EqualityComparer<Id>.Default.Equals(disciplineId, other.disciplineId) && EqualityComparer<string?>.Default.Equals(fullName, other.fullName) && EqualityComparer<int>.Default.Equals(weight, other.weight) && EqualityComparer<string?>.Default.Equals(color, other.color) && EqualityComparer<string?>.Default.Equals(description, other.description) && EqualityComparer<string?>.Default.Equals(module, other.module) && EqualityComparer<bool>.Default.Equals(isSpecialty, other.isSpecialty));
	}


	public SpecialtyModel() : base()
	{

	}

	/// <summary>
	/// Used by record with-expressions. It copies all seven fields after the Model base copy.
	/// </summary>
	protected SpecialtyModel(SpecialtyModel original) : base(original)
	{
		disciplineId = original.disciplineId;
		fullName = original.fullName;
		weight = original.weight;
		color = original.color;
		description = original.description;
		module = original.module;
		isSpecialty = original.isSpecialty;
	}

}
