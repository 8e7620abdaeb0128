namespace galneTra.Platform.ViewModels.Security.Approvals;

using Platform.Standard.Models.Identifier;

using Shared.Operations.Forms;

/// <summary>
/// Представляет модель согласования
/// </summary>
public record ApprovalCreateForm : ApprovalUpdateForm
{
	// поля

	private Id _operationId;
	private Id _approverId;
	private OperationCreateForm _operation;
	private OwnerCreateForm _approver;

	// конструкторы

	/// <summary>
	/// Инициализирует новый объект модели
	/// </summary>
	public ApprovalCreateForm() : base()
	{
		// The nested forms start non-null so callers can fill them without checks; the base copy
		// constructor does not run this code, so copies keep the original's instances.
		_operation = new();
		_approver = new();
	}

	/// <summary>
	/// Создаёт копию переданного экземпляра
	/// </summary>
	/// <param name="original">Исходный объект, копию которого мы создаём</param>
	protected ApprovalCreateForm(ApprovalCreateForm original) : base(original)
	{
		// The nested forms are copied by reference, so changing Operation or Approver on a copy
		// also changes the original.
		_operationId = original._operationId;
		_approverId = original._approverId;
		_operation = original._operation;
		_approver = original._approver;
	}

	// свойства

	/// <summary>
	/// Возвращает или задаёт код (идентификатор объекта API) процедуры
	/// </summary>
	public Id OperationId { get => _operationId; set => _operationId = value; }

	/// <summary>
	/// Возвращает или задаёт код (идентификатор объекта API) согласующего лица
	/// </summary>
	public Id ApproverId { get => _approverId; set => _approverId = value; }

	/// <summary>
	/// Возвращает или задаёт данные процедуры
	/// </summary>
	public virtual OperationCreateForm Operation { get => _operation; set => _operation = value; }

	/// <summary>
	/// Возвращает или задаёт данные согласующего лица
	/// </summary>
	public virtual OwnerCreateForm Approver { get => _approver; set => _approver = value; }
}
