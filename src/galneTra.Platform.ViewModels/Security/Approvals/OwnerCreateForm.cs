namespace galneTra.Platform.ViewModels.Security.Approvals;

/// <summary>
/// Описывает модель, которая может быть использована в качестве основы для создания учётных записей пользователей
/// </summary>
public record OwnerCreateForm : OwnerUpdateForm
{
	// конструкторы

	/// <summary>
	/// Инициализирует новый объект шаблона
	/// </summary>
	public OwnerCreateForm() : base() { /* по умолчанию */ }

	/// <summary>
	/// Инициализирует новый объект на основе переданного
	/// </summary>
	/// <param name="original">Исходный объект, копию которого мы создаём</param>
	protected OwnerCreateForm(OwnerCreateForm original) : base(original) { /* по умолчанию */ }
}
