/*
 * Read model for an account book. It inherits the name, description, payment details and
 * organization id of the create and update forms. It adds four capability flags, an optional
 * disabled time and a hidden IsMine flag. Each added value lives in a plain backing field, so
 * ToString, PrintMembers, GetHashCode, Equals and the copy constructor each extend the base
 * version field by field, in the same order. Because the chain runs through AccountBookCreateForm,
 * OrganizationId is also printed, compared and copied.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace galneTra.Academics.ViewModels.Finances;

/// <summary>
/// A view model to view a <see cref="IAccountBook"/>
/// </summary>
[ViewType("finances", Title ="AccountBookModel", Icon ="person_book")]
public record AccountBookModel : AccountBookCreateForm
{
	bool acceptsPayments;

	/// <summary>
	/// The four flags each take ColSpan 3, which fills one 12-column row. Their Sort values of 110
	/// to 140 place them after the inherited fields, which are sorted at 0, 20 and 30.
	/// </summary>
	[Name("Accepts payments"), Field(ColSpan = 3, Sort = 110, ShowName = false)]
	public bool AcceptsPayments
	{
		get => acceptsPayments;
		set => acceptsPayments = value;
	}

	bool acceptsInvoices;

	[Name("Accepts invoices"), Field(ColSpan = 3, Sort = 120, ShowName = false)]
	public bool AcceptsInvoices
	{
		get => acceptsInvoices;
		set => acceptsInvoices = value;
	}

	bool allowsTransfersIn;

	[Name("Allows transfers in"), Field(ColSpan = 3, Sort = 130, ShowName = false)]
	public bool AllowsTransfersIn
	{
		get => allowsTransfersIn;
		set => allowsTransfersIn = value;
	}

	bool allowsTransfersOut;

	[Name("Allows transfers out"), Field(ColSpan = 3, Sort = 140, ShowName = false)]
	public bool AllowsTransfersOut
	{
		get => allowsTransfersOut;
		set => allowsTransfersOut = value;
	}

	DateTime? disabledOn;

	/// <summary>
	/// Nullable, so a book with no value here prints nothing after "DisabledOn = " and adds 0 as
	/// this field's hash.
	/// </summary>
	[Field(Visible = false)]
	public DateTime? DisabledOn
	{
		get => disabledOn;
		set => disabledOn = value;
	}

	bool isMine;

	[Field(Visible = false)]
	public bool IsMine
	{
		get => isMine;
		set => isMine = value;
	}

	public override string ToString()
	{
		var builder = new StringBuilder();
		builder.Append(nameof(AccountBookModel));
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
		// Output continues the base text, for example "..., OrganizationId = 7, AcceptsPayments =
		// True, AcceptsInvoices = False, ...", with bools printed as True or False.
		if (base.PrintMembers(builder))
		{
			builder.Append(", ");
		}

		builder.Append("AcceptsPayments");
		builder.Append(" = ");
		builder.Append(AcceptsPayments);

		builder.Append(", ");
		builder.Append("AcceptsInvoices");
		builder.Append(" = ");
		builder.Append(AcceptsInvoices);

		builder.Append(", ");
		builder.Append("AllowsTransfersIn");
		builder.Append(" = ");
		builder.Append(AllowsTransfersIn);

		builder.Append(", ");
		builder.Append("AllowsTransfersOut");
		builder.Append(" = ");
		builder.Append(AllowsTransfersOut);

		builder.Append(", ");
		builder.Append("DisabledOn");
		builder.Append(" = ");
		builder.Append(DisabledOn);

		builder.Append(", ");
		builder.Append("IsMine");
		builder.Append(" = ");
		builder.Append(IsMine);

		return true;
	}

	public override int GetHashCode()
	{
		int acceptsPaymentsHash = EqualityComparer<bool?>.Default.GetHashCode(acceptsPayments!);
		int acceptsInvoicesHash = EqualityComparer<bool?>.Default.GetHashCode(acceptsInvoices!);
		int allowsTransfersInHash = EqualityComparer<bool?>.Default.GetHashCode(allowsTransfersIn!);
		int allowsTransfersOutHash = EqualityComparer<bool?>.Default.GetHashCode(allowsTransfersOut!);
		int disabledOnHash = EqualityComparer<DateTime?>.Default.GetHashCode(disabledOn!);
		int isMineHash = EqualityComparer<bool?>.Default.GetHashCode(isMine!);
		// Each field hash is folded in turn as running = running * -1521134295 + fieldHash,
		// starting from the AccountBookCreateForm hash. Reordering these steps changes the
		// resulting number, but equal models still produce equal hashes.
		return ((((((base.GetHashCode() * -1521134295 + acceptsPaymentsHash) * -1521134295 + acceptsInvoicesHash) * -1521134295 + allowsTransfersInHash) * -1521134295 + allowsTransfersOutHash) * -1521134295 + disabledOnHash) * -1521134295 + isMineHash);
	}

	public virtual bool Equals(AccountBookModel? other)
	{
		// Two models are equal when the base chain agrees and all six added fields match. A
		// reference-equal argument short-circuits to true before any field is read.
		return ((object)this == other) || ((((((((base.Equals((AccountBookCreateForm?)other)) && EqualityComparer<bool?>.Default.Equals(acceptsPayments!, other.acceptsPayments)) && EqualityComparer<bool?>.Default.Equals(acceptsInvoices!, other.acceptsInvoices)) && EqualityComparer<bool?>.Default.Equals(allowsTransfersIn!, other.allowsTransfersIn)) && EqualityComparer<bool?>.Default.Equals(allowsTransfersOut!, other.allowsTransfersOut)) && EqualityComparer<DateTime?>.Default.Equals(disabledOn!, other.disabledOn)) && EqualityComparer<bool?>.Default.Equals(isMine!, other.isMine)));
	}


	public AccountBookModel() : base()
	{

	}

	/// <summary>
	/// The base copies run first, so OrganizationId is already set when the six fields below are
	/// copied.
	/// </summary>
	protected AccountBookModel(AccountBookModel original) : base(original)
	{
		acceptsPayments = original.acceptsPayments;
		acceptsInvoices = original.acceptsInvoices;
		allowsTransfersIn = original.allowsTransfersIn;
		allowsTransfersOut = original.allowsTransfersOut;
		disabledOn = original.disabledOn;
		isMine = original.isMine;
	}

}
