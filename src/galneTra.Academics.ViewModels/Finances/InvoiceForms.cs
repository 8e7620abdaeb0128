/*
 * Form records for editing and creating invoices. The update form carries the editable text, the
 * amount and an optional due date. The create form adds the account book, an optional payment plan
 * link and the amount paid. It also derives AmountDue on each read from DueOn, Amount and
 * AmountPaid, treating a missing Amount or AmountPaid as MoneyModel.Zero.
 */
using System;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Finances;

/// <summary>
/// These five properties are read and written through the base Model's Get and Set, while
/// InvoiceCreateForm's additions use private fields.
/// </summary>
public record InvoiceUpdateForm : Model, IHaveDescription, IHaveName
{
	// ---------------------------------------------------------------- Name
	public string Name
	{
		get => Get<string>();
		set => Set(value);
	}

	// ---------------------------------------------------------------- Description
	public string Description
	{
		get => Get<string>();
		set => Set(value);
	}

	// ---------------------------------------------------------------- Footer
	public string Footer
	{
		get => Get<string>();
		set => Set(value);
	}

	// ---------------------------------------------------------------- Amount
	public MoneyModel Amount
	{
		get => Get<MoneyModel>();
		set => Set(value);
	}

	// ---------------------------------------------------------------- DueOn
	public DateTime? DueOn
	{
		// AmountDue compares this DateTime with DateTimeOffset.UtcNow, so a value whose Kind is
		// not Utc is read as local time.
		get => Get<DateTime?>();
		set => Set(value);
	}
}
public record InvoiceCreateForm : InvoiceUpdateForm
{
	private Id _AccountBookId;
	private Id? _PaymentPlanId;
	/// <summary>
	/// In AmountDue, the owed part is zero while DueOn is set and not yet passed; otherwise it is
	/// Amount. AmountPaid is then subtracted. For Amount 100, AmountPaid 30 and DueOn yesterday,
	/// the result is 100 − 30 = 70, and a null DueOn gives the same 70.
	/// </summary>
	private MoneyModel _AmountPaid;

	// ---------------------------------------------------------------- AccountBook
	public Id AccountBookId
	{
		get => _AccountBookId;
		set => _AccountBookId = value;
	}

	// ---------------------------------------------------------------- PaymentPlanId
	public Id? PaymentPlanId
	{
		get => _PaymentPlanId;
		set => _PaymentPlanId = value;
	}

	// ---------------------------------------------------------------- AmountPaid
	/// <summary>
	///		Amount that has been paid,
	///		or being added to the payment.
	/// </summary>
	public MoneyModel AmountPaid
	{
		get => _AmountPaid;
		set => _AmountPaid = value;
	}

	// ---------------------------------------------------------------- AmountDue
	/// <summary>
	///		Amount expected to be paid
	///		when duedate is reached.
	/// </summary>
	public MoneyModel AmountDue => (DueOn is not null && DueOn >= DateTimeOffset.UtcNow ? MoneyModel.Zero : 
									Amount ?? MoneyModel.Zero) - (AmountPaid ?? MoneyModel.Zero);
}
