/*
 * Attribute on fields or properties that names localizable read, write and delete privilege texts,
 * with an optional entity kind alias and a system flag.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Entities;
#nullable enable
namespace galneTra.Platform.Models.Security.Authorization.Definition;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class PrivilegeAttribute : Attribute
{
    public Type? Type { get; set; }
    public string? Write { get => _write.Value; set => _write.Value = value; }
    public string? Read { get => _read.Value; set => _read.Value = value; }
    public string? Delete { get => _delete.Value; set => _delete.Value = value; }
    /// <summary>
    /// Defaults to no alias unless one is set.
    /// </summary>
    public EntityKind Alias { get; set; } = EntityKind.None;
    public bool System { get; set; }
    /// <summary>
    /// Each attribute instance gets its own three backing objects. The properties read and write
    /// their Value instead of storing the strings directly.
    /// </summary>
    readonly LocalizabeString _read = new(); readonly LocalizabeString _write = new(), _delete = new();
}
