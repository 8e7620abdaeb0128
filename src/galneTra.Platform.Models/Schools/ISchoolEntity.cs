/*
 * Ties a root entity to its school through both the SchoolId key and the School navigation
 * property.
 */
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Entities.IO;
using Microsoft.EntityFrameworkCore;


namespace galneTra.Platform.Models.Schools;
public interface ISchoolEntity<T> : IRootEntity<T>
    where T : class
{
    long SchoolId { get; set; }
    School School { get; set; }

}
