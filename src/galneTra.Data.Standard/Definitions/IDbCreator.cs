/*
 * Contract for making sure the database exists, honouring a cancellation token.
 */
namespace galneTra.Data.Standard.Definitions;

public interface IDbCreator
{
    Task EnsureCreatedAsync(CancellationToken token);
}
