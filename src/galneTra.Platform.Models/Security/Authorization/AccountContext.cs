/*
 * Reads the current caller's account id from the HTTP request's user claims on every access. If
 * the user is authenticated, the nameidentifier claim value is wrapped in an Id and converted to a
 * long. Otherwise the default Id is used. IsAuthenticated is true only when that number is
 * nonzero.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Security;
using Microsoft.AspNetCore.Http;

namespace galneTra.Platform.Models.Security.Authorization
{
    public class AccountContext(IHttpContextAccessor? httpContext = null) : IAccount
    {
        /// <summary>
        /// Nothing is cached, so each read repeats the claim lookup and conversion.
        /// </summary>
        private long AccountId => (long)(httpContext?.HttpContext?.User.Identity?.IsAuthenticated == true
            ? new Id(httpContext.HttpContext.User.FindFirst(
                    "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier")?.Value)
            : default(Id));

        public bool IsAuthenticated => AccountId != 0;

        public long Id
        {
            get
            {
                if (IsAuthenticated) return AccountId;
                // The debugger breaks only when one is attached; the Unauthorized error is thrown
                // either way.
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                throw Error.Unauthorized;
            }
        }

        public string FirstName => throw new NotImplementedException();

        public string LastName => throw new NotImplementedException();
    }
}
