/*
 * Holds a filter predicate and an optional ordering function over IQueryable<T>, both marked
 * ignored for System.Text.Json and Newtonsoft.Json.
 */
using galneTra.Platform.Standard.Models.Shared;
using System.Linq.Expressions;
using System.Text.Json.Serialization;


namespace galneTra.Platform.Standard.Models;

public interface IQueryFilter<T>
{
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    Expression<Func<T, bool>> FilterBy { get; set; }

    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    Func<IQueryable<T>, IQueryable<T>>? OrderBy { get; set; }
}
