/*
 * Exposes a read-only plan key whose type the implementer chooses.
 */
using System.Text.Json.Serialization;
using galneTra.Platform.Models.Economat.Definition;


namespace galneTra.Platform.Models.Economat.Enums
{
    public interface IHavePlan<TKey>
    {
        TKey PlanId { get; }
    }

}
