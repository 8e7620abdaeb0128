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
		get => Get<string>(default);
		set => Set(value);
	}

	public string? SubTitle
	{
		get => Get<string>(default);
		set => Set(value);
	}

	public string? Description
	{
		get => Get<string>(default);
		set => Set(value);
	}

	public int Unit
	{
		get => Get<int>(default);
		set => Set(value);
	}

	public long? MaxUnit
	{
		get => Get<int>(default);
		set => Set(value);
	}

	public int? SavingPercentage
	{
		get => Get<int?>(default);
		set => Set(value);
	}

	public TimeSpan? TimeSpan
	{
		get => Get<TimeSpan?>(default);
		set => Set(value);
	}

	public int? ListingOrder
	{
		get => Get<int>(default);
		set => Set(value);
	}

	public bool IsEnabled
	{
		get => Get<bool>(default);
		set => Set(value);
	}

	[JsonPropertyName(nameof(LifeSpan))]
	public TimeInterval? LifeSpan
	{
		get
		{
			// Matching is exact on whole days: 30 days gives Month, while 30.5 days or 31 days
			// matches nothing here.
			switch (TimeSpan?.TotalDays)
			{
				case 1: return TimeInterval.Day;
				case 7: return TimeInterval.Week;
				case 14: return TimeInterval.BiWeek;
				case 30: return TimeInterval.Month;
				case 90: return TimeInterval.TriMonth;
				case 180: return TimeInterval.BiMonth;
				case 365: return TimeInterval.Year;
				case 2 * 365: return TimeInterval.BiYear;
				case 3 * 365: return TimeInterval.TriYear;
				case 5 * 365: return TimeInterval.PentaYear;
			}

			// Reached only when no day count matched, so one day still maps to Day. A null
			// TimeSpan falls through both switches and yields null.
			switch (TimeSpan?.TotalSeconds)
			{
				// Only these three exact second counts map; 120 seconds returns null.
				case 1: return TimeInterval.Second1;
				case 60: return TimeInterval.Minute1;
				case 3600: return TimeInterval.Hour1;
			}

			return null;
		}
	}

	public DateTime? StartOn
	{
		get => Get<DateTime?>(default);
		set => Set(value);
	}

	public DateTime? EndsOn
	{
		get => Get<DateTime?>(default);
		set => Set(value);
	}

	public ObservableCollection<PricingLimitModel> Limits { get; set; } = new ();

	public ObservableCollection<PricingAttributeModel> Attributes { get; set; } = new ();
}
