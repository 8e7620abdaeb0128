/*
 * Asynchronous contract for a local server: query its state, start it (with or without a timeout),
 * stop it, and wait on it given an ActionState, bounded by a token or a timeout.
 */
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.WPF.Shared.Server;

using System.Threading;
using System.Threading.Tasks;
using System;

public interface IHostService
{
    Task<ActionState> WaitForServerAsync(ActionState state, CancellationToken cancellationToken);

    Task<ActionState> WaitForServerAsync(ActionState state, TimeSpan timeout);

    Task<ActionState> State();

    Task<ActionState> Start();

    Task Start(TimeSpan timeout);

    Task<ActionState> StopServer();
}
