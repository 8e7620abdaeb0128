using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Standard.Models.Entities.Rules.Common;

/// <summary>
/// Applies the not-empty check to the string number of a root entity.
/// </summary>
public class NumberNotEmptyRule<T>
  : NotEmptyRule<T, string>
  where T : IRootEntity, IHaveNumber
{
}
