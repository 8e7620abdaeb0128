/*
 * Binds the platform's generic base API to Staff records, adding no members of its own.
 */
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Academics.Hr;

namespace galneTra.Academics.Hr
{
    /// <summary>
    /// Passes itself as the second type argument.
    /// </summary>
    public class HrService : galneTra.Platform.API.BaseAPI<Staff, HrService>
    {
        public HrService(Factory factory) : base(factory){}
    }
}
