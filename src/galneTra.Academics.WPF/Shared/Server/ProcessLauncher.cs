using System.Diagnostics;

namespace galneTra.Academics.WPF.Shared.Server;

/// <summary>
/// Runs the local server executable as a child process, one run at a time: Run starts it and
/// completes with its exit code; cancelling the run's token or calling Stop ends the process tree.
/// </summary>
public class ProcessLauncher : IAsyncDisposable
{
    private Process? _process;

    /// <summary>
    /// The working directory defaults to the executable's folder; showWindow gives the server its
    /// own console window. onStarted runs once the process is up.
    /// </summary>
    public async Task<int> Run(FileInfo file, string arguments, string? workingDirectory, bool showWindow,
        Action<Process>? onStarted, CancellationToken token)
    {
        var process = new Process
        {
            StartInfo = new ProcessStartInfo(file.FullName, arguments)
            {
                WorkingDirectory = workingDirectory ?? file.DirectoryName ?? Environment.CurrentDirectory,
                UseShellExecute = false,
                CreateNoWindow = !showWindow
            }
        };
        _process = process;
        process.Start();
        onStarted?.Invoke(process);

        try
        {
            await process.WaitForExitAsync(token);
        }
        catch (OperationCanceledException)
        {
            await Stop(CancellationToken.None);
        }
        return process.ExitCode;
    }

    public async Task Stop(CancellationToken token)
    {
        var process = _process;
        if (process is null || process.HasExited)
            return;
        process.Kill(entireProcessTree: true);
        await process.WaitForExitAsync(token);
    }

    public async ValueTask DisposeAsync()
    {
        await Stop(CancellationToken.None);
        _process?.Dispose();
        _process = null;
        GC.SuppressFinalize(this);
    }
}
