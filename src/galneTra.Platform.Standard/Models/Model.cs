/*
 * Defines the abstract base record for models. Action, CanRead, CanWrite, Id and Number are kept
 * in a shared name-keyed dictionary through Get and Set, which raise PropertyChanged, while the
 * audit fields live in plain fields. Reset takes a deep JSON snapshot of the current state, and
 * GetDiff later compares that snapshot with the live record to build a JSON patch, so Reset must
 * run before GetDiff. Equality, hashing and ordering all go through Id; validation is handed to an
 * optional validator.
 */
using Newtonsoft.Json;

namespace galneTra.Platform.Standard.Models
{
	using Constructs.Algo;
	using Definition.Shared;
	using Entities;
	using Identifier;
	using Microsoft.AspNetCore.JsonPatch;
	using Newtonsoft.Json;
	using Processing;
	using Standard.Validation.Definition;
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.Diagnostics.CodeAnalysis;
	using System.Numerics;
	using System.Runtime.CompilerServices;
	using System.Text;
	using System.Text.Json.Serialization;
	using System.Xml.Schema;
	using System.Xml.Serialization;
	using Swashbuckle.AspNetCore.Annotations;
	using JsonIgnoreAttribute = System.Text.Json.Serialization.JsonIgnoreAttribute;


	[ExcludeFromCodeCoverage]
	public abstract record Model
		: IPermission
		, INotifyPropertyChanged
		, IValidatableObject
		, IEqualityComparer<Model>
		, IEqualityOperators<Model, Model, bool>
		, IDisposable
		, IComparable
		, IComparable<Model>
		, IHaveId<Id>
		, IHaveNumber
	{
		/// <summary>
		/// Backing store for the dictionary-backed properties, keyed by the property name that
		/// CallerMemberName supplies to Get and Set.
		/// </summary>
		private readonly ConcurrentDictionary<string, object> _values;
		private Id _createdBy;
		private string _createdByName;
		private DateTime _createdOn;
		private Id _editedBy;
		private string _editedByName;
		private DateTime _editedOn;
		private DateTime? _deletedOn;
		private Id? _deletedBy;
		/// <summary>
		/// Used by Validate; when it is null, Validate reports no errors.
		/// </summary>
		protected internal IModelValidator Validator;
		/// <summary>
		/// Snapshot written by Reset and read by GetDiff as the "before" state.
		/// </summary>
		private Model _initial;

		protected virtual Type EqualityContract => typeof(Model);

		/// <summary>
		/// True until a Get or Set stores a value; reading a getter that has a non-null default
		/// makes it false.
		/// </summary>
		public bool IsEmpty => _values.IsEmpty;

		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
		[SwaggerIgnore]
		public EntityAction Action
		{
			// The first read of an unset Action stores the default, provided it is not null.
			get => Get(defaultValue: EntityAction.Default);
			set => Set(value);
		}

		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
		[SwaggerIgnore]
		public virtual bool CanRead
		{
			get => Get(defaultValue: false);
			set => Set(value);
		}

		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
		[SwaggerIgnore]
		public virtual bool CanWrite
		{
			get => Get(defaultValue: false);
			set => Set(value);
		}

		public Model Reset()
		{
			// TypeNameHandling.All writes type names into the JSON, so the untyped
			// DeserializeObject below can rebuild the concrete derived record rather than a plain
			// JSON object; NullValueHandling.Ignore leaves null members out of the snapshot.
			var settings = new JsonSerializerSettings
			{
				TypeNameHandling = TypeNameHandling.All,
				NullValueHandling = NullValueHandling.Ignore,
			};

			string json = JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented, settings);
			object obj = JsonConvert.DeserializeObject(json, settings);
			// If the rebuilt object is not a Model, _initial ends up null and GetDiff will throw.
			_initial = obj as Model;
			return this;
		}

		public IJsonPatchDocument GetDiff(System.Text.Json.JsonSerializerOptions options)
		{
			if (_initial == null)
			{
				System.Diagnostics.Debugger.Break();
				throw new ArgumentNullException(".Reset() must be called before calling GetDiff.");
			}

			// The snapshot goes in first and the live record second, so the patch describes the
			// change from the Reset state to now.
			var differ = new Differ<Model>(options, Lang.Culture);
			return differ.Build(_initial, this);
		}

