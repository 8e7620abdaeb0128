/*
 * Holds a hub and a predicate so a subscription can be built in two steps; Subscribe registers
 * through the predicate-keyed On.
 */
using Entities = galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.Communication.Standard;

public readonly struct OperationHubContext(OperationHub operationHub, Func<OperationArg, bool> predicate)
{
    public Disposable Subscribe(Action<OperationArg> action) => operationHub.On(predicate, action);
}
