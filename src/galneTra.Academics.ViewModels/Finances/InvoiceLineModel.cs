/*
 * Records for invoice lines. The update form holds the name and description through the base
 * Model's Get and Set. The create form adds the owning invoice id, the unit cost, an optional
 * quantity and the amount, each in a plain field. InvoiceLineModel reuses the create form
 * unchanged.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Finances;

public record InvoiceLineUpdateForm : Model, IHaveDescription, IHaveName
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
}
public record InvoiceLineCreateForm : InvoiceLineUpdateForm
{
	private Id _InvoiceId;
	private MoneyModel _UnitCost;
	private int? _Quantity;
	/// <summary>
	/// Amount is stored exactly as set, and nothing here derives it from UnitCost and Quantity.
	/// Both are virtual, so a derived record can override them.
	/// </summary>
	private MoneyModel _Amount;

	// ---------------------------------------------------------------- InvoiceId
	public Id InvoiceId
	{
		get => _InvoiceId;
		set => _InvoiceId = value;
	}

	// ---------------------------------------------------------------- UnitCost
	public virtual MoneyModel UnitCost
	{
		get => _UnitCost;
		set => _UnitCost = value;
	}

	// ---------------------------------------------------------------- Quantity
	public int? Quantity
	{
		get => _Quantity;
		set => _Quantity = value;
	}

	// ---------------------------------------------------------------- Amount
	public virtual MoneyModel Amount
	{
		get => _Amount;
		set => _Amount = value;
	}
}
public record InvoiceLineModel : InvoiceLineCreateForm
{
}
