/*
 * Extends the account-book update form with the owning organization's id, which its Field
 * attribute hides. ToString, PrintMembers, equality and hashing each run the base version first
 * and then add organizationId. The copy constructor, which record with-expressions use, copies
 * that one field after the base copy.
 */
using System.Collections.Generic;
using System.Text;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Finances;

/// <summary>
/// A view model to create an account book.
/// </summary>
[ViewType("finances", Title ="AccountBookCreateForm", Icon="person_book")]
public record AccountBookCreateForm : AccountBookUpdateForm
{
	long organizationId;

	[Field(Visible = false)]
	public long OrganizationId
	{
		get => organizationId;
		set => organizationId = value;
	}

	public override string ToString()
	{
		var builder = new StringBuilder();
		builder.Append(nameof(AccountBookCreateForm));
		builder.Append(" { ");

		// PrintMembers here always returns true, so a space always comes before the closing brace,
		// for example "AccountBookCreateForm { ..., OrganizationId = 7 }".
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

		builder.Append("OrganizationId");
		builder.Append(" = ");
		builder.Append(OrganizationId);

		return true;
	}

	/// <summary>
	/// Equal forms with the same organizationId give the same value, computed as baseHash *
	/// -1521134295 + hash(organizationId).
	/// </summary>
	public override int GetHashCode()
		=> base.GetHashCode() * -1521134295 + EqualityComparer<long?>.Default.GetHashCode(organizationId!);

	public virtual bool Equals(AccountBookCreateForm? other)
	{
		return ((object)this == other) || (base.Equals((AccountBookUpdateForm?)other)) && EqualityComparer<long?>.Default.Equals(organizationId!, other.organizationId);
	}


	public AccountBookCreateForm() : base()
	{

	}

	protected AccountBookCreateForm(AccountBookCreateForm original) : base(original)
	{
		organizationId = original.organizationId;
	}

}
