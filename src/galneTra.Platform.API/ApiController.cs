/*
 * Abstract base for API controllers: it passes the factory to its base class and exposes four
 * services, each built by factory.New on first read of its property and then reused for that
 * controller instance.
 */
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Mvc;

using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models.Security.Definition;




namespace galneTra.Platform.API
{
	public abstract class ApiController<TController> : GenericController
    {
        protected ApiController(Factory factory) : base(factory)
        {
            // Passing method groups defers creation, so a request that never reads a service never
            // builds it.
            _lazyAccounts       = new Lazy<IAccountService>(factory.New<IAccountService>);
            _lazyApprovals      = new Lazy<IApprovalService>(factory.New<IApprovalService>);
            _lazyAuthorization  = new Lazy<IAuthzService>(factory.New<IAuthzService>);
            _lazyMemberships    = new Lazy<IMembershipService>(factory.New<IMembershipService>);
        }

       
        /// <summary>
        /// The first read runs factory.New; with the default Lazy mode an exception it throws is
        /// cached and rethrown on later reads.
        /// </summary>
        protected IAuthzService _authz
        {
            get
            {
                return _lazyAuthorization.Value;
            }
        }

        protected IMembershipService _memberships
        {
            get
            {
                return _lazyMemberships.Value;
            }
        }

        protected IAccountService _accounts
        {
            get
            {
                return _lazyAccounts.Value;
            }
        }

        protected IApprovalService _approvals
        {
            get
            {
                return _lazyApprovals.Value;
            }
        }

        private readonly Lazy<IAccountService> _lazyAccounts;
        private readonly Lazy<IApprovalService> _lazyApprovals;
        private readonly Lazy<IAuthzService> _lazyAuthorization;
        private readonly Lazy<IMembershipService> _lazyMemberships;
    }
}
