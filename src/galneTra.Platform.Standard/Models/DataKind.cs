/*
 * Names value kinds, from primitives to tokens, service providers, ActionState and classes;
 * Unknown is zero.
 */
namespace galneTra.Platform.Standard.Models;

public enum DataKind
{
    Unknown,
    String,
    Int32,
    Int64,
    Double,
    Decimal,
    Boolean,
    DateTime,
    DateTimeOffset,
    Guid,
    Enum,
    Array,
    CancellationToken,
    IServiceProvider,
    ActionState,
    Class
}
