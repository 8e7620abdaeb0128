/*
 * Meets the creation contract by finishing at once and creating nothing.
 */
namespace galneTra.Data.Standard.Definitions;

public class NoopDbCreator : IDbCreator
{
    public Task EnsureCreatedAsync(CancellationToken token)
    {
        return Task.CompletedTask;
    }
}
