/*
 * Binds the shared BaseAPI to the Staff model, adding no members of its own.
 */
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.Academics.Hr
{
    public class HrService
        : BaseAPI<Staff, HrService>
    {
        /// <summary>
        /// Passes the factory to BaseAPI unchanged; the body adds nothing.
        /// </summary>
        public HrService(Factory factory) : base(factory)
        {

        }
    }
}
