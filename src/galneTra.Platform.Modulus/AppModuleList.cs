/*
 * Holds the discovered module instances, registered once as a singleton.
 */
using System.Collections.Generic;

namespace galneTra.Platform.Modulus;

internal class AppModuleList : List<object>
{
}
