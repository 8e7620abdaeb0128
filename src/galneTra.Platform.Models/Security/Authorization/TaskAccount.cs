/*
 * Account whose id is fixed at construction; reading Id throws Unauthorized when that id is null.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Security;

namespace galneTra.Platform.Models.Security.Authorization
{
    public class TaskAccount(long? id) : IAccount
    {
        public long Id => id ?? throw Error.Unauthorized;

        public string FirstName => throw new NotImplementedException();

        public string LastName => throw new NotImplementedException();
    }
}