		protected TProperty Get<TProperty>([CallerMemberName] string propertyName = null, TProperty defaultValue = default)
		{
			if (_values == null)
			{
				return default;
			}
			
			// A stored null is handled the same as a missing key.
			if (_values.TryGetValue(propertyName, out var value) && value is not null)
			{
				if (value is TProperty t)
				{
					return t;
				}

				// Covers a DateTime property that was stored as a DateTimeOffset; it comes back
				// converted to local time. Any other type mismatch returns defaultValue without
				// storing it.
				if (value is DateTimeOffset dto)
				{
					if (typeof(TProperty) == typeof(DateTime))
					{
						return (TProperty)(object)dto.LocalDateTime;
					}
				}

				return defaultValue;
			}

			// For a value type the boxed default is never null, so the first read of a bool getter
			// stores false and raises PropertyChanged. A null string default stores nothing.
			if (defaultValue != null)
			{
				_values[propertyName] = defaultValue;
				OnPropertyChanged(propertyName);
				return defaultValue;
			}

			return default;
		}

		protected void Set<TProperty>(TProperty value, [CallerMemberName] string propertyName = null)
		{
			if (_values == null)
			{
				return;
			}

			if (_values.TryGetValue(propertyName ?? throw new ArgumentNullException(nameof(propertyName)), out var oldValue))
			{
				// An old value of another type counts as default(TProperty), so setting the
				// default over it changes nothing and raises no event.
				if (EqualityComparer<TProperty>.Default.Equals(oldValue is TProperty t ? t : default, value))
				{ 
					return;
				}
			}

			// The value is stored and the event raised only when it is new or different, so
			// setting an equal value again stays silent.
			_values[propertyName] = value;
			OnPropertyChanged(propertyName);
		}

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#region Entity framework hidden properties

		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
		[SwaggerIgnore]
		public virtual Id Id
		{
			get => Get<Id>();
			set => Set(value);
		}

		[SwaggerIgnore]
		public string Number
		{
			// default(string) is null, so reading an unset Number returns null and stores nothing.
			get => Get(defaultValue: default(string));
			set => Set(value);
		}

		[JsonIgnore(Condition = JsonIgnoreCondition.Always)]
		[SwaggerIgnore]
		public Id CreatedBy
		{
			get => _createdBy;
			set => _createdBy = value;
		}

		[SwaggerIgnore]
		public string CreatedByName { get => _createdByName; set => _createdByName = value; }

		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
		[SwaggerIgnore]
		public virtual DateTime CreatedOn
		{
			get => _createdOn;
			set => _createdOn = value;
		}

		[JsonIgnore(Condition = JsonIgnoreCondition.Always)]
		[SwaggerIgnore]
		public Id EditedBy
		{
			get => _editedBy;
			set => _editedBy = value;
		}

		[SwaggerIgnore]
		public string EditedByName { get => _editedByName; set => _editedByName = value; }

		[JsonIgnore(Condition = JsonIgnoreCondition.Always)]
		[SwaggerIgnore]
		public DateTime EditedOn
		{
			get => _editedOn;
			set => _editedOn = value;
		}

		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
		[SwaggerIgnore]
		public DateTime? DeletedOn
		{
			get => _deletedOn;
			set => _deletedOn = value;
		}

		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
		[SwaggerIgnore]
		public Id? DeletedBy
		{
			get => _deletedBy;
			set => _deletedBy = value;
		}

		#endregion End of entity framework hidden properties

		#region Entity framework implementation

		public void Dispose()
		{
		}
		public virtual bool IsValid => true;

		public int CompareTo(object obj)
		{
			if (obj is IHaveId haveId)
			{
				// Any record with an empty Id sorts before the other object, and an object that is
				// not IHaveId throws NotSupportedException.
				return Id.IsEmpty ? -1 : Id.CompareTo(haveId.Id);
			}

			throw new NotSupportedException();
		}

		/// <summary>
		/// A null other sorts after this record; an empty Id sorts after a non-empty one, and two
		/// empty Ids compare equal.
		/// </summary>
		public int CompareTo(Model other)
		{
			if (other == null)
			{
				return -1;
			}

			if (other.Id.IsEmpty)
			{
				return Id.IsEmpty ? 0 : -1;
			}

			if (Id.IsEmpty)
			{
				return 1;
			}

			return Id.CompareTo(other.Id);
		}


