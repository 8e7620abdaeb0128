/*
 * Fetches an approval record for an entity kind and optional id through a lazily created
 * repository, returning it only when it is of the caller's requested type.
 */
using Azure;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Standard.Extensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Security
{
    public class OperationService : BaseAPI
    {
        /// <summary>
        /// The factory builds the repository on first use of Value, not when the service is
        /// constructed.
        /// </summary>
        private readonly Lazy<IRepository<Approval>> _repository = null;

        public OperationService(Factory factory) : base(factory)
            => _repository = new Lazy<IRepository<Approval>>(factory.New<IRepository<Approval>>);

        /// <summary>
        /// A missing record, or one that is not a TReturn, yields default.
        /// </summary>
        public async Task<TReturn> Entry<TReturn>(EntityKind entity, long? entityId, CancellationToken token)
            => (await _repository.Value.FirstOrDefaultAsync(entity, entityId, token)) is TReturn ret ? ret : default;
    }
}
