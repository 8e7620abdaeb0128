/*
 * Lets callers start and stop the registered ServerHost and poll its static state once a second
 * until a wanted state, a completed state, cancellation or timeout.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Academics.WPF.Shared.Server;

public class HostService(ServerHost serverHost) : IHostService
{
    private readonly ServerHost _serverHost = serverHost;

    public Task<ActionState> WaitForServerAsync(ActionState state, TimeSpan timeout)
    {
        return WaitForServerAsync(state, new CancellationToken().Cancel(timeout));
    }

    public async Task<ActionState> WaitForServerAsync(ActionState state, CancellationToken cancellationToken)
    {
        try
        {
            do
            {
                ActionState current = await State();
                // Any state for which IsCompleted is true also ends the wait, returning that state
                // rather than polling until cancellation.
                if (current == state || current.IsCompleted())
                {
                    return current;
                }
                // The delay takes the token, so cancellation interrupts the wait and lands in the
                // catch below.
                await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken);
            }
            while (!cancellationToken.IsCancellationRequested);
        }
        catch (OperationCanceledException)
        {
        }
        return ActionState.Failed;
    }

    public Task<ActionState> State()
    {
        // ServerHost.State is read synchronously and wrapped in an already completed task.
        return Task.FromResult(ServerHost.State);
    }

    public async Task<ActionState> Start()
    {
        await _serverHost.Start(CancellationToken.None);
        return ActionState.Running;
    }

    public async Task Start(TimeSpan timeout)
    {
        // One timeout covers both starting the host and the wait that follows; the source is
        // disposed when the method ends.
        using var source = new CancellationTokenSource(timeout);
        await _serverHost.Start(source.Token);
        await WaitForServerAsync(ActionState.Running, source.Token);
    }

    public async Task<ActionState> StopServer()
    {
        await _serverHost.StopAsync(CancellationToken.None);
        return ServerHost.State;
    }
}
