/*
 * Contract for waiting on, querying, starting and stopping a server, with most calls returning an
 * ActionState.
 */
using galneTra.Platform.Standard.Models.Processing;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.WPF.Shared.Server;

public interface IHostService
{
    Task<ActionState> WaitForServerAsync(ActionState state, CancellationToken cancellationToken);
    /// <summary>
    /// Same wait as above, bounded by a timeout rather than a cancellation token.
    /// </summary>
    Task<ActionState> WaitForServerAsync(ActionState state, TimeSpan timeout);

    Task<ActionState> State();

    Task<ActionState> Start();
    Task Start(TimeSpan timeout);

    Task<ActionState> StopServer();
}
