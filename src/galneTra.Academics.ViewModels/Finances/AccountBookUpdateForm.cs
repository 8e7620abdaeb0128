/*
 * Create-or-update form for an account book, holding a name, a description and nested payment
 * account details. Its three properties read and write through the base Model's Get and Set by
 * property name rather than through fields. As a result, its Equals and GetHashCode add nothing
 * beyond the Model base, and its copy constructor copies no fields of its own. Only ToString and
 * PrintMembers list the three values.
 */
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Finances;

/// <summary>
/// A view model to create or update an <see cref="IAccountBook"/>.
/// </summary>
[ViewType("finances", Title = "AccountBookUpdateForm", Icon = "person_book")]
public record AccountBookUpdateForm : Model, IHaveName, IHaveDescription
{

	/// <summary>
	/// Name is capped at 32 characters, and Description below at 64.
	/// </summary>
	[Name("Account book name"), Field(ContentType = typeof(string), ColSpan = 9, Sort = 0, Searches = "compound")]
	[Nullable, MaximumLength(32)]
	public string Name
	{
		get => Get<string>(nameof(Name));
		set => Set(value, nameof(Name));
	}

	[Field(ContentType = typeof(string), ColSpan = 9, Sort = 20, Searches = "trigram")]
	[Nullable, MaximumLength(64)]
	public string Description
	{
		get => Get<string>(nameof(Description));
		set => Set(value, nameof(Description));
	}

	[Name("Paystack details"), Field(ContentType = typeof(AccountDetailsUpdateForm), ColSpan = 12, Sort = 30)]
	[Nullable]
	public AccountDetailsUpdateForm PaystackDetails
	{
		// The new() argument is evaluated on every read, so each getter call constructs an
		// AccountDetailsUpdateForm whether or not Get uses it.
		get => Get<AccountDetailsUpdateForm>(nameof(PaystackDetails), new());
		set => Set(value, nameof(PaystackDetails));
	}

	public override string ToString()
	{
		var builder = new StringBuilder();
		builder.Append(nameof(AccountBookUpdateForm));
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
		builder.Append("PaystackDetails");
		builder.Append(" = ");
		builder.Append(PaystackDetails);

		return true;
	}

	public override int GetHashCode()
		=> base.GetHashCode();

	public virtual bool Equals(AccountBookUpdateForm? other)
	{
		return ((object)this == other) || (base.Equals((Model?)other));
	}

	public AccountBookUpdateForm() : base()
	{
	}

	protected AccountBookUpdateForm(AccountBookUpdateForm original) : base(original)
	{

	}
}
