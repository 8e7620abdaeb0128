/*
 * Handles approve, decline and cancel requests for pending operations, where each operation
 * records an action on another entity that is awaiting approval. Each endpoint loads the operation
 * by id and requires it to be Pending. It then loads the target entity from the operation's Entity
 * and EntityId, checks the caller and applies the outcome to the entity with a first save. Only
 * after that does it ask the entity to describe the outcome and write the new State, Name and
 * Description onto the operation in a second save. Approve and Decline require the Approve
 * permission on the entity through the authz service, while Cancel only requires that the caller
 * created the operation.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Security.Authorization;
using galneTra.Security.Identity;
using Humanizer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Security.Authorization.Authz;
using Lang = galneTra.Platform.Standard.Lang;

namespace galneTra.Security;

/// <summary>
/// _account supplies the caller's id for approval stamps, EditedBy and the creator check, and
/// _repository serves both the operation and its target entity through the same Db().
/// </summary>
public class OperationController : GenericController {
	private readonly IAccount _account;
	private readonly AuthzService _authz;
	private readonly Repository<Operation> _repository;

	public OperationController(IAccount account, AuthzService authz, Repository<Operation> repository, Factory factory) : base(factory) {
		_account = account;
		_authz = authz;
		_repository = repository;
	}

	[HttpPut("approve/{operationId}")]
	public async Task<IActionResult> Approve([FromRoute] Id operationId, CancellationToken token) {
		var operation = await _repository.FirstAsync(operationId, token);
		// Any other state, such as an operation already approved, declined or cancelled, falls
		// through to the error at the end, so a second request against a resolved operation
		// changes nothing.
		if(operation.State == ActionState.Pending) {
			var entity = await _repository.FirstOrDefaultAsync(operation.Entity, operation.EntityId, token);
			if(await _authz.Has(entity, EntityAction.Approve, token)) {
				// Only entities that implement IHaveApproval with a non-null Approval get the
				// approver id and UTC timestamp; other entities are still updated and saved, and
				// the operation is still marked Approved.
				if(entity is IHaveApproval { Approval: { } approval }) {
					approval.ApprovedBy = _account.Id;
					approval.ApprovedOn = DateTimeOffset.UtcNow;
				}
				// The entity change is committed on its own before the operation record is
				// touched; the operation's new state is written afterwards by the separate
				// SaveAsync at the end of the Update chain.
				_repository.Db().Update(entity);
				await _repository.SaveAsync(token);
				// Describe is given the target state, so the Name and Description stored on the
				// operation describe the outcome rather than the original pending request.
				var (name, description) = await entity.Describe(operation.Action, ActionState.Approved, _repository.Db(), token);
				return await _repository.Update(operation)
					.Set(e => e.State, ActionState.Approved)
					.Set(e => e.Name, name!)
					.Set(e => e.Description, description!)
					.SaveAsync(token);
			}

			// Reached when the caller lacks Approve on the entity, and the message is built from
			// the humanized action and the entity type's name.
			return Error(string.Format(Lang.You_are_not_authorized_to__0___1__, operation.Action.Humanize(), operation.Entity.GetName()));
		}
		return Error(Lang.Operation_is_not_in_a_state_to_be_approved_); 
	}

	[HttpPut("decline/{operationId}")]
	public async Task<IActionResult> Decline([FromRoute] Id operationId, [FromQuery] string? message, CancellationToken token) {
		var operation = await _repository.FirstAsync(operationId, token);
		if(operation.State == ActionState.Pending) {
			var entity = await _repository.FirstOrDefaultAsync(operation.Entity, operation.EntityId, token);
			if(await _authz.Has(entity, EntityAction.Approve, token)) {
				// Declining removes the pending entity itself by marking it Deleted, and that
				// deletion is committed before the operation is updated.
				_repository.Db().Entry(entity).State = EntityState.Deleted;
				await _repository.SaveAsync(token);
				operation.EditedBy = _account.Id;
				var (name, description) = await entity.Describe(operation.Action, ActionState.Declined, _repository.Db(), token);
				return await _repository.Update(operation)
					.Set(e => e.State, ActionState.Declined)
					.Set(e => e.Name, name!)
					.Set(e => e.Description, message ?? description!)
					.SaveAsync(token);
			}

			return Error(string.Format(Lang.You_are_not_authorized_to__0___1__, operation.Action.Humanize(), operation.Entity.GetName()));
		}
		return Error(Lang.Operation_is_not_in_a_state_to_be_approved_); 
	}
	
	[HttpPut("cancel/{operationId}")]
	public async Task<IActionResult> Cancel([FromRoute] Id operationId, CancellationToken token) {
		var operation = await _repository.FirstAsync(operationId, token);
		if(operation.State == ActionState.Pending) {
			var entity = await _repository.FirstOrDefaultAsync(operation.Entity, operation.EntityId, token);
			// Cancel does not consult the authz service, so only the account that created the
			// operation may cancel it, and any other caller gets the not-authorized error.
			if(operation.CreatedBy == _account.Id) {
				// As with Decline, cancelling deletes the pending entity before the operation is
				// marked Cancelled.
				_repository.Db().Entry(entity).State = EntityState.Deleted;
				await _repository.SaveAsync(token);
				operation.EditedBy = _account.Id;
				var (name, description) = await entity.Describe(operation.Action, ActionState.Cancelled, _repository.Db(), token);
				return await _repository.Update(operation)
					.Set(e => e.State, ActionState.Cancelled)
					.Set(e => e.Name, name!)
					.Set(e => e.Description, description!)
					.SaveAsync(token);
			}

			return Error(string.Format(Lang.You_are_not_authorized_to__0___1__, operation.Action.Humanize(), operation.Entity.GetName()));
		}
		return Error(Lang.Operation_is_not_in_a_state_to_be_approved_); 
	}
	
}
