/*
 * Create-or-update form for a salary with a name and a description. Unlike the Get/Set-backed
 * forms, both values sit in plain fields, so this record extends Model's equality, hashing,
 * printing and copying itself. Two forms are equal only when the Model base agrees and both
 * strings match, and the copy constructor carries both fields.
 */
using System.Collections.Generic;
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Hr;

/// <summary>
/// A view model to create or update a <see cref="ISalary"/>.
/// </summary>
[ViewType("hr", Title = "SalaryUpdateForm", Icon = "description")]
public record SalaryUpdateForm : Model, IHaveDescription
{
	string name;

	[Unified("Name", Category = "Identification", ColSpan = 8, Sort = 0, Searches = "compound")]
	[Nullable, MaximumLength(32)]
	public string Name
	{
		get => name;
		set => name = value;
	}

	string description;

	[Unified("Description", Category = "Identification", ColSpan = 8, Sort = 10)]
	[Nullable]
	public string Description
	{
		get => description;
		set => description = value;
	}

	public override string ToString()
	{
		var builder = new StringBuilder();
		builder.Append(nameof(SalaryUpdateForm));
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

		builder.Append("Name");
		builder.Append(" = ");
		builder.Append(Name);

		builder.Append(", ");
		builder.Append("Description");
		builder.Append(" = ");
		builder.Append(Description);

		return true;
	}

	public override int GetHashCode()
	{
		int nameHash = EqualityComparer<string?>.Default.GetHashCode(name!);
		int descriptionHash = EqualityComparer<string?>.Default.GetHashCode(description!);
		// Null strings hash to 0, so a form with neither value gives baseHash * -1521134295 *
		// -1521134295.
		return ((base.GetHashCode() * -1521134295 + nameHash) * -1521134295 + descriptionHash);
	}

	public virtual bool Equals(SalaryUpdateForm? other)
	{
		// String comparison is ordinal and case-sensitive, and two nulls count as equal.
		return ((object)this == other) || ((((base.Equals((Model?)other)) && EqualityComparer<string?>.Default.Equals(name, other.name)) && EqualityComparer<string?>.Default.Equals(description, other.description)));
	}


	public SalaryUpdateForm() : base()
	{

	}

	protected SalaryUpdateForm(SalaryUpdateForm original) : base(original)
	{
		name = original.name;
		description = original.description;
	}

}
