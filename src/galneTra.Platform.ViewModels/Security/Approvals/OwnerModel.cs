namespace galneTra.Platform.ViewModels.Security.Approvals;

/// <summary>
/// Представляет модель пользователя здания
/// </summary>
public record OwnerModel : OwnerCreateForm
{
	// конструкторы

	/// <summary>
	/// Инициализирует новый экземпляр модели
	/// </summary>
	public OwnerModel() : base()
	{
		// по умолчанию
	}

	/// <summary>
	/// Создаёт новый объект, копируя в него указанный
	/// </summary>
	/// <param name="original">Исходный объект, копию которого мы создаём</param>
	protected OwnerModel(OwnerModel original) : base(original)
	{
		// по умолчанию
	}
}
