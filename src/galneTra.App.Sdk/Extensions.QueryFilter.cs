/*
 * Turns query-filter settings into query state on an HttpRequestContext, passing each one on as a
 * SearchFilter. The action overloads start from a new QueryFilter and let the caller's actions
 * fill it before it is attached.
 */
namespace galneTra.App.Sdk;

using System;
using galneTra.Academics.ViewModels;
using Platform.Standard.Http;

public static partial class Extensions
{
    public static HttpRequestContext With(this HttpRequestContext http, QueryFilter queryFilter)
        => http.With(queryFilter as Platform.Standard.Models.SearchFilter);

    public static HttpRequestContext With(this HttpRequestContext http, Action<QueryFilter> queryFilterAction)
    {
        QueryFilter queryFilter = new();
        queryFilterAction?.Invoke(queryFilter);
        return http.With(queryFilter as Platform.Standard.Models.SearchFilter);
    }

    public static HttpRequestContext With(this HttpRequestContext http, Action<QueryFilter>[] queryFilterFuncs)
    {
        QueryFilter queryFilter = new();
        // Every action edits the same filter in array order, so a later action can overwrite what
        // an earlier one set; null entries are skipped.
        foreach (Action<QueryFilter> queryFilterFunc in queryFilterFuncs)
            queryFilterFunc?.Invoke(queryFilter);
        // This resolves to the QueryFilter overload above, so the same SearchFilter cast applies.
        return http.With(queryFilter);
    }
}
