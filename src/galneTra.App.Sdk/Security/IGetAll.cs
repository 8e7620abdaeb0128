/*
 * Declares a filtered All stream, and out makes TModel covariant.
 */
using galneTra.Academics.ViewModels;

namespace galneTra.App.Sdk.Security;
public interface IGetAll<out TModel>
{
    IAsyncEnumerable<TModel> All(params Action<QueryFilter>[] queryFilterFuncs);
}
