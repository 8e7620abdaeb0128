/*
 * Represents an entity kind as a name compared without regard to case, and keeps a process-wide
 * registry that maps CLR entity types and kinds to EntityDefinition objects. The type index is
 * built lazily from the types registered under the Entities category. Building it also fills the
 * kind index as each default definition is created, so kind lookups force the type index to build
 * first. Add registers or overrides definitions, and Define walks parent links to the topmost
 * definition. Companion converters, JSON serializers, a model binder and an equality comparer let
 * a kind travel as a plain string through MVC binding, TypeConverter and both JSON libraries.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Security.Definition;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Routing;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace galneTra.Platform.Standard.Models.Entities;


/// <summary>
/// A kind wraps a single name, and equality, hashing and the ordering operators ignore case using
/// the invariant culture, so "account" and "Account" are the same kind and share one entry in the
/// kind index. Any string converts implicitly into a kind without any check against the registry.
/// </summary>
[TypeConverter(typeof(EntityKindConverter))]
[Newtonsoft.Json.JsonConverter(typeof(NewtonsoftEntityKindConverter))]
[System.Text.Json.Serialization.JsonConverter(typeof(EntityKindSerializer))]
[ModelBinder(BinderType = typeof(EntityKindBinder))]
[DebuggerDisplay("{_name}")]
public class EntityKind : IComparisonOperators<EntityKind, EntityKind, bool>, IEqualityOperators<EntityKind, EntityKind, bool>, IComparable<EntityKind>, IComparable, IEquatable<EntityKind>, IEqualityComparer<EntityKind>, IParsable<EntityKind>
{
    /// <summary>
    /// Lets a kind be used directly as a condition: it is true when the reference is not null, and
    /// operator false below is its exact opposite.
    /// </summary>
    public static bool operator true(EntityKind entityKind)
    {
        return entityKind != null;
    }
    /// <summary>
    /// Delegates to == so inequality follows the same case-insensitive rule.
    /// </summary>
    public static bool operator !=(EntityKind left, EntityKind right)
    {
        return !(left == right);
    }
    /// <summary>
    /// The ordering operators compare names ignoring case, consistent with equality; a null kind
    /// sorts before any instance.
    /// </summary>
    public static bool operator <(EntityKind left, EntityKind right)
    {
        return string.Compare(left, right, StringComparison.InvariantCultureIgnoreCase) < 0;
    }
    public static bool operator >(EntityKind left, EntityKind right)
    {
        return string.Compare(left, right, StringComparison.InvariantCultureIgnoreCase) > 0;
    }
    public static bool operator <=(EntityKind left, EntityKind right)
    {
        return string.Compare(left, right, StringComparison.InvariantCultureIgnoreCase) <= 0;
    }
    public static bool operator >=(EntityKind left, EntityKind right)
    {
        return string.Compare(left, right, StringComparison.InvariantCultureIgnoreCase) >= 0;
    }
    public static bool operator false(EntityKind entityKind) => entityKind == null;
    /// <summary>
    /// Can be null, since the constructor and the implicit conversions accept null; hashing maps a
    /// null name to 0.
    /// </summary>
    private readonly string _name;
    /// <summary>
    /// Category name passed to TypesRegistry to select which types seed the type index.
    /// </summary>
    private const string _entityCategory = "Entities";
    #region Entities
    /// <summary>
    /// Each constant's value is its own identifier, and because equality ignores case, a kind built
    /// from any casing of that text equals it. Display attributes supply names from Lang for some
    /// of them.
    /// </summary>
    public const string Default = nameof(Default);

    [Display(Name = nameof(Lang.Account), ResourceType = typeof(Lang))]
    public const string Account = nameof(Account);
    public const string Staff = nameof(Staff);
    public const string Team = nameof(Team);

    public const string DateSpan = nameof(DateSpan);
    [Display(Name = nameof(Lang.AuditTrail), ResourceType = typeof(Lang))]
    public const string AuditTrail = nameof(AuditTrail);
    public const string TimeRange = nameof(TimeRange);
    public const string Notification = nameof(Notification);
    public const string NotificationReport = nameof(NotificationReport);
    public const string NotificationSetting = nameof(NotificationSetting);
    public const string Money = nameof(Money);

    [Display(Name = nameof(Lang.FileEntry), ResourceType = typeof(Lang))]
    public const string FileEntry = nameof(FileEntry);

    [Display(Name = nameof(Lang.Membership), ResourceType = typeof(Lang))]
    public const string Membership = nameof(Membership);
    [Display(Name = nameof(Lang.Chat), ResourceType = typeof(Lang))]
    public const string Chat = nameof(Chat);
    [Display(Name = nameof(Lang.Message), ResourceType = typeof(Lang))]
    public const string Message = nameof(Message);
    [Display(Name = nameof(Lang.BackgroundJob), ResourceType = typeof(Lang))]
    public const string BackgroundJob = nameof(BackgroundJob);
    [Display(Name = nameof(Lang.TaskJob), ResourceType = typeof(Lang))]
    public const string TaskJob = nameof(TaskJob);
    public const string ServiceProvider = nameof(ServiceProvider);
    public const string NewsletterSubscriber = nameof(NewsletterSubscriber);
    public const string Availability = nameof(Availability);
    public const string RRule = nameof(RRule);
    [Display(Name = nameof(Lang.Permission), ResourceType = typeof(Lang))]
    public const string Permission = nameof(Permission);

    public const string Preference = nameof(Preference);
    public const string UserAuthSetting = nameof(UserAuthSetting);
    public const string ConfigItem = nameof(ConfigItem);
    public const string CultureSetting = nameof(CultureSetting);
    public const string CulturePreference = nameof(CulturePreference);
    public const string FileShare = nameof(FileShare);
    public const string Address = nameof(Address);
    public const string Entity = nameof(Entity);
    public const string Search = nameof(Search);

    public const string Hierarchical = nameof(Hierarchical);
    public const string Operation = nameof(Operation);
    public const string Organization = nameof(Organization);

    #region Delivery

    [Display(Name = nameof(Lang.DeliveryItem), Description = nameof(Lang.Sms___Emails), ResourceType = typeof(Lang))]
    public const string DeliveryItem = nameof(DeliveryItem);

    [Display(Name = nameof(Lang.Delivery), Description = nameof(Lang.Sms___Emails), ResourceType = typeof(Lang))]
    public const string Delivery = nameof(Delivery);
    [Display(Name = "Sms", Description = nameof(Lang.Sms_Delivery), ResourceType = typeof(Lang))]
    public const string SmsDelivery = nameof(SmsDelivery);

    public const string SmsProvider = nameof(SmsProvider);
    [Display(Name = "Email", Description = nameof(Lang.Email_Delivery), ResourceType = typeof(Lang))]
    public const string EmailDelivery = nameof(EmailDelivery);

    public const string EmailProvider = nameof(EmailProvider);
    #endregion    

    [Display(Name = nameof(Lang.BackupPolicy), ResourceType = typeof(Lang))]
    public const string BackupPolicy = nameof(BackupPolicy);

    [Display(Description = nameof(Lang.OrganizationSpace), ResourceType = typeof(Lang))]
    public const string OrganizationModule = nameof(OrganizationModule);

    [Display(Description = nameof(Lang.Platform), ResourceType = typeof(Lang))]
    public const string PlatformModule = nameof(PlatformModule);

    #endregion

    /// <summary>
    /// Stores the name as given, with no validation or registry lookup; identity is decided only by
    /// the name.
    /// </summary>
    public EntityKind(string name)
    {
        _name = name;
    }

    /// <summary>
    /// Built on first access: every type registered under the Entities category gets a default
    /// definition, and GetDefault also writes each one into _kindsIndex as a side effect.
    /// </summary>
    private static readonly Lazy<ConcurrentDictionary<Type, EntityDefinition>> _typesIndex = new(() =>
            new ConcurrentDictionary<Type, EntityDefinition>(
                TypesRegistry.GetTypes(_entityCategory).Select(type => new KeyValuePair<Type, EntityDefinition>(type, GetDefault(type)))));
    /// <summary>
    /// Keyed through EntityKindComparer so lookups ignore name case; filled by GetDefault, Get and
    /// Add rather than up front.
    /// </summary>
    private static readonly ConcurrentDictionary<EntityKind, EntityDefinition> _kindsIndex = new(comparer: EntityKindComparer.Instance);

    private static ConcurrentDictionary<Type, EntityDefinition> _types => _typesIndex.Value;

    /// <summary>
    /// Lookup order is the exact type, then its direct base type, then the result of Unwrap if that
    /// differs. Only when all three miss is a default definition built and recorded in the kind
    /// index. For example, with class Derived : Registered where only Registered is indexed,
    /// Get(typeof(Derived)) returns Registered's definition.
    /// </summary>
    public static EntityDefinition? Get(Type type)
    {
        if (type == null)
            return null;

        if (_types.TryGetValue(type, out var eDef))
            return eDef;

        if (type.BaseType != null && _types.TryGetValue(type.BaseType, out eDef))
            return eDef;

        Type unwrappedType = type.Unwrap();
        if (unwrappedType != type && _types.TryGetValue(unwrappedType, out eDef))
            return eDef;

        eDef = GetDefault(type);

        _kindsIndex[eDef.Kind] = eDef;

        return eDef;
    }
    /// <summary>
    /// Creates a definition with the default permission scope and registers it under its kind,
    /// replacing any earlier definition with an equal kind.
    /// </summary>
    private static EntityDefinition GetDefault(Type entityType)
    {
        if (entityType == null)
            return null;

        var entityDef = EntityDefinition.Create(entityType, PermissionScope.Default);
        _kindsIndex[entityDef.Kind] = entityDef;
        return entityDef;
    }

    /// <summary>
    /// Registers or replaces the definition under both its type and its kind, so later Get calls by
    /// either return it, and the last Add for a given type or kind wins. Reading _types here
    /// triggers the lazy build first, so the lazy build cannot later overwrite the added entry.
    /// </summary>
    public static EntityDefinition Add(EntityDefinition entity)
    {
        ArgumentNullException.ThrowIfNull(entity, nameof(entity));
        ArgumentNullException.ThrowIfNull(entity.Type, nameof(entity.Type));
        ArgumentNullException.ThrowIfNull(entity.Kind, nameof(entity.Kind));

        _types[entity.Type] = entity;
        _kindsIndex[entity.Kind] = entity;

        return entity;
    }
    public static EntityDefinition? Get<TEntity>() => Get(typeof(TEntity));
    public static EntityDefinition? Get(IRootEntity rootEntity) => Get(rootEntity?.GetType());
    public static EntityDefinition? Get(EntityKind entityKind)
    {
        // Touching _types forces the lazy type index to build, which fills _kindsIndex; without
        // it, a kind lookup made before any type lookup would find nothing.
        _ = _types;
        return _kindsIndex.GetValueOrDefault(entityKind);
    }

    /// <summary>
    /// Null when the kind has no definition; like Get, it builds the type index first.
    /// </summary>
    public Type? Type() => Get(this)?.Type;
    /// <summary>
    /// Resolves through Get(Type), so the base-type and Unwrap fallbacks apply here too.
    /// </summary>
    public static EntityKind? Kind(Type type) => Get(type)?.Kind;
    public static EntityKind? Of<T>() => Get<T>()?.Kind;

    /// <summary>
    /// Returns the type index's values, building it on first call; default definitions created by
    /// Get for unindexed types go only into the kind index and are not listed.
    /// </summary>
    public static IEnumerable<EntityDefinition> Entities() => _types.Values;


    /// <summary>
    /// Follows Parent links until a definition has none and returns that top one; if kind A's
    /// definition has parent B and B's has none, Define on A returns B's definition. A missing
    /// definition anywhere in the chain ends the walk with null and throws KeyNotFoundException.
    /// </summary>
    public EntityDefinition Define()
    {
        EntityDefinition? entityDef = Get(this);
        while (entityDef?.Parent != null)
            entityDef = Get(entityDef.Parent);
        return entityDef ?? throw new KeyNotFoundException($"Entity definition for {this} not found");
    }
    /// <summary>
    /// Same parent walk as the instance Define, but it starts from a type lookup, which falls back
    /// to the base type and Unwrap before building a default.
    /// </summary>
    public static EntityDefinition Define(Type type)
    {
        EntityDefinition? entityDef = Get(type);
        while (entityDef?.Parent != null)
            entityDef = Get(entityDef.Parent);
        return entityDef ?? throw new KeyNotFoundException($"Entity definition for {type} not found");
    }
    public static EntityDefinition Define(IRootEntity rootEntity) => Define(rootEntity.GetType());
    public static EntityDefinition Define<T>() => Define(typeof(T));

    /// <summary>
    /// A null kind converts to a null string; the operators and string.Compare work on kinds
    /// through this conversion.
    /// </summary>
    public static implicit operator string(EntityKind? entityKind) => entityKind?._name;
    /// <summary>
    /// Always allocates a new instance, even for null input, so a null string becomes a kind whose
    /// name is null rather than a null reference.
    /// </summary>
    public static implicit operator EntityKind(string entityKind) => new(entityKind);
    /// <summary>
    /// Uses the enum member's ToString text, so an enum value whose name matches one of the
    /// constants here compares equal to it.
    /// </summary>
    public static implicit operator EntityKind(Enum entityKind) => entityKind == null ? null : new EntityKind(entityKind.ToString());

    /// <summary>
    /// Compares names ignoring case; two null references are equal, and a kind with a null name
    /// equals a null reference because both convert to null.
    /// </summary>
    public static bool operator ==(EntityKind? left, EntityKind? right) => string.Equals(left, right, StringComparison.InvariantCultureIgnoreCase);

    public override string ToString() => _name;

    public override bool Equals(object? obj) => obj is EntityKind kind && Equals(this, kind);

    /// <summary>
    /// Upper-casing before hashing keeps the hash consistent with case-insensitive equality:
    /// "account" and "ACCOUNT" hash the same.
    /// </summary>
    public override int GetHashCode() => _name?.ToUpperInvariant().GetHashCode() ?? 0;

    /// <summary>
    /// Unlike the operators, this orders names ordinally and case-sensitively; a null other returns
    /// -1, placing this instance first.
    /// </summary>
    public int CompareTo(EntityKind? other)
    {
        if (other == null)
            return -1;
        if (ReferenceEquals(this, other))
            return 0;
        return string.Compare(_name, other._name, StringComparison.Ordinal);
    }

    /// <summary>
    /// Anything that is not an EntityKind, including null, compares as -1.
    /// </summary>
    public int CompareTo(object? obj)
    {
        if (obj is EntityKind permissionKind)
            return CompareTo(permissionKind);
        return -1;
    }

    public bool Equals(EntityKind? other) => Equals(this, other);

    /// <summary>
    /// Returns false when either argument is null, including when both are, whereas == treats two
    /// nulls as equal.
    /// </summary>
    public bool Equals(EntityKind x, EntityKind y)
    {
        if (x == null)
            return false;
        if (y == null)
            return false;
        if (ReferenceEquals(x, y))
            return true;
        return x._name.Equals(y._name, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Same upper-invariant hash as GetHashCode(), for when the kind itself serves as the comparer.
    /// </summary>
    public int GetHashCode(EntityKind obj) => obj._name?.ToUpperInvariant().GetHashCode() ?? 0;

    /// <summary>
    /// Throws FormatException when TryParse finds no registered definition with that name.
    /// </summary>
    public static EntityKind Parse(string s, IFormatProvider? provider)
    {
        if (TryParse(s, provider, out var entityKind))
            return entityKind;
        throw new FormatException("Cannot parse " + s + " to EntityKind");
    }

    /// <summary>
    /// Matches s against the Name of the indexed definitions ignoring case, not against kind names,
    /// and returns that definition's Kind instance. Any exception is swallowed and reported as
    /// failure with a null result.
    /// </summary>
    public static bool TryParse(string? s, IFormatProvider? provider, out EntityKind result)
    {
        try
        {
            var entityDef = Entities().FirstOrDefault(e => e.Name.Equals(s, StringComparison.InvariantCultureIgnoreCase));
            if (entityDef != null)
            {
                result = entityDef.Kind;
                return true;
            }
        }
        catch { }
        result = null;
        return false;
    }
}
/// <summary>
/// Lets TypeConverter-based code turn strings into kinds and back; conversion failures return null
/// instead of throwing.
/// </summary>
public class EntityKindConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
    {
        return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
    }

    public override object? ConvertFrom(ITypeDescriptorContext? context, System.Globalization.CultureInfo? culture, object value)
    {
        try
        {
            // A string that IsEmpty does not flag becomes a kind without a registry check;
            // anything else goes to the base converter, and an exception it throws is caught so
            // the result is null.
            object? entityKind = value is string name && !name.IsEmpty() ? new EntityKind(name) : null;
            return entityKind ?? base.ConvertFrom(context, culture, value);
        }
        catch { }
        return default;
    }
    public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
    {
        return (destinationType == typeof(string)) || base.CanConvertTo(context, destinationType);
    }
    public override object? ConvertTo(ITypeDescriptorContext? context, System.Globalization.CultureInfo? culture, object? value, Type destinationType)
    {
        try
        {
            // Only the string target is handled here; other targets go to the base implementation.
            if (value is EntityKind entityKind && destinationType == typeof(string))
                return (string)entityKind;
            return base.ConvertTo(context, culture, value, destinationType);
        }
        catch { }
        return default;
    }
}
/// <summary>
/// Writes a kind as a plain JSON string and reads any string back as a kind through the implicit
/// conversion, with no registry check.
/// </summary>
public class EntityKindSerializer : System.Text.Json.Serialization.JsonConverter<EntityKind>
{
    public override EntityKind Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
    {
        return reader.GetString();
    }

    public override void Write(System.Text.Json.Utf8JsonWriter writer, EntityKind value, System.Text.Json.JsonSerializerOptions options)
    {
        writer.WriteStringValue(value);
    }

    /// <summary>
    /// As a dictionary key (the audit dictionary is keyed by kind) the kind is its name.
    /// </summary>
    public override EntityKind ReadAsPropertyName(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
    {
        return reader.GetString();
    }

    public override void WriteAsPropertyName(System.Text.Json.Utf8JsonWriter writer, EntityKind value, System.Text.Json.JsonSerializerOptions options)
    {
        writer.WritePropertyName((string)value);
    }
}

/// <summary>
/// Newtonsoft counterpart of EntityKindSerializer; the token value is cast to string and then
/// implicitly converted to a kind.
/// </summary>
public class NewtonsoftEntityKindConverter : Newtonsoft.Json.JsonConverter<EntityKind>
{
    public override void WriteJson(JsonWriter writer, EntityKind? value, Newtonsoft.Json.JsonSerializer serializer)
    {
        writer.WriteValue((string)value);
    }

    public override EntityKind? ReadJson(JsonReader reader, Type objectType, EntityKind? existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
    {
        return (string)reader.Value;
    }
}

/// <summary>
/// Binds a kind from the first value the value provider has under the model name; when there is
/// none, the result stays unset, so the model is left unbound.
/// </summary>
public class EntityKindBinder : IModelBinder
{
    public Task BindModelAsync(ModelBindingContext bindingContext)
    {
        var valueResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);

        if (valueResult == ValueProviderResult.None)
            return Task.CompletedTask;

        bindingContext.Result = ModelBindingResult.Success(new EntityKind(valueResult.FirstValue));
        return Task.CompletedTask;
    }
}
/// <summary>
/// Case-insensitive equality matching EntityKind's own; the kind index uses it so that names
/// differing only in case share one entry.
/// </summary>
public class EntityKindComparer : IEqualityComparer<EntityKind>
{
    public static readonly EntityKindComparer Instance = new();

    public bool Equals(EntityKind? x, EntityKind? y)
    {
        if (ReferenceEquals(x, y))
            return true;
        if (x == null || y == null)
            return false;
        return string.Equals(x, y, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Hashes the upper-cased name so the hash agrees with the case-insensitive Equals.
    /// </summary>
    public int GetHashCode([DisallowNull] EntityKind obj) => ((string)obj)?.ToUpperInvariant().GetHashCode() ?? 0;
}
