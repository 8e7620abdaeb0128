/*
 * Runs an external process and completes a task when it exits, with its standard output and error
 * captured line by line. Run forces redirection, wires output, error, exit and cancellation
 * handlers, then starts the process. The exit handler waits for both streams to finish before
 * building the result. The caller owns the result and must dispose it to release the process.
 */
using System.Diagnostics;

namespace galneTra.Platform.Standard.Models.Processing
{
    public static class ProcessExecution
    {
        public static Task<ProcessExecutionResult> Run(
            ProcessStartInfo processInfo,
            CancellationToken cToken = default)
        {
            // Redirecting output requires UseShellExecute to be false, and BeginOutputReadLine and
            // BeginErrorReadLine need both streams redirected.
            processInfo.UseShellExecute       = false;
            processInfo.CreateNoWindow        = true;
            processInfo.RedirectStandardOutput = true;
            processInfo.RedirectStandardError  = true;

            // EnableRaisingEvents must be true for the Exited handler below to fire.
            var process = new Process { EnableRaisingEvents = true, StartInfo = processInfo };

            var tcs            = new TaskCompletionSource<ProcessExecutionResult>();
            var standardOutput = new List<string>();
            var standardError  = new List<string>();
            var stdOutRT       = new TaskCompletionSource<string[]>();
            // A null Data marks the end of the stream, so the lines gathered so far are copied
            // into an array and that stream's task completes.
            process.OutputDataReceived += (_, args) =>
            {
                if (args.Data is not null) standardOutput.Add(args.Data);
                else                       stdOutRT.SetResult([..standardOutput]);
            };
            var stdErrRT = new TaskCompletionSource<string[]>();
            process.ErrorDataReceived += (_, args) =>
            {
                if (args.Data is not null) standardError.Add(args.Data);
                else                       stdErrRT.SetResult([..standardError]);
            };
            process.Exited += (_, _) =>
            {
                // Blocking on both stream tasks here keeps the result from missing trailing lines
                // that arrive after the exit event.
                var result = new ProcessExecutionResult(process, stdOutRT.Task.Result, stdErrRT.Task.Result);
                // If the task was already cancelled, nobody will receive this result, so it is
                // disposed here to release the process.
                if (!tcs.TrySetResult(result)) result.Dispose();
            };

            // The registration is disposed when the task completes, so cancellation also takes
            // effect while the process runs after Run returns.
            var ctReg = cToken.Register(() =>
            {
                tcs.TrySetCanceled();
                // HasExited or Kill can throw InvalidOperationException if the process was never
                // started, and that case is ignored.
                try { if (!process.HasExited) process.Kill(); } catch (InvalidOperationException) { }
            });
            tcs.Task.ContinueWith(_ => ctReg.Dispose(), TaskScheduler.Default);

            try
            {
                cToken.ThrowIfCancellationRequested();

                if (!process.Start())
                    tcs.TrySetException(new InvalidOperationException("Failed to start the process."));
            }
            catch
            {
                // On a failed start or early cancellation the task is not returned, so the
                // registration and process are released here before rethrowing.
                ctReg.Dispose();
                process.Dispose();
                throw;
            }

            // Async reading can only begin after Start, and if Start returned false the task is
            // already faulted.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            return tcs.Task;
        }

        public static Task<ProcessExecutionResult> Run(string processPath, string args, CancellationToken cToken = default)
            => Run(new ProcessStartInfo(processPath, args), cToken);

        public static Task<ProcessExecutionResult> Run(FileInfo processPath, string args, CancellationToken cToken = default)
            => Run(new ProcessStartInfo(processPath.FullName, args), cToken);
    }

    public sealed class ProcessExecutionResult : IDisposable
    {
        private readonly Process _process;
        internal ProcessExecutionResult(Process process, string[] standardOutput, string[] standardError)
        {
            _process        = process;
            PID             = _process.Id;
            // ExecutionTime is the wall-clock gap between start and exit, taken once the process
            // has exited.
            ExecutionTime   = _process.ExitTime - _process.StartTime;
            StandardOutput  = standardOutput;
            StandardError   = standardError;
        }

        public int PID { get; }
        public TimeSpan ExecutionTime { get; }
        public string[] StandardOutput { get; }
        public string[] StandardError { get; }

        /// <summary>
        /// Gives callers read access to the underlying process, which stays usable until Dispose.
        /// </summary>
        public T? ReadProcessInfo<T>(Func<Process, T?> selector) => selector(_process);

        public void Dispose() => _process?.Dispose();
    }
}
