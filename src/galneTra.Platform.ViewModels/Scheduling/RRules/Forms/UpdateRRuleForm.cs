/*
 * Holds the editable parts of a recurrence rule: start and end values, frequency, interval, count,
 * day, month and month-day filters, and excluded dates, each read and written through Model's
 * inherited Get and Set.
 */
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using System;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Scheduling.RRules.Forms;

public record UpdateRRuleForm : Model
{
    public DateTime? StartOn
    {
        get => Get<DateTime?>();
        set => Set(value);
    }

    public DateTime? EndsOn
    {
        get => Get<DateTime?>();
        set => Set(value);
    }

    public DateTime? StartAt
    {
        get => Get<DateTime?>();
        set => Set(value);
    }

    public DateTime? EndsAt
    {
        get => Get<DateTime?>();
        set => Set(value);
    }

    public string? Description
    {
        get => Get<string?>();
        set => Set(value);
    }

    /// <summary>
    /// Unlike the other scalar fields, Freq is not nullable, so it always carries a TimeInterval
    /// value.
    /// </summary>
    public TimeInterval Freq
    {
        get => Get<TimeInterval>();
        set => Set(value);
    }

    /// <summary>
    /// Interval and Count are nullable; no sign or range check happens here.
    /// </summary>
    public int? Interval
    {
        get => Get<int?>();
        set => Set(value);
    }

    public int? Count
    {
        get => Get<int?>();
        set => Set(value);
    }

    /// <summary>
    /// Each read constructs a new empty collection and passes it to Get; ByMonth, ByMonthDay and
    /// ExDate repeat this.
    /// </summary>
    public ObservableCollection<DayOfWeek> ByDay
    {
        get => Get(new ObservableCollection<DayOfWeek>());
        set => Set(value);
    }

    public ObservableCollection<MonthOfYear> ByMonth
    {
        get => Get(new ObservableCollection<MonthOfYear>());
        set => Set(value);
    }

    public ObservableCollection<int> ByMonthDay
    {
        get => Get(new ObservableCollection<int>());
        set => Set(value);
    }

    /// <summary>
    /// Exception Dates
    /// </summary>
    public ObservableCollection<DateTimeOffset> ExDate
    {
        get => Get(new ObservableCollection<DateTimeOffset>());
        set => Set(value);
    }
}
