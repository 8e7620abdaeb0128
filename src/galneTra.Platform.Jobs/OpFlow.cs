/*
 * Groups handlers that each decide, from a record's current kind, action and state and a target
 * triple, whether to run, and runs the matching ones in order. Handlers are added through chained
 * calls. RunAsync tests every handler against the incoming operation's own triple and the target.
 * The returned operation therefore comes from the last matching handler, or is the input unchanged
 * when none match.
 */
using galneTra.Platform.Models;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Jobs;

using Communication = galneTra.Platform.Models.Communication;

public class OpFlow
{
	/// <summary>
	/// Kept in insertion order, which is the order RunAsync tests and runs them.
	/// </summary>
	private List<OperationHandler> _handlers = new List<OperationHandler>();
	
	public EntityKind Entity { get; set; }
	public EntityAction Action { get; set; }
	public ActionState State { get; set; }
	
	public OpFlow Add(OperationHandler handler)
	{
		_handlers.Add(handler);
		return this;
	}
	
	public OpFlow Add(Func<(EntityKind Entity, EntityAction Action, ActionState State), (EntityKind Entity, EntityAction Action, ActionState State), bool> canHandle, Func<Task<Communication.Operation>> runAsync)
		=> Add(new OperationHandler(canHandle, runAsync));
	
	public OpFlow Remove(OperationHandler handler)
	{
		_handlers.Remove(handler);
		return this;
	}
	
	public OpFlow Remove(Func<(EntityKind Entity, EntityAction Action, ActionState State), (EntityKind Entity, EntityAction Action, ActionState State), bool> canHandle, Func<Task<Communication.Operation>> runAsync)
		=> Remove(new OperationHandler(canHandle, runAsync));
	
	/// <summary>
	/// True when at least one handler accepts the transition; no handler is run.
	/// </summary>
	public bool Any((EntityKind Entity, EntityAction Action, ActionState State) from, (EntityKind Entity, EntityAction Action, ActionState State) to)
		=> _handlers.Any((e) => e.CanHandle(from, to));
	
	public async Task<Communication.Operation> RunAsync(Communication.Operation operation, (EntityKind Entity, EntityAction Action, ActionState State) to, CancellationToken token)
	{
		Communication.Operation processedOperation = operation;
		
		foreach (var handler in _handlers)
		{
			// Matching always uses the original operation's triple, and each handler is given that
			// same operation, so results do not feed forward; if handlers A and B both match, A
			// runs and its result is discarded, then B runs and its result is returned.
			if (handler.CanHandle((operation.Entity, operation.Action, operation.State), to))
				processedOperation = await handler.RunAsync(operation, token);
		}
		
		return processedOperation;
	}
	
	/// <summary>
	/// Pairs a transition predicate with the work to run, plus a name and description for the
	/// implemented interfaces.
	/// </summary>
	public class OperationHandler : IHaveName, IHaveDescription
	{
		private readonly Func<(EntityKind Entity, EntityAction Action, ActionState State), (EntityKind Entity, EntityAction Action, ActionState State), bool> _canHandle;
		private readonly Func<Task<Communication.Operation>> _runAsync;
		
		public string Name { get; set; }
		public string Description { get; set; }
		
		public OperationHandler(Func<(EntityKind Entity, EntityAction Action, ActionState State), (EntityKind Entity, EntityAction Action, ActionState State), bool> canHandle, Func<Task<Communication.Operation>> runAsync)
		{
			_canHandle = canHandle;
			_runAsync = runAsync;
		}
		
		public bool CanHandle((EntityKind Entity, EntityAction Action, ActionState State) from, (EntityKind Entity, EntityAction Action, ActionState State) to) => _canHandle.Invoke(from, to);
		public override bool Equals(object obj) => obj is OperationHandler other && object.Equals(_canHandle, other._canHandle) && object.Equals(_runAsync, other._runAsync);
		public override int GetHashCode() => HashCode.Combine(_canHandle, _runAsync);
		public Task<Communication.Operation> RunAsync(Communication.Operation operation, CancellationToken token) => _runAsync.Invoke();
	}
}
