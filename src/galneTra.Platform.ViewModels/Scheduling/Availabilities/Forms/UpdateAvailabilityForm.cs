/*
 * Holds an availability flag, a part of the day, an optional time load, per-day, per-week and
 * per-term hour caps, and a list of recurrence rule forms.
 */
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using System;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Scheduling.Availabilities.Forms;

public record UpdateAvailabilityForm : Model
{
    public bool IsAvailable
    {
        get => Get<bool>();
        set => Set(value);
    }

    /// <summary>
    /// Day or Night
    /// </summary>
    public DayTime DayTime
    {
        get => Get<DayTime>();
        set => Set(value);
    }

    /// <summary>
    /// These four limits are nullable TimeSpans, so any of them may be left unset; no ordering
    /// between day, week and term caps is checked.
    /// </summary>
    public TimeSpan? TimeLoad
    {
        get => Get<TimeSpan?>();
        set => Set(value);
    }

    public TimeSpan? MaxHoursPerWeek
    {
        get => Get<TimeSpan?>();
        set => Set(value);
    }

    public TimeSpan? MaxHoursPerDay
    {
        get => Get<TimeSpan?>();
        set => Set(value);
    }

    public TimeSpan? MaxHoursPerTerm
    {
        get => Get<TimeSpan?>();
        set => Set(value);
    }

    public ObservableCollection<UpdateRRuleForm> RRules { get; set; } = [];
}
