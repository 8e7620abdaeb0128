using galneTra.Platform.Standard.Models;
namespace galneTra.Platform.ViewModels.Security.Auditing;

using Platform.Standard.Models.Entities;

/// <summary>
/// Представляет модель деталей записи транзакции
/// </summary>
public record DbObjectModel : Model
{
	// поля

	private string? _name;
	/// <summary>
	/// The fields are named differently from their properties: _name backs AssemblyName, _type
	/// backs TypeName and _property backs Name, so keep this mapping when renaming.
	/// </summary>
	private string? _type;
	private string? _property;
	private bool _isArray;
	private EntityKind _entity;
	/// <summary>
	/// Initial and Value are untyped so that any field type can be audited; the copy constructor
	/// shares these references, so a mutable value stays shared between copies.
	/// </summary>
	private object? _initial;
	private object? _value;
	/// <summary>
	/// Null leaves the listing position unset, which is distinct from an explicit zero.
	/// </summary>
	private int? _order;

	// конструкторы

	/// <summary>
	/// Инициализирует новый объект указанных значений
	/// </summary>
	public DbObjectModel() : base()
	{
		// по умолчанию
	}

	/// <summary>
	/// Создаёт новый экземпляр, копируя переданный 
	/// </summary>
	/// <param name="original">Исходный объект, копию которого мы создаём</param>
	protected DbObjectModel(DbObjectModel original) : base(original)
	{
		// Each backing field must be copied by hand here, so a field added without a line here
		// stays at its default in copies.
		_name = original._name;
		_type = original._type;
		_property = original._property;
		_isArray = original._isArray;
		_entity = original._entity;
		_initial = original._initial;
		_value = original._value;
		_order = original._order;
	}

	// свойства

	/// <summary>
	/// Возвращает или задаёт имя сборки, содержащей сущность
	/// </summary>
	public string? AssemblyName { get => _name; set => _name = value; }

	/// <summary>
	/// Возвращает или задаёт имя типа сущности
	/// </summary>
	public string? TypeName { get => _type; set => _type = value; }

	/// <summary>
	/// Возвращает или задаёт имя свойства
	/// </summary>
	public string? Name { get => _property; set => _property = value; }

	/// <summary>
	/// Содержит признак того, что свойство содержит массив значений
	/// </summary>
	public bool IsArray { get => _isArray; set => _isArray = value; }

	/// <summary>
	/// Возвращает или задаёт тип связанной сущности (null - нет связанной сущности)
	/// </summary>
	public EntityKind ReferencedEntity { get => _entity; set => _entity = value; }

	/// <summary>
	/// Возвращает или задаёт исходное значение
	/// </summary>
	public object? Initial { get => _initial; set => _initial = value; }

	/// <summary>
	/// Возвращает или задаёт итоговое значение
	/// </summary>
	public object? Value { get => _value; set => _value = value; }

	/// <summary>
	/// Определяет порядок сортировки полей в записи о событии
	/// </summary>
	public int? ListingOrder { get => _order; set => _order = value; }
}
