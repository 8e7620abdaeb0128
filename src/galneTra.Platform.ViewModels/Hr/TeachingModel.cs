/*
 * Teaching view model for one discipline assignment. It carries hours and a percentage as text,
 * plus an optional money amount.
 */
using System;
using System.Threading.Tasks;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using System.Runtime.Serialization;

namespace galneTra.Platform.ViewModels.Hr;

public record TeachingModel : Model, IHaveDescription, IAsyncDisposable
{
    public Id DisciplineId { get; set; }
    public string Name { get; set; }
    public string Color { get; set; }
    public string Hours { get; set; }
    /// <summary>
    /// When Amount is null, it is left out of the serialized output.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public MoneyModel Amount { get; set; }
    public string Percentage { get; set; }
    public string Description { get; set; }

    /// <summary>
    /// Returns an already completed ValueTask and releases nothing, so disposing an instance has no
    /// effect.
    /// </summary>
    public ValueTask DisposeAsync() => default;
}
