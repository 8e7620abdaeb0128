/*
 * Contract for a disposable source of T instances, obtained directly, through Lazy<T>, or scoped.
 */
namespace galneTra.Platform.Standard.Constructs.Types;

public interface IFactory<T>
  : IAsyncDisposable,
    IDisposable
{
  T New();
  Lazy<T> Lazy();
  T NewScoped();
}
