/*
 * Base class for entities that belong to one school: it adds a non-nullable SchoolId and the
 * matching School navigation, so every derived row carries a school key.
 */
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Academics.Models.Schools
{
    public abstract class SchoolEntity<T> : RootEntity<T>, IHaveSchool<long>
        where T : class, IHaveId
    {
        protected SchoolEntity()
        {
        }

        #region Properties

        public long SchoolId
        {
            get; set;
        }

        #endregion

        #region Navigation

        public virtual School School
        {
            get; set;
        }

        #endregion
    }
}
