/*
 * Editable class fields, each read and written through the base Model's Get and Set keyed by the
 * property's own name, with the getter passing the fallback value shown.
 */
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Studies.Classes.Forms;

public record ClassUpdateForm : Model, IHaveDescription
{
    #region Properties
    public string? Name
    {
        get => Get<string?>(nameof(Name), null);
        set => Set(value, nameof(Name));
    }

    public string? Description
    {
        get => Get<string?>(nameof(Description), null);
        set => Set(value, nameof(Description));
    }

    /// <summary>
    /// Falls back to zero, as do MaxDaily and SessionDuration; nothing in this record relates the
    /// three durations to each other.
    /// </summary>
    public TimeSpan TotalTime
    {
        get => Get(nameof(TotalTime), TimeSpan.Zero);
        set => Set(value, nameof(TotalTime));
    }

    /// <summary>
    /// Falls back to TimeUnit.Day when no value has been set.
    /// </summary>
    public TimeUnit TimeUnit
    {
        get => Get(nameof(TimeUnit), TimeUnit.Day);
        set => Set(value, nameof(TimeUnit));
    }

    public TimeSpan MaxDaily
    {
        get => Get(nameof(MaxDaily), TimeSpan.Zero);
        set => Set(value, nameof(MaxDaily));
    }

    public TimeSpan SessionDuration
    {
        get => Get(nameof(SessionDuration), TimeSpan.Zero);
        set => Set(value, nameof(SessionDuration));
    }

    public int Priority
    {
        get => Get(nameof(Priority), 0);
        set => Set(value, nameof(Priority));
    }

    /// <summary>
    /// Falls back to TimePreference.Default.
    /// </summary>
    public TimePreference TimePreference
    {
        get => Get(nameof(TimePreference), TimePreference.Default);
        set => Set(value, nameof(TimePreference));
    }

    /// <summary>
    /// StartOn and EndsOn both fall back to null, and this record keeps no ordering between them.
    /// </summary>
    public DateTimeOffset? StartOn
    {
        get => Get<DateTimeOffset?>(nameof(StartOn), null);
        set => Set(value, nameof(StartOn));
    }

    public DateTimeOffset? EndsOn
    {
        get => Get<DateTimeOffset?>(nameof(EndsOn), null);
        set => Set(value, nameof(EndsOn));
    }
    #endregion
}
