/*
 * Keeps an embedded server process running as a hosted background service while the chosen
 * endpoint is on this machine. ExecuteAsync loops until the host stops. Each pass stops any
 * leftover process, makes a run token linked to the host's token, starts the beacon client, runs
 * the server through StartRun, and then waits on the run token. Start cancels that token to begin
 * a new pass. The launcher and State are static, so every instance shares them, and State both
 * guards Start and decides whether StartRun launches the server again.
 */
using System.Diagnostics;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Network.Discovery;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace galneTra.Academics.WPF.Shared.Server
{
    public class ServerHost : BackgroundService
    {
        /// <summary>
        /// Static and overwritten by each constructor, so the most recently built host's launcher
        /// is the one every instance uses.
        /// </summary>
        private static ProcessLauncher? _serverProcess;
        private readonly BeaconClient _beaconClient;
        private readonly ILogger<ServerHost> _logger;
        private readonly WpfSettings _settings;
        private CancellationTokenSource? _cancellationTokenSource;

        public ServerHost(ProcessLauncher serverProcess, BeaconClient beaconClient, WpfSettings settings, ILogger<ServerHost> logger)
        {
            _serverProcess = serverProcess;
            _beaconClient = beaconClient;
            _settings = settings;
            _logger = logger;
        }

        internal static ActionState State = ActionState.Stopped;

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            _logger.LogInformation($"Starting server host.");

            // Run server until it stops or app exits
            do
            {
                try
                {
                    // Stop any server process that may be running from a previous run
                    await StopServerAsync(stoppingToken);
                    // Linked to the host token, so a host stop also cancels the run, while Start
                    // can cancel only this run.
                    _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(stoppingToken);
                    await _beaconClient.Start();
                    await StartRun();
                    // Holds the loop here until the run token is cancelled; any exception,
                    // including one from cancellation, is swallowed by the catch below.
                    await _cancellationTokenSource.Token;
                }
                catch { /* Ignore any error starting the server process */ }
            }
            while (!stoppingToken.IsCancellationRequested);

            _logger.LogInformation("Server host ended.");
        }

        public Task Start(CancellationToken token)
        {
            // A server that is already starting or running is left alone.
            if(State is ActionState.Starting or ActionState.Running)
                return Task.CompletedTask;

            // Relies on ExecuteAsync having created the token source. Cancelling it ends the
            // current pass so the loop stops the old process and starts again.
            _cancellationTokenSource!.Cancel();

            return Task.CompletedTask;
        }

        /// <summary>
        /// The host's stop ends the run loop first (its token), so the loop does not launch the server again once it
        /// is stopped.
        /// </summary>
        public override async Task StopAsync(CancellationToken cancellationToken)
        {
            await base.StopAsync(cancellationToken);
            await StopServerAsync(cancellationToken);
        }

        private async Task StopServerAsync(CancellationToken cancellationToken)
        {
            try
            {
                if (State == ActionState.Stopped)
                    return;

                var serverProcess = _serverProcess;
                try
                {
                    // If Stop throws, the outer catch swallows the exception and State stays
                    // Stopping rather than Stopped.
                    State = ActionState.Stopping;
                    await _serverProcess!.Stop(cancellationToken);
                }
                finally
                {
                    // The launcher is captured before stopping, so it is disposed even when Stop
                    // fails.
                    if (serverProcess is not null)
                        await serverProcess.DisposeAsync();
                }

                State = ActionState.Stopped;
            }
            catch { /* Ignore any error stopping the server process or cleaning up resources */ }
        }

        private async Task StartRun()
        {
            // Relaunches only while the endpoint is local, the last run failed or stopped, no run
            // reported Completed, and the run is not cancelled. A clean exit sets Stopped, so the
            // loop starts the server again at once.
            for (; (_settings.ServerEndpoint?.IsLocal == true && (State.IsFailure() || State == ActionState.Stopped)) && 
                   State != ActionState.Completed &&
                   !_cancellationTokenSource!.Token.IsCancellationRequested;)
            {
                _logger.LogInformation($"Starting embedded server.");

                try
                {
                    WpfLogger.TrackEvent(this, "ServerHost", ("ActionState", "Starting"));
                    State = ActionState.Starting;
                    var stopwatch = Stopwatch.StartNew();

                    string arguments = $"--urls={Uri.UriSchemeHttp}://*:{_settings.ServerProcessPort}";
                    _logger.LogInformation($"Starting server with arguments: {{Arguments}}", arguments);
                    int exitCode = await _serverProcess!.Run(
                        _settings.ServerProcessPath!,
                        arguments,
                        null,
                        SettingBase.IsDev,
                        _ =>
                        {
                            // The launcher's callback marks the server Running; until it fires,
                            // State stays Starting.
                            State = ActionState.Running;
                        },
                        _cancellationTokenSource!.Token);

                    stopwatch.Stop();
                    
                    // Exit code 409 means the address is already in use. It sets Completed, which
                    // ends the loop instead of relaunching.
                    State = exitCode == 409 ? ActionState.Completed : ActionState.Stopped; // 409: Address in use

                    _logger.LogInformation($"Server ran for {{ElapsedTime}}. Exit code: {{ExitCode}}", stopwatch.Elapsed, exitCode);
                    
                    if (exitCode != 0)
                    {
                        var exception = new Exception($"Server exited with code {exitCode}");
                        WpfLogger.Log(exception);
                    }

                    WpfLogger.TrackEvent(this, "ServerHost", ("ActionState", State.ToString()),
                                         ("Elapsed", stopwatch.Elapsed.ToString()));
                }
                catch (Exception e)
                {
                    WpfLogger.Log(e);
                    State = ActionState.Failed;
                    // Uses CancellationToken.None so the 10-second pause is not cut short by
                    // cancellation, which prevents a failing launch from restarting in a tight
                    // loop.
                    await Task.Delay(TimeSpan.FromSeconds(10), CancellationToken.None);
                }

                _logger.LogInformation($"Server stopped.");
            }
        }
    }
}
