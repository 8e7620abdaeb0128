namespace galneTra.Platform.ViewModels.Security.Approvals;

using Platform.Standard.Models.Identifier;

using Shared.Operations;

/// <summary>
/// Представляет модель согласования
/// </summary>
public record ApprovalModel : ApprovalCreateForm
{
	// поля

	private DateTimeOffset? _approvedOn;
	/// <summary>
	/// ApprovedOn and ApprovedBy are null while the approval is still pending.
	/// </summary>
	private Id? _approvedBy;
	/// <summary>
	/// These properties hide the base Operation and Approver with nullable model types and their
	/// own fields; the base form fields still exist, so reading through a base reference returns
	/// different objects.
	/// </summary>
	private OperationModel? _operation;
	private OwnerModel? _approver;

	// конструкторы

	/// <summary>
	/// Инициализирует новый объект модели
	/// </summary>
	public ApprovalModel() : base()
	{
		// поля уже инициализированы вызывом бызового конструктора
	}

	/// <summary>
	/// Создаёт копию переданного экземпляра
	/// </summary>
	/// <param name="original">Исходный объект, копию которого мы создаём</param>
	protected ApprovalModel(ApprovalModel original) : base(original)
	{
		// Only the derived fields are copied here; the hidden base form fields are copied by the
		// base constructor and also stay shared by reference.
		_approvedOn = original._approvedOn;
		_approvedBy = original._approvedBy;
		_operation = original._operation;
		_approver = original._approver;
	}

	// свойства

	/// <summary>
	/// Возвращает или задаёт новые дату и время согласования
	/// </summary>
	public DateTimeOffset? ApprovedOn { get => _approvedOn; set { _approvedOn = value; } }

	/// <summary>
	/// Возвращает или задаёт код (идентификатор объекта API) согласовавшего лица
	/// </summary>
	public Id? ApprovedBy { get => _approvedBy; set { _approvedBy = value; } }

	/// <summary>
	/// Возвращает или задаёт модель согласуемой процедуры
	/// </summary>
	public OperationModel? Operation { get => _operation; set { _operation = value; } }

	/// <summary>
	/// Возвращает или задаёт модель согласующего
	/// </summary>
	public OwnerModel? Approver { get => _approver; set { _approver = value; } }
}
