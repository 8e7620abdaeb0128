using galneTra.Platform.Standard.Models;
namespace galneTra.Platform.ViewModels.Security.Approvals;

using Platform.Standard.Models.Identifier;

/// <summary>
/// Описывает модель, которая может быть использована в качестве основы для создания учётных записей пользователей
/// </summary>
public record OwnerUpdateForm : Model
{
	// свойства

	/// <summary>
	/// Возвращает или задаёт номер учреждения, в котором работает (при необходимости)
	/// </summary>
	public long? OrganizationId { get => Get<long?>(nameof(OrganizationId)); set => Set(value); }

	/// <summary>
	/// Возвращает или задаёт номер учётнной записи
	/// </summary>
	public long? AccountId { get => Get<long?>(nameof(AccountId)); set => Set(value); }
}
