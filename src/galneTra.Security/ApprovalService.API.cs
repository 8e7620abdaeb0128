/*
 * Records approval requests for entities and moves them between pending, approved and rejected
 * states. Each Approval row is paired with an Operation row that holds the target entity kind and
 * id, the action and its current state. New requests go through the form-based Add, which first
 * inserts the Operation and resolves the approver owner, then saves the Approval and tries to
 * approve it at once. Update is the single write path for state changes: Approve, Reject and the
 * auto-approval in Add all reach it. IsApproved and NotApproved read the stored Operation state
 * back for a given entity.
 */
using AutoMapper;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using galneTra.Data.Standard;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.API;
using galneTra.Platform.Models;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Models.Security.Definition;
using galneTra.Platform.ViewModels.Security.Approvals;
using galneTra.Platform.ViewModels.Shared.Operations.Forms;
using galneTra.Security;

using Humanizer;

using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Security
{
    /// <summary>
    /// Service over Approval records; the repository, mapper and write-authorization helper it uses
    /// come from the base class built with the given factory.
    /// </summary>
    public class ApprovalService : BaseAPI<Approval, ApprovalService>, IApprovalService
    {
        /// <summary>
        /// Current account; its Id is stamped into ApprovedBy whenever Update changes a state.
        /// </summary>
        private IAccount                            _account;
        /// <summary>
        /// Resolves owner ids for an account, an organization or the platform when an approver is
        /// given.
        /// </summary>
        private DataService                          _data;

        /// <summary>
        /// Initializes a new instance of <see cref="ApprovalService"/>.
        /// </summary>
        public ApprovalService(IAccount account, DataService data, galneTra.Platform.Standard.Constructs.Types.Factory factory) : base(factory)
        {
            _account = account;
            _data    = data;
        }


        public Task<IActionResult> Add(ApprovalCreateForm form, CancellationToken token) =>
            _repository.AddAsync<ApprovalCreateForm, ApprovalModel>(form, token
                                                                 , async entry =>
                                                                   {
                                                                       // When the form carries an operation, it is inserted
                                                                       // first so the approval can point to it by id.
                                                                       if (form.Operation != null)
                                                                       {   //  creating operation
                                                                           Operation operationToCreate = _mapper.Map<Operation>(form.Operation);

                                                                           // Blank operation name and description are filled
                                                                           // from the approval entry; for example the form
                                                                           // built by Add<TEntity> gives the operation neither,
                                                                           // so both are copied from the entry.
                                                                           if (operationToCreate.Name.IsEmpty())           operationToCreate.Name        = entry.Name;
                                                                           if (operationToCreate.Description.IsEmpty())    operationToCreate.Description = entry.Description;

                                                                           await _repository.Of<Operation>(true).AddAsync(operationToCreate, token);

                                                                           // Only the new foreign key is kept and the
                                                                           // navigation is cleared, so saving the approval
                                                                           // relies on OperationId rather than on a nested
                                                                           // Operation object.
                                                                           entry.OperationId                        = operationToCreate.Id;
                                                                           entry.Operation                          = null;
                                                                       }

                                                                       // The approver owner is chosen by precedence: an
                                                                       // account id wins, then an organization id, and with
                                                                       // neither the platform owner is used.
                                                                       if (form.Approver != null)
                                                                       {   // getting owner
                                                                           if (form.Approver.AccountId.HasValue)
                                                                           {
                                                                               entry.ApproverId                                = await _data.GetOwner(form.Approver.AccountId, token);
                                                                           }
                                                                           else if (form.Approver.OrganizationId.HasValue)
                                                                           {
                                                                               entry.ApproverId                                = await _data.GetOwnerOrganization(form.Approver.OrganizationId, token);
                                                                           }
                                                                           else
                                                                           {
                                                                               entry.ApproverId                                = await _data.GetPlatform(token);
                                                                           }

                                                                           entry.Approver                               = null;
                                                                       }

                                                                       // Cleared even when no approver form was given, so
                                                                       // the saved approval never carries a nested approver
                                                                       // object and depends on ApproverId alone.
                                                                       entry.Approver                                   = null;
                                                                       return Ok;
                                                                   }, async result =>
                                                                   {
                                                                       (IActionResult actionResult, Approval entity) = result;

                                                                       // After the insert, the new approval is immediately
                                                                       // set to Approved through Update. Any exception
                                                                       // there, for instance from the write check, becomes
                                                                       // an Error result, so the entry stays pending and
                                                                       // Remind is called instead. Either way the caller
                                                                       // gets the result of the insert, not of the approval
                                                                       // attempt.
                                                                       if ((await Update(entity.Id, ActionState.Approved, Platform.Standard.Lang.Auto + " " + Platform.Standard.Lang.Approved, token)).IsOk())
                                                                       {
                                                                           return actionResult;
                                                                       }

                                                                       await Remind(entity.Id, token);
                                                                       return actionResult;
                                                                   });


        /// <summary>
        /// Builds and submits an approval request for adding the given root entity. The state
        /// argument is used only to produce the name and description; the operation itself always
        /// starts as Pending with action Add.
        /// </summary>
        public async Task<IActionResult> Add<TEntity>(long? organizationId, TEntity entity, ActionState state, CancellationToken token) where TEntity : class, IRootEntity
        {
            ArgumentNullException.ThrowIfNull(entity);

            // Entities that cannot be approved are refused with an error naming their kind.
            if (entity.NotApprovable())
            {
                return Error(String.Format(Lang.Add__0__is_not_approvable_, entity.Kind()));
            }

            // The entity's "Approval" property is read by name; if its operation is already
            // Approved, nothing new is created.
            Approval? approval = entity.GetPropertyValue<Approval?>("Approval");
            Operation? operation = approval?.Operation;
            
            if (operation?.State == ActionState.Approved)
            {
                return Ok;
            }

            // When no organization is passed it is derived from the entity; if it is still null
            // the method throws rather than create an approval without an approver.
            organizationId ??= await OrganizationId(entity);

            ArgumentNullException.ThrowIfNull(organizationId);

            // Only OrganizationId is set on the approver form, so the form-based Add resolves the
            // approver through the organization owner branch.
            ApprovalCreateForm approvalForm = new()
                                              {
                                                  Operation                         = new OperationCreateForm()
                                                  {
                                                      EntityId                  = entity.Id,
                                                      Entity                    = entity.Kind(),
                                                      
                                                      Action                    = EntityAction.Add,
                                                      State                     = ActionState.Pending,
                                                  },

                                                  Approver                          = new OwnerCreateForm()
                                                  {
                                                      OrganizationId            = organizationId,
                                                  }
                                              };

            (string name, string description)   = await entity.Describe(approvalForm.Operation.Action, state, _repository.Db(), token);

            // The name and description are set on the approval, and the form-based Add also copies
            // them onto the operation, whose form leaves both blank.
            approvalForm.Name                   = name;
            approvalForm.Description            = description;

            return await Add(approvalForm, token);
        }


        public async Task<IActionResult> Remind(long? id, CancellationToken token)
        {

            return Ok;
        }


        /// <summary>
        /// Changes the state of an approval's operation and stamps who changed it and when. Returns
        /// NotFound for an unknown id and converts any exception into an Error result.
        /// </summary>
        public async Task<IActionResult> Update(long? id, ActionState state, string? message, CancellationToken token)
        {
            try
            {
                // Loads only the ids, operation state and target, and approver organization
                // through a projection, so the write check and the updates need no full entities.
                var approval                    = await _repository.Where(e => e.Id == id)
                                                                   .Select(e => new
                                                                                {
                                                                                    Id              = e.Id,
                                                                                    ApproverId      = e.ApproverId,
                                                                                    OperationId     = e.OperationId,

                                                                                    Operation       = new
                                                                                                      {
                                                                                                          Id        = e.Operation.Id,
                                                                                                          State     = e.Operation.State,
                                                                                                          Entity    = e.Operation.Entity,
                                                                                                          EntityId  = e.Operation.EntityId,
                                                                                                      },

                                                                                    Approver        = new
                                                                                                      {
                                                                                                          OrganizationId    = e.Approver.OrganizationId,
                                                                                                      }
                                                                                }).FirstOrDefaultAsync(token);

                if (approval is null) return NotFound;

                // A request for the state already stored returns Ok without writing, so a repeated
                // call keeps the first ApprovedOn and ApprovedBy values.
                if (state == approval.Operation.State)
                {
                    return Ok;
                }

                // Write permission is checked against the approver's organization and the
                // operation's target entity before anything changes.
                await          _authz.EnsureCanWrite(approval.Approver.OrganizationId, approval.Operation.Entity, approval.Operation.EntityId, token);

                // The operation state is written first; a null message falls back to the humanized
                // state name as its description.
                await           _repository.Of<Operation>(true)
                                           .Update(approval.Operation.Id)
                                           .Set(e => e.State, state)
                                           .Set(e => e.Description, message ?? state.Humanize())
                                           .SaveAsync(token);

                // ApprovedOn and ApprovedBy are set for any new state, rejection included, and the
                // result of this save is what the caller receives.
                return          await       _repository.Of<Approval>(true)
                                                       .Update(approval.Id)
                                                       .Set(e => e.ApprovedOn, DateTimeOffset.Now)
                                                       .Set(e => e.ApprovedBy, _account.Id)
                                                       .SaveAsync(token);
            }
            catch (Exception e)
            {
                return Error(e);
            }
        }


        /// <summary>
        /// Approval records the localized "Approved" text as the operation description.
        /// </summary>
        public Task<IActionResult> Approve(long? id, CancellationToken token) => Update(id, ActionState.Approved, Lang.Approved, token);


        /// <summary>
        /// A null rejection message is replaced by the localized "Rejected" text, so the humanized
        /// fallback in Update is not reached from here.
        /// </summary>
        public Task<IActionResult> Reject(long? id, string? message, CancellationToken token) => Update(id, ActionState.Rejected, message ?? Lang.Rejected, token);


        /// <summary>
        /// Removes an approval and its operation. An id that does not exist returns Ok, so deleting
        /// twice is harmless.
        /// </summary>
        public async Task<IActionResult> Delete(long? id, CancellationToken token)
        {
            try
            {
                Approval? approval = await _repository.FirstOrDefaultAsync(id, token);

                if (approval == null)
                {
                    return Ok;
                }

                // The operation is deleted before the approval, using the operation id read from
                // the loaded approval.
                await           _repository.Of<Operation>(true).DeleteAsync(approval.OperationId, token);
                return await _repository.Of<Approval>(true).DeleteAsync(id, token);
            }
            catch (Exception e)
            {
                return Error(e);
            }
        }


        /// <summary>
        /// Entities that are not approvable always count as approved. An approvable entity with no
        /// approval id counts as not approved. Otherwise the stored approval must exist and its
        /// operation must be in the Approved state.
        /// </summary>
        public async Task<bool> IsApproved(IRootEntity entity, CancellationToken token)
        {
            ArgumentNullException.ThrowIfNull(entity);

            if (!entity.IsApprovable()) return true;

            var approvalId = entity.GetApprovalId();

            if (!approvalId.HasValue) return false;

            return await _repository.AnyAsync(e => e.Id == approvalId && 
                                                         e.Operation.State == ActionState.Approved, token);
        }


        /// <summary>
        /// Plain negation of IsApproved, with the same rules for non-approvable entities and
        /// missing approvals.
        /// </summary>
        public async Task<bool> NotApproved(IRootEntity entity, CancellationToken token) =>
            !await IsApproved(entity, token);
    }
}
