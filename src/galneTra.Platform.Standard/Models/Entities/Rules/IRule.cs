/*
 * Contract registered under Rules, with a number, a target entity type and a disable flag.
 */
using galneTra.Platform.Standard.Constructs.Ref;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Entities.Rules;

[TypeRegistry( nameof( Rules ) )]
public interface IRule : IHaveNumber
{
    Type EntityType { get; }
    bool CanBeDisabled { get; }
}
