/*
 * Carries the editable fields of a pricing. Scalar fields are read and written through the base
 * Model's Get and Set. The limit and attribute lists are plain auto-properties that start empty.
 * LifeSpan is not stored: each read derives it from TimeSpan by matching an exact whole duration
 * to a named interval.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

namespace galneTra.Academics.ViewModels.Finances.Pricings.Forms;

public record PricingUpdateForm : Model
{
	public string? Name
	{
		get => Get<string>();
		set => Set(value);
	}

	public string? SubTitle
	{
		get => Get<string>();
		set => Set(value);
	}

	public string? Description
	{
		get => Get<string>();
		set => Set(value);
	}

	public int Unit
	{
		get => Get<int>();
		set => Set(value);
	}

	public long? MaxUnit
	{
		get => Get<long?>();
		set => Set(value);
	}

	public int? SavingPercentage
	{
		get => Get<int?>();
		set => Set(value);
	}

	public TimeSpan? TimeSpan
	{
		get => Get<TimeSpan?>();
		set => Set(value);
	}

	public int? ListingOrder
	{
		get => Get<int?>();
		set => Set(value);
	}

	public bool IsEnabled
	{
		get => Get<bool>();
		set => Set(value);
	}

	/// <summary>
	/// Day durations are tested before second durations, and a match needs an exact value. So 36
	/// hours (TotalDays 1.5, TotalSeconds 129600) gives null, and a null TimeSpan falls through
	/// both switches to null. It has no setter, so it is written out when serialized but cannot be
	/// assigned.
	/// </summary>
	[JsonPropertyName(nameof(LifeSpan))]
	public TimeInterval? LifeSpan
	{
		get
		{
			switch (TimeSpan?.TotalDays)
			{
				case 1: return TimeInterval.Daily;
				case 7: return TimeInterval.Weekly;
				case 14: return TimeInterval.BiWeekly;
				case 30: return TimeInterval.Monthly;
				case 90: return TimeInterval.Quarterly;
				case 180: return TimeInterval.HalfYearly;
				case 365: return TimeInterval.Yearly;
				case 2 * 365: return TimeInterval.TwoYearly;
				case 3 * 365: return TimeInterval.ThreeYearly;
				case 5 * 365: return TimeInterval.FiveYearly;
			}

			// This is reached only when no day count matched; one hour has TotalDays about 0.042
			// but TotalSeconds 3600, which gives Hourly.
			switch (TimeSpan?.TotalSeconds)
			{
				case 1: return TimeInterval.Secondly;
				case 60: return TimeInterval.Minutely;
				case 3600: return TimeInterval.Hourly;
			}

			return null;
		}
	}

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

	/// <summary>
	/// These start as empty collections so items can be added without a null check; unlike the
	/// scalar fields, they bypass Get and Set.
	/// </summary>
	public ObservableCollection<PricingLimitModel> Limits { get; set; } = new ();

	public ObservableCollection<PricingAttributeModel> Attributes { get; set; } = new ();
}
