using galneTra.Platform.Standard.Models;
namespace galneTra.Platform.ViewModels.Security.Backups;

using Platform.Standard.Extensions;

using static Platform.Standard.Lang;

/// <summary>
/// Представляет модель политики резервного копирования
/// </summary>
public record BackupPolicyModel : Model
{
	// поля

	private DateTime _createdOn;

	// конструкторы

	/// <summary>
	/// Инициализирует новый экземпляр модели
	/// </summary>
	public BackupPolicyModel() : base()
	{
		// по умолчанию
	}

	/// <summary>
	/// Создаёт новый экземпляр, копируя переданный 
	/// </summary>
	/// <param name="original">Исходный объект, копию которого мы создаём</param>
	protected BackupPolicyModel(BackupPolicyModel original) : base(original)
	{
		// Only the creation date is copied here; the display name is not stored, so a copy always
		// gets a name derived from this date, the word at and the current culture.
		_createdOn = original._createdOn;
	}

	// свойства

	/// <summary>
	/// Возвращает локализованное для текущего языка имя
	/// </summary>
	public string Name => $"{CreatedOn.ToString("ddd dd MMM yy", Culture).Sentencize()} {at} {CreatedOn.ToString("HH:mm", Culture)}";

	/// <summary>
	/// Возвращает или устанавливает дату создания
	/// </summary>
	public DateTime CreatedOn { get => _createdOn; set => _createdOn = value; }
}
