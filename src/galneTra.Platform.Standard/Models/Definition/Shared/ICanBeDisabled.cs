using galneTra.Platform.Standard.Models.Definition.Dates;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

/// <summary>
/// Represents an entity that can be disabled.
/// </summary>
public interface ICanBeDisabled : IHaveDisabledOn
{
    /// <summary>
    /// The disabled date comes from IHaveDisabledOn. This interface adds only who disabled the row.
    /// </summary>
    long? DisabledBy { get; set; }
}
