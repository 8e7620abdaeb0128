/*
 * Nested form for the payment account details that AccountBookUpdateForm exposes as
 * PaystackDetails. It holds a business name, settlement bank, account number, and a contact email,
 * name and phone. Every property is read and written through the base Model's Get and Set by name,
 * so equality and hashing come only from Model. ToString and PrintMembers list the six values in
 * declaration order.
 */
using System;
using System.Linq;
using System.Text;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Finances;


/// <summary>
/// A view model to define details of an account
/// </summary>
[ViewType("account-book", Title ="", Icon ="")]
public record AccountDetailsUpdateForm : Model
{

	/// <summary>
	/// BusinessName, SettlementBank and AccountNumber share Sort 0, with ColSpans of 5, 4 and 3
	/// that add up to 12. The three contact fields share Sort 10 at ColSpan 4 each, which also adds
	/// up to 12.
	/// </summary>
	[Name("Business Name"), Field(ColSpan = 5, Sort = 0)]
	[Nullable]
	public string BusinessName
	{
		get => Get<string>(nameof(BusinessName));
		set => Set(value, nameof(BusinessName));
	}

	/// <summary>
	/// Uses a Longlist input fed from the /paystack/banks Lookup path. That path's organizationId
	/// value comes from a placeholder flagged required.
	/// </summary>
	[Name("Settlement Bank"), Field(ColSpan = 4, Sort = 0,
		Lookup = "/paystack/banks?organizationId={placeholder|required}", InputType = InputTypes.Longlist,
		ListOptions = "field>label/code>key")]
	[Nullable]
	public string SettlementBank
	{
		get => Get<string>(nameof(SettlementBank));
		set => Set(value, nameof(SettlementBank));
	}

	[Name("Account Number"), Field(ColSpan = 3, Sort = 0)]
	[Nullable]
	public string AccountNumber
	{
		get => Get<string>(nameof(AccountNumber));
		set => Set(value, nameof(AccountNumber));
	}

	[Name("Contact Email"), Field(ColSpan = 4, Sort = 10)]
	[Nullable]
	public string Email
	{
		get => Get<string>(nameof(Email));
		set => Set(value, nameof(Email));
	}

	[Name("Contact name"), Field(ColSpan = 4, Sort = 10)]
	[Nullable]
	public string Name
	{
		get => Get<string>(nameof(Name));
		set => Set(value, nameof(Name));
	}

	[Name("Contact phone"), Field(ColSpan = 4, Sort = 10)]
	[Nullable]
	public string Phone
	{
		get => Get<string>(nameof(Phone));
		set => Set(value, nameof(Phone));
	}

	public override string ToString()
	{
		var builder = new StringBuilder();
		builder.Append(nameof(AccountDetailsUpdateForm));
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

		builder.Append("BusinessName");
		builder.Append(" = ");
		builder.Append(BusinessName);

		builder.Append(", ");
		builder.Append("SettlementBank");
		builder.Append(" = ");
		builder.Append(SettlementBank);

		builder.Append(", ");
		builder.Append("AccountNumber");
		builder.Append(" = ");
		builder.Append(AccountNumber);

		builder.Append(", ");
		builder.Append("Email");
		builder.Append(" = ");
		builder.Append(Email);

		builder.Append(", ");
		builder.Append("Name");
		builder.Append(" = ");
		builder.Append(Name);

		builder.Append(", ");
		builder.Append("Phone");
		builder.Append(" = ");
		builder.Append(Phone);

		return true;
	}

	public override int GetHashCode()
		=> base.GetHashCode();

	public virtual bool Equals(AccountDetailsUpdateForm? other)
	{
		return ((object)this == other) || (base.Equals((Model?)other));
	}

	public AccountDetailsUpdateForm() : base()
	{
	}

	protected AccountDetailsUpdateForm(AccountDetailsUpdateForm original) : base(original)
	{
	}
}
