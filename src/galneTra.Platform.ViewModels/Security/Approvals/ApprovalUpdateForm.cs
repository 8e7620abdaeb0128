using galneTra.Platform.Standard.Models;
namespace galneTra.Platform.ViewModels.Security.Approvals;

/// <summary>
/// Представляет модель обновления согласования
/// </summary>
public record ApprovalUpdateForm : Model
{
	// свойства

	/// <summary>
	/// Возвращает или задаёт отображаемое имя
	/// </summary>
	public string? Name { get => Get<string?>(nameof(Name)); set => Set(value); }

	/// <summary>
	/// Возвращает или задаёт описание инициации
	/// </summary>
	public string? Description { get => Get<string?>(nameof(Description)); set => Set(value); }
}
