/*
 * Combinable option flags: None is zero, and both options set together give 3.
 */

using Microsoft.AspNetCore.JsonPatch.Operations;

using Polly;

using System;
using System.Linq.Expressions;

namespace galneTra.Platform.Standard.Constructs
{
    [Flags]
    public enum AsyncLazyFlags
    {
        None = 0,
        ExecuteOnCallingThread = 1,
        RetryOnFailure = 2,
    }
}
