using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using System;

namespace galneTra.Platform.Standard.Extensions;

/// <summary>
/// Each method mutates the filter passed in and returns that same instance, typed as the caller's
/// own filter type, so chained calls keep access to members of derived filters.
/// </summary>
public static class SearchFilterExtensions
{
    /// <summary>
    /// Sets the search term for the search filter, enabling search functionality.
    /// </summary>
    /// <param name="search">Search term.</param>
    public static TSearchFilter WithSearch<TSearchFilter>(
        this TSearchFilter searchFilter,
        string? search
    ) where TSearchFilter : SearchFilter
    {
        // Assigned unconditionally, so passing null clears a search term set by an earlier call.
        searchFilter.Search = search;
        return searchFilter;
    }

    /// <summary>
    /// Adds date range filters to the search filter.
    /// </summary>
    /// <param name="startOn">Optional start date.</param>
    /// <param name="endsOn">Optional end date.</param>
    public static TSearchFilter During<TSearchFilter>(
        this TSearchFilter searchFilter,
        DateTimeOffset? startOn,
        DateTimeOffset? endsOn
    ) where TSearchFilter : SearchFilter
    {
        // Only the date bounds change. StartAt and EndsAt keep whatever an earlier call set, and a
        // null argument clears that bound.
        searchFilter.StartOn = startOn;
        searchFilter.EndsOn = endsOn;
        return searchFilter;
    }

    /// <summary>
    /// Adds date and time range filters to the search filter.
    /// </summary>
    /// <param name="startOn">Optional start date.</param>
    /// <param name="endsOn">Optional end date.</param>
    /// <param name="startAt">Start time.</param>
    /// <param name="endsAt">End time.</param>
    public static TSearchFilter During<TSearchFilter>(
        this TSearchFilter searchFilter,
        DateTimeOffset? startOn,
        DateTimeOffset? endsOn,
        TimeOnly startAt,
        TimeOnly endsAt
    ) where TSearchFilter : SearchFilter
    {
        searchFilter.StartOn = startOn;
        searchFilter.EndsOn = endsOn;
        searchFilter.StartAt = startAt;
        searchFilter.EndsAt = endsAt;
        return searchFilter;
    }

    /// <summary>
    /// Adds time range filters to the search filter.
    /// </summary>
    /// <param name="startAt">Start time.</param>
    /// <param name="endsAt">End time.</param>
    public static TSearchFilter During<TSearchFilter>(
        this TSearchFilter searchFilter,
        TimeOnly startAt,
        TimeOnly endsAt
    ) where TSearchFilter : SearchFilter
    {
        // Dates are left as they are, so combining this with the date-only overload matches the
        // four-argument overload.
        searchFilter.StartAt = startAt;
        searchFilter.EndsAt = endsAt;
        return searchFilter;
    }

    /// <summary>
    /// Sets pagination parameters for the search filter.
    /// </summary>
    /// <param name="skip">Number of items to skip.</param>
    /// <param name="take">Number of items to take.</param>
    public static TSearchFilter WithPaging<TSearchFilter>(
        this TSearchFilter searchFilter,
        int skip,
        int take
    ) where TSearchFilter : SearchFilter
    {
        searchFilter.Skip = skip;
        searchFilter.Take = take;
        return searchFilter;
    }

    /// <summary>
    /// Sets the recurrence frequency, interval, and count for the search filter.
    /// </summary>
    /// <param name="freq">Time interval (e.g., daily, weekly).</param>
    /// <param name="interval">Optional interval value.</param>
    /// <param name="count">Optional count value.</param>
    public static TSearchFilter With<TSearchFilter>(
        this TSearchFilter searchFilter,
        TimeInterval freq,
        int? interval,
        int? count
    ) where TSearchFilter : SearchFilter
    {
        // All three are assigned together, so null interval or count replaces values set earlier.
        searchFilter.Freq = freq;
        searchFilter.Interval = interval;
        searchFilter.Count = count;
        return searchFilter;
    }
}
