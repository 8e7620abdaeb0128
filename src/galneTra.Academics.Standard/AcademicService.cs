/*
 * Declares the academic service as a BaseAPI over Account, with no members beyond its constructor.
 */
using galneTra.Platform.API;
using Platform = galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constants;

namespace galneTra.Academics.Standard
{
    public class AcademicService: BaseAPI<Account, AcademicService>
    {

        /// <summary>
        /// Hands the factory unchanged to the base constructor and does no setup of its own.
        /// </summary>
        public AcademicService(Platform.Factory factory) : base(factory)
        {
        }

    }
}
