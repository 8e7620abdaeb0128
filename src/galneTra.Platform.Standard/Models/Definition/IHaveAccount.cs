/*
 * Marks the account key JsonIgnore; with TKey as long, TKey? stays plain long, not nullable.
 */
namespace galneTra.Platform.Standard.Models.Definition;

using System.Text.Json.Serialization;

public interface IHaveAccount<TKey>
{
    [JsonIgnore]
    TKey? AccountId { get; set; }
}

public interface IHaveAccount : IHaveAccount<long>
{
}
