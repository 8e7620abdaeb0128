/*
 * Staff contracts: one with a settable optional key and navigation, and one with a read-only key
 * of any type.
 */
using galneTra.Platform.Models.Hr;

namespace galneTra.Academics.Models.Hr.Definition;
public interface IHaveStaffOptional
{
	long? StaffId { get; set; }
	Staff Staff { get; set; }
}
public interface IHaveStaff<TKey>
{
	TKey StaffId { get; }
}

/// <summary>The staff key as a long.</summary>
public interface IHaveStaff : IHaveStaff<long>;
