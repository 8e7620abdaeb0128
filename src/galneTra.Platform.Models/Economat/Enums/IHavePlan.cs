/*
 * Exposes a read-only plan key whose type the implementer chooses.
 */
using System.Text.Json.Serialization;


namespace galneTra.Platform.Models.Economat.Enums
{
    public interface IHavePlan<TKey>
    {
        TKey PlanId { get; }
    }

    public interface IHavePlan : IHavePlan<long>;

}
