/*
 * Contracts for root entities tied to one school or one staff member, each with a settable key and
 * navigation.
 */
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Academics.Models.Schools;

public interface ISchoolEntity<T> : IRootEntity<T> where T : class
{
	long SchoolId { get; set; }
	School School { get; set; }
}

public interface IStaffEntity : IRootEntity
{
	long StaffId { get; set; }
	Staff Staff { get; set; }
}
