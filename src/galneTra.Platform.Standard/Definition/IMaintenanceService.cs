/*
 * Controls a service's maintenance state. It reports read-only, stopping and busy flags, stops,
 * restarts or resets the service, and waits for startup with an optional delay afterwards.
 */
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Plugins.Security;
using galneTra.Platform.Standard.Tasks;

using Microsoft.Extensions.Logging;

using Polly;
using Polly.Timeout;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Definition
{
    public interface IMaintenanceService
    {
        bool IsReadOnly { get; }

        bool IsStopping { get; }

        bool IsBusy { get; }

        Task Stop();

        Task Restart();

        Task Reset();

        Task ThrowIfStopping();

        Task WaitStartup(TimeSpan? afterStartupDelay = default);

        /// <summary>
        /// Entering read-only or busy mode takes an Error and a cancellation token and hands back
        /// an IAsyncDisposable.
        /// </summary>
        Task<IAsyncDisposable> EnterReadOnly(Error error, CancellationToken token);

        Task<IAsyncDisposable> EnterBusy(Error error, CancellationToken token);
    }
}
