namespace galneTra.Platform.Standard.Modularity;

/// <summary>
/// A module of the application: it configures services and the request pipeline, and starts and
/// stops with the host.
/// </summary>
public interface IAppModule : IAsyncDisposable, IDisposable
{
    string Name { get; }

    Task StartAsync(CancellationToken cancellationToken);

    Task StopAsync(CancellationToken cancellationToken);
}
