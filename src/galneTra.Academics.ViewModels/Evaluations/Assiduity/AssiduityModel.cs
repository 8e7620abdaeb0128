/*
 * Extends the assiduity create form with display data for one record: a time-of-day range, photo,
 * discipline, colour strings and description. It also offers a whole-minute view of the inherited
 * Tardiness span.
 */
using System.Text.Json.Serialization;
using galneTra.Academics.ViewModels.Evaluations.Assiduity.Forms;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;

namespace galneTra.Academics.ViewModels.Evaluations.Assiduity;

public record AssiduityModel : AssiduityCreateForm, ITimeRange, ITimeRange<TimeOnly>, IHaveDescription, IHaveOptionalPhoto
{
    public Id? PhotoId { get; set; }

    public TimeOnly StartAt { get; set; }

    public TimeOnly EndsAt { get; set; }

    public string? Discipline { get; set; }

    public string? IsExcusedColor { get; set; }

    public string? PresenceColor { get; set; }

    public string? Description { get; set; }

    /// <summary>
    /// Kept out of JSON, since it only restates the inherited Tardiness span in minutes.
    /// </summary>
    [JsonIgnore]
    public int TardinessInMinutes
    {
        // Truncates fractional minutes, so a span of 5 min 40 s reads as 5. The checked cast
        // throws OverflowException when the minutes exceed the int range.
        get => checked((int)Tardiness.TotalMinutes);
        set => Tardiness = TimeSpan.FromMinutes(value);
    }
}
