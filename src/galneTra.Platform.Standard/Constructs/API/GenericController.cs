/*
 * Abstract API controller base, routed at api/[controller], that passes its factory on to BaseAPI.
 */
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Standard.Constructs.API;

[ApiController]
[Route("api/[controller]")]
public abstract class GenericController(galneTra.Platform.Standard.Constructs.Types.Factory factory) : BaseAPI(factory)
{
}