		public virtual bool Equals(Model obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// A record with an empty Id equals only itself as the same reference, never another
			// record.
			if (obj == null || obj.Id.IsEmpty)
			{
				return false;
			}

			return obj.Id == Id;
		}

		public override int GetHashCode()
		{
			// The hash follows Id, so records that Equals treats as the same share a hash, and
			// changing Id changes the hash.
			return Id.GetHashCode();
		}

		public bool Equals(Model x, Model y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			if (x is null || y is null)
			{
				return false;
			}

			// Two distinct records that both have empty Ids are unequal, which matches the
			// instance Equals.
			if (x.Id.IsEmpty && y.Id.IsEmpty)
			{
				return false;
			}

			return x.Id.Equals(y.Id);
		}

		public int GetHashCode(Model obj)
		{
			return obj.Id.GetHashCode();
		}

		#endregion End of entity framework implementation

		#region Validation

		public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext = null)
		{
			// The validationContext argument is not used.
			return Validator?.Validate(this) ?? Array.Empty<ValidationResult>();
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Model");
			stringBuilder.Append(" { ");
			// This PrintMembers always returns true, so the output is "Model { ... }" with a space
			// before the closing brace.
			if (PrintMembers(stringBuilder))
			{
				stringBuilder.Append(' ');
			}
			stringBuilder.Append('}');
			return stringBuilder.ToString();
		}

		protected virtual bool PrintMembers(StringBuilder builder)
		{
			// Throws InsufficientExecutionStackException instead of overflowing the stack when the
			// printing recurses too deep.
			System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
			builder.Append("IsEmpty = ");
			builder.Append(IsEmpty.ToString());
			builder.Append(", Action = ");
			// Reading Action, CanRead and CanWrite goes through Get, so printing an unset record
			// can store their defaults and raise PropertyChanged.
			builder.Append(Action.ToString());
			builder.Append(", CanRead = ");
			builder.Append(CanRead.ToString());
			builder.Append(", CanWrite = ");
			builder.Append(CanWrite.ToString());
			builder.Append(", Id = ");
			builder.Append(Id.ToString());
			builder.Append(", Number = ");
			builder.Append(Number);
			builder.Append(", CreatedBy = ");
			builder.Append(CreatedBy.ToString());
			builder.Append(", CreatedByName = ");
			builder.Append(CreatedByName);
			builder.Append(", CreatedOn = ");
			builder.Append(CreatedOn.ToString());
			builder.Append(", EditedBy = ");
			builder.Append(EditedBy.ToString());
			builder.Append(", EditedByName = ");
			builder.Append(EditedByName);
			builder.Append(", EditedOn = ");
			builder.Append(EditedOn.ToString());
			builder.Append(", DeletedOn = ");
			builder.Append(DeletedOn.ToString());
			builder.Append(", DeletedBy = ");
			builder.Append(DeletedBy.ToString());
			builder.Append(", IsValid = ");
			builder.Append(IsValid.ToString());
			return true;
		}

		#endregion

		/// <summary>
		/// The copy constructor copies the _values dictionary, so a `with` copy and its source
		/// keep separate Get/Set values; the audit fields are copied by value.
		/// </summary>
		protected Model(Model original)
		{
			_values = new ConcurrentDictionary<string, object>(original._values);
			// The copy shares the original's event subscribers, so handlers attached to the
			// original also receive changes made on the copy.
			PropertyChanged = original.PropertyChanged;
			_createdBy = original._createdBy;
			_createdByName = original._createdByName;
			_createdOn = original._createdOn;
			_editedBy = original._editedBy;
			_editedByName = original._editedByName;
			_editedOn = original._editedOn;
			_deletedOn = original._deletedOn;
			_deletedBy = original._deletedBy;
			Validator = original.Validator;
			// The copy shares the same snapshot object, so GetDiff on the copy compares against
			// the state captured by the original's last Reset.
			_initial = original._initial;
		}

		protected Model()
		{
			_values = new ConcurrentDictionary<string, object>();
		}
	}

}
