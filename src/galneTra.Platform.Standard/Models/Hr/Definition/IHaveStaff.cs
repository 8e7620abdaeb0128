namespace galneTra.Platform.Standard.Models.Hr.Definition;

/// <summary>
/// Represents an entity with StaffId.
/// </summary>
public interface IHaveStaff<TKey>
{
    /// <summary>
    /// The staff is the entity itself
    /// </summary>
    TKey StaffId { get; }
}

public interface IHaveStaffOptional
{
    /// <summary>
    /// This is the optional counterpart, where StaffId may be null and is writable.
    /// </summary>
    long? StaffId { get; set; }
}

public interface IHaveStaff : IHaveStaff<long>
{
}
