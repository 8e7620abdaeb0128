using System.Net;
using galneTra.Platform.Standard.Models;

namespace galneTra.Security.Authorization;

/// <summary>
/// Thrown when the caller may not see or change a resource: an Error with status 403, answered as such by the API.
/// </summary>
public class ForbiddenException(string detail) : Error(HttpStatusCode.Forbidden, detail);

/// <summary>
/// Thrown when a looked-up record does not exist: an Error with status 404.
/// </summary>
public class NotFoundException(string detail) : Error(HttpStatusCode.NotFound, detail);
