/*
 * Keeps one running instance per user: a second start hands its command line (deep links) to the first instance over
 * a named pipe and exits; the first instance receives them through the callback given to Run.
 */
using System.IO.Pipes;
using System.Text;

namespace galneTra.UI.Desktop.Shared.Extensions.Middlewares;

public static class SingletonApplicationHandler
{
    private static readonly string Name = $"galneTra.UI.Desktop.{Environment.UserName}";
    private static Mutex _mutex;

    /// <summary>
    /// Ends this process after handing its arguments to the instance already running; otherwise returns a handle on
    /// the instance lock (disposing it lets <see cref="Run(Action{string[]})"/> take the lock again).
    /// </summary>
    public static IDisposable Run()
    {
        var mutex = new Mutex(true, Name, out var createdNew);
        if (createdNew)
            return new Releaser(mutex);

        try
        {
            using var pipe = new NamedPipeClientStream(".", Name, PipeDirection.Out);
            pipe.Connect(5_000);
            var data = Encoding.UTF8.GetBytes(string.Join('\n', Environment.GetCommandLineArgs().Skip(1)));
            pipe.Write(data, 0, data.Length);
        }
        catch (Exception)
        {
            // The running instance could not be reached; this one still ends.
        }
        Environment.Exit(0);
        return null;
    }

    /// <summary>Holds the instance lock for this process and calls <paramref name="onArguments"/> with its own arguments
    /// and with those of each later start.</summary>
    public static void Run(Action<string[]> onArguments)
    {
        _mutex = new Mutex(true, Name, out _);
        var own = Environment.GetCommandLineArgs().Skip(1).ToArray();
        if (own.Length > 0)
            onArguments(own);

        _ = Task.Run(async () =>
        {
            while (true)
            {
                try
                {
                    await using var pipe = new NamedPipeServerStream(Name, PipeDirection.In, 1);
                    await pipe.WaitForConnectionAsync();
                    using var reader = new StreamReader(pipe, Encoding.UTF8);
                    var text = await reader.ReadToEndAsync();
                    onArguments(text.Split('\n', StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception)
                {
                    await Task.Delay(1_000);
                }
            }
        });
    }

    private sealed class Releaser(Mutex mutex) : IDisposable
    {
        public void Dispose()
        {
            mutex.ReleaseMutex();
            mutex.Dispose();
        }
    }
}
