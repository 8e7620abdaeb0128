/*
 * Declares plain enumerations for assertion conditions, collection access kinds, implicit-use
 * kinds and targets, and injected language names. None of them holds logic. The flags enums
 * combine by bitwise OR; for example, UpdatedContent is 4 | 2 = 6, so it also includes
 * ModifyExistingContent.
 */
using Microsoft.Win32;

namespace galneTra.UI.Desktop.Extensions;

/// <summary>
/// The values run from 0 to 3 without the Flags attribute, so a value names exactly one condition.
/// </summary>
public enum AssertionConditionType
{
    /// <summary>
    /// Indicates that the marked parameter should be evaluated to true.
    /// </summary>
    IS_TRUE = 0,

    /// <summary>
    /// Indicates that the marked parameter should be evaluated to false.
    /// </summary>
    IS_FALSE = 1,

    /// <summary>
    /// Indicates that the marked parameter should be evaluated to null value.
    /// </summary>
    IS_NULL = 2,

    /// <summary>
    /// Indicates that the marked parameter should be evaluated to not null value.
    /// </summary>
    IS_NOT_NULL = 3,
}

/// <summary>
/// Specify what is expected to be done with collection.
/// </summary>
[Flags]
public enum CollectionAccessType
{
    /// <summary>
    /// Methods does not use or modify content of the collection.
    /// </summary>
    None = 0,

    /// <summary>
    /// Method only reads content of the collection but does not modify it.
    /// </summary>
    Read = 1,

    /// <summary>
    /// Method can change content of the collection but does not add new elements.
    /// </summary>
    ModifyExistingContent = 2,

    /// <summary>
    /// Method can add new elements to the collection.
    /// </summary>
    UpdatedContent = 4 | ModifyExistingContent
}

/// <summary>
/// Each member other than Default occupies its own bit, so kinds can be tested with a bitwise AND.
/// </summary>
[Flags]
public enum ImplicitUseKindFlags
{
    /// <summary>
    /// This is 1 | 2 | 4 = 7, which leaves out InstantiatedNoFixedConstructorSignature (8).
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

    Access = 1,

    /// Indicates implicit assignment to a member.
    Assign = 2,

    /// <summary>
    /// Indicates implicit instantiation of a type with fixed constructor signature.
    /// That means any unused constructor parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,

    /// Indicates implicit instantiation of a type.
    InstantiatedNoFixedConstructorSignature = 8,
}

/// <summary>
/// Specify what is considered used implicitly when marked with <see cref="MeansImplicitUseAttribute"/>
/// or <see cref="UsedImplicitlyAttribute"/>.
/// </summary>
[Flags]
public enum ImplicitUseTargetFlags
{
    /// <summary>
    /// Default equals Itself, which is 1, so only the marked entity is covered unless more flags
    /// are added.
    /// </summary>
    Default = Itself,

    Itself = 1,

    /// Members of entity marked with attribute are considered used.
    Members = 2,

    /// Entity marked with attribute and all its members considered used.
    WithMembers = Itself | Members,

    /// <summary>
    /// This is a separate bit, so WithMembers | WithInheritors gives 7 and covers all three
    /// targets.
    /// </summary>
    WithInheritors = 4
}

/// <summary>
///  Injected language item.
/// </summary>
public enum InjectedLanguage
{
    /// <summary>
    /// CSS language.
    /// </summary>
    CSS,

    /// <summary>
    /// HTML language.
    /// </summary>
    HTML,

    /// <summary>
    /// Java Script language.
    /// </summary>
    JAVASCRIPT,

    /// <summary>
    /// JSON language.
    /// </summary>
    JSON,

    /// <summary>
    /// XML language.
    /// </summary>
    XML,
}
