using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Security.Authentication;
using galneTra.Platform.Models.Security.Identity.Definition;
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
using galneTra.Platform.Models.School;
using galneTra.Platform.Models.School.Academic;
using galneTra.Platform.Models.School.Metric;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Security.Authorization.Standard;
using galneTra.Platform.Models.School.Service;
using galneTra.Platform.Standard.Constructs;

namespace galneTra.Security;

public class OperationController : GenericController {
	private readonly IAccount _account;
	private readonly AuthzService _authz;
	private readonly Repository<Operation> _repository;

	public OperationController(IAccount account, AuthzService authz, Repository<Operation> repository, Factory factory) : base(factory) {
		_account = account;
		_authz = authz;
		_repository = repository;
	}

	[HttpPut]
	public async Task<IActionResult> Approve([FromRoute] Id operationId, CancellationToken token) {
		var operation = await _repository.FirstAsync(operationId, token);
		if(operation.State == ActionState.Pending) {
			var entity = await _repository.FirstAsync(operation.Entity, operation.EntityId, token);
			if(await _authz.Has(await entity.GetSchoolId(_repository.Db(), token), operation.Entity, EntityAction.Approve, token)) {
				entity.ApprovedBy = _account.Id;
				entity.ApprovedOn = DateTimeOffset.UtcNow;
				_repository.Db().Update(entity);
				await _repository.SaveAsync(token);
				var (name, description) = await entity.Describe(operation.Action, ActionState.Approved, _repository.Db(), token);
				return await _repository.Update(operation)
					.Set(e => e.State, ActionState.Approved)
					.Set(e => e.Name, name!)
					.Set(e => e.Description, description!)
					.SaveAsync(token);
			}

			return Error(string.Format(Lang.You_are_not_authorized_to__0___1__, operation.Action.Humanize(), operation.Entity.Humanize()));
		}
		return Error(Lang.Operation_is_not_in_a_state_to_be_approved_); 
	}

	[HttpPut]
	public async Task<IActionResult> Decline([FromRoute] Id operationId, [FromQuery] string? message, CancellationToken token) {
		var operation = await _repository.FirstAsync(operationId, token);
		if(operation.State == ActionState.Pending) {
			var entity = await _repository.FirstAsync(operation.Entity, operation.EntityId, token);
			if(await _authz.Has(await entity.GetSchoolId(_repository.Db(), token), operation.Entity, EntityAction.Approve, token)) {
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

			return Error(string.Format(Lang.You_are_not_authorized_to__0___1__, operation.Action.Humanize(), operation.Entity.Humanize()));
		}
		return Error(Lang.Operation_is_not_in_a_state_to_be_approved_); 
	}
	
	[HttpPut]
	public async Task<IActionResult> Cancel([FromRoute] Id operationId, CancellationToken token) {
		var operation = await _repository.FirstAsync(operationId, token);
		if(operation.State == ActionState.Pending) {
			var entity = await _repository.FirstAsync(operation.Entity, operation.EntityId, token);
			if(operation.CreatedBy == _account.Id) {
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

			return Error(string.Format(Lang.You_are_not_authorized_to__0___1__, operation.Action.Humanize(), operation.Entity.Humanize()));
		}
		return Error(Lang.Operation_is_not_in_a_state_to_be_approved_); 
	}
	
}
