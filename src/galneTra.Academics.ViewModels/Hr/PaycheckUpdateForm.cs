/*
 * Create-or-update form for a paycheck with a name, a description and a pay day. All three values
 * go through the base Model's Get and Set by property name, so Equals and GetHashCode defer
 * entirely to Model, and the copy constructor copies nothing itself. ToString and PrintMembers
 * print the three values after the base members.
 */
using System;
using System.Drawing;
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Hr;

/// <summary>
/// A view model to create or update a <see cref="IPaycheck"/>.
/// </summary>
[ViewType("hr", Title = "PaycheckUpdateForm", Icon = "description")]
public record PaycheckUpdateForm : Model, IHaveName, IHaveDescription
{
	[Name("Paycheck name"), Field(ContentType = typeof(string), ColSpan = 8, Sort = 0, Searches = "compound")]
	[Nullable, MaximumLength(32)]
	public string Name
	{
		get => Get<string>(nameof(Name));
		set => Set(value, nameof(Name));
	}

	[Name("Description"), Field(ContentType = typeof(string), ColSpan = 8, Sort = 10)]
	[Nullable]
	public string Description
	{
		get => Get<string>(nameof(Description));
		set => Set(value, nameof(Description));
	}

	/// <summary>
	/// PayDay is a non-nullable DateTime with no Nullable attribute. It is read with
	/// Get&lt;DateTime&gt; and shares Sort 0 with Name.
	/// </summary>
	[Name("Pay day"), Field(ColSpan = 3, Sort = 0)]
	public DateTime PayDay
	{
		get => Get<DateTime>(nameof(PayDay));
		set => Set(value, nameof(PayDay));
	}

	public override string ToString()
	{
		var builder = new StringBuilder();
		builder.Append(nameof(PaycheckUpdateForm));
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

		builder.Append(", ");
		builder.Append("PayDay");
		builder.Append(" = ");
		// Printed with the DateTime's default current-culture format.
		builder.Append(PayDay);

		return true;
	}

	public override int GetHashCode()
		=> base.GetHashCode();

	public virtual bool Equals(PaycheckUpdateForm? other)
	{
		return ((object)this == other) || (base.Equals((Model?)other));
	}

	public PaycheckUpdateForm() : base()
	{
	}

	protected PaycheckUpdateForm(PaycheckUpdateForm original) : base(original)
	{
	}

}
