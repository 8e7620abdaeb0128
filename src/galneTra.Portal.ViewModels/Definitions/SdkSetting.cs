/*
 * Holds the portal connection settings and builds the seed price list for self-hosted servers. The
 * portal address and every page link derive from one static base Uri. Token, Email and ServerId
 * are read from and written to WebCredentials, and IsConnected depends only on Token.
 * ServerPricingSeed runs MakePricings with a base price of 70. That yields a free plan, then a
 * Medium and a Standard plan for each interval spec, with multi-year amounts passed through
 * RoundToNearest.
 */
#region

using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Finances.Enums;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Settings.Definition;
using galneTra.Platform.Standard.Win32;
using galneTra.Portal.ViewModels.Resources;
using Server = galneTra.Portal.ViewModels.LocalServers.LocalServerModel;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Collections;
using System.Globalization;
using System.Text;

#endregion

namespace galneTra.Portal.ViewModels.Definitions;

[Setting]
public record SdkSetting : SettingBase
{
    /// <summary>
    /// Backing value for Uri; it is static, so every instance shares it, and while it is null the
    /// getter falls back to a default host.
    /// </summary>
    static Uri? _uri;
    /// <summary>
    /// Pins the record equality contract to SdkSetting, which the overrides at the end of the
    /// record rely on through base.Equals.
    /// </summary>
    protected override Type EqualityContract => typeof(SdkSetting);

    /// <summary>
    /// Because the relative path starts with a slash, it replaces any path on the base Uri, so the
    /// result is always the host root plus /api/newsletter/.
    /// </summary>
    public Uri NewsLetterUrl => new Uri(new Uri(Uri.AbsoluteUri), "/api/newsletter/");

    public static Uri Uri
    {
        // A null backing value picks the local http port 5000 address when IsDev is set, otherwise
        // the public host; assigning null later restores this fallback.
        get => _uri ?? (IsDev ? new Uri($"{Uri.UriSchemeHttp}://localhost:5000") : new Uri("https://www.campus-suite.example"));
        set => _uri = value;
    }

    /// <summary>
    /// Every page link below is built from the current Uri, so setting Uri first redirects all of
    /// them.
    /// </summary>
    public static Uri LoginPage => Uri.With("/login?return_path=/portal/settings/open-desktop");
    /// <summary>
    /// ServiceUri and SettingUri differ only in the path segment, services versus settings; the
    /// name is inserted unescaped.
    /// </summary>
    public static Uri ServiceUri(string serviceName) => Uri.With($"/portal/services/{serviceName}");
    public static Uri SettingUri(string serviceName) => Uri.With($"/portal/settings/{serviceName}");
    public static Uri SmsPage => ServiceUri("sms");
    public static Uri ServersPage => ServiceUri("servers");
    public static Uri OpenDesktopPage => SettingUri("open-desktop");
    public static Uri DownloadsPage => SettingUri("downloads");
    public static Uri LicenseLink
    {
        get
        {
            MachineSetting ms = new();
            // The query keys come from LocalServerModel property names through nameof, so renaming
            // those properties changes the link; the machine Id is awaited synchronously, so each
            // read of this property blocks until that task finishes.
            return ServersPage.With($"?{nameof(Server.Id)}={ms.Id.GetAwaiter().GetResult()}&{nameof(Server.Name)}={ms.Name}&{nameof(Server.Domain)}={ms.Domain}/{ms.UserName}");
        }
    }

    /// <summary>
    /// True exactly when Token is non-empty; Disconnect clears Token and makes this false.
    /// </summary>
    public bool IsConnected => Token.NotEmpty();

    public string Token
    {
        // Each value is stored under the key "<AppName>.SdkSetting.<Property>"; changing
        // Lang.AppName or the class or property name makes earlier stored values unreachable.
        // A value set through the setter (the Sdk:Token setting) is read first, as JwtSetting's secret.
        get => field.NotEmpty() ? field : WebCredentials.Get($"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(Token)}").Item2;
        // The assignment to field caches the value, so later reads return it without querying the
        // credential store until an empty value is cached.
        set => WebCredentials.Set($"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(Token)}", nameof(Token), field = value);
    }

    public string Email
    {
        // Unlike Token, Email and ServerId have no cached copy, so every read goes to the
        // credential store under the same AppName.SdkSetting.Property key scheme.
        get => WebCredentials.Get($"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(Email)}").Item2;
        set => WebCredentials.Set($"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(Email)}", nameof(Email), value);
    }

    public string ServerId
    {
        get => WebCredentials.Get($"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(ServerId)}").Item2;
        set => WebCredentials.Set($"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(ServerId)}", nameof(ServerId), value);
    }

    public void Disconnect()
    {
        // Goes through the Token setter, so both the cached value and the stored credential are
        // overwritten with an empty string.
        Token = string.Empty;
    }

    static long GetNextId<T>() => 0;

    // Interval specs crossed with the paid tiers by MakePricings.
    // SavingPct is the percentage taken off the multi-year prices and stored as their Discount.
    static readonly IntervalSpec[] _pricingIntervals =
    {
        new IntervalSpec(TimeInterval.Yearly, 1, 0, ""),
        new IntervalSpec(TimeInterval.TwoYearly, 2, 10, "TwoYearly"),
        new IntervalSpec(TimeInterval.ThreeYearly, 3, 30, "ThreeYearly"),
        new IntervalSpec(TimeInterval.FiveYearly, 5, 40, "FiveYearly")
    };

    public static IEnumerable<Pricing> ServerPricingSeed(Country country = default, Currency currency = default)
    {
        // 70 is the base yearly Medium price in whatever currency is passed; with the four
        // interval specs this yields nine pricings in all, one free plan plus a Medium and a
        // Standard for each interval.
        IEnumerable<Pricing> pricings = MakePricings(country, currency, 70);
        foreach(Pricing item in pricings)
        {
            yield return item;
        }
    }

    private static IEnumerable<Pricing> MakePricings(Country country, Currency currency, decimal basePrice)
    {
        // Free is yielded first; ListingOrder puts Free at 1, Medium at 2 and Standard at 3.
        yield return MakeFreePricing(country, currency);

        // Every interval spec crossed with every paid tier.
        foreach(IntervalSpec spec in _pricingIntervals)
        {
            // Medium and Standard share each spec, so their Numbers differ only by the tier
            // resource string.
            yield return MakeMediumPricing(spec, basePrice, country, currency);
            yield return MakeStandardPricing(spec, basePrice, country, currency);
        }
    }

    /// <summary>
    /// The free plan has no TimeSpan or Discounts, and its Number is the Free resource string
    /// followed by the country, so each country gets its own Number.
    /// </summary>
    private static Pricing MakeFreePricing(Country country, Currency currency) => new()
    {
        Number = $"{R.ResourceManager.GetString(nameof(R.Free))}{country}",
        Name = R.Free,
        Description = string.Format(R.galneTra_is_free_to_use_for_up_to__0__students_, 80),
        Unit = 1,
        ListingOrder = 1,
        Amount = MakeAmount(0m, currency, country),
        Limits = new ObservableHashSet<PricingLimit>(FreeLimits()),
        Attributes = new ObservableHashSet<PricingAttribute>(SupportAuditAttributes())
    };

    /// <summary>
    /// The Student limit of 80 matches the 80 formatted into the free plan's Description; change
    /// both together.
    /// </summary>
    private static PricingLimit[] FreeLimits() =>
    [
        new() { Name = EntityKind.Of<Student>(), Value = 80, ListingOrder = 1 },
        new() { Name = (EntityKind)"Staff", Value = 30, ListingOrder = 2 },
        new() { Name = (EntityKind)"Account", Value = 5, ListingOrder = 3 },
        new() { Name = (EntityKind)"FileEntry", Value = 200, ListingOrder = 6 }
    ];

    /// <summary>
    /// Enterprise uses ListingOrder 4, after Standard.
    /// </summary>
    private static Pricing MakeEnterprisePricing(Country country) => new()
    {
        Number = $"{R.ResourceManager.GetString(nameof(R.Enterprise))}{country}",
        Name = R.Enterprise,
        Unit = 1,
        ListingOrder = 4,
        // Amount is intentionally left at its default - enterprise agreements are quote-only.
        Limits = new ObservableHashSet<PricingLimit>(EnterpriseLimits()),
        Attributes = new ObservableHashSet<PricingAttribute>(EnterpriseAttributes())
    };

    /// <summary>
    /// Every limit here is left at its type's default Value.
    /// </summary>
    private static PricingLimit[] EnterpriseLimits() =>
    [
        new()
        {
            Name = EntityKind.Of<Student>(),
            Value = default,
            ListingOrder = 1
        },
        new()
        {
            Name = (EntityKind)"Staff",
            Value = default,
            ListingOrder = 2
        },
        new()
        {
            Name = (EntityKind)"Account",
            Value = default,
            ListingOrder = 3
        }
    ];

    /// <summary>
    /// Only Support is listed for Enterprise, set to true.
    /// </summary>
    private static PricingAttribute[] EnterpriseAttributes() =>
    [
        new()
        {
            Name = PricingAttributes.Support.GetName(),
            Description = PricingAttributes.Support.Description(),
            ListingOrder = 2,
            Value = true
        }
    ];

    /// <summary>
    /// The yearly Medium amount is the base price as is, 70; other intervals are rounded, e.g. two
    /// years 70·2·0.9 = 126 becomes 139, three years 147 becomes 149, five years 210 becomes 239.
    /// </summary>
    private static Pricing MakeMediumPricing(IntervalSpec spec, decimal basePrice, Country country, Currency currency) => MakePricing(
        number: $"{R.ResourceManager.GetString(nameof(R.Medium))}{spec.IntervalSuffix}{country}",
        name: R.Medium,
        listingOrder: 2,
        // Round to visual numbers
        amount: spec.Years == 1 ? basePrice : RoundToNearest(basePrice, years: spec.Years, multiplier: 1, savingPercentage: spec.SavingPct),
        currency: currency,
        country: country,
        spec: spec,
        limits: MediumLimits(),
        attributes: SupportAuditAttributes());

    private static PricingLimit[] MediumLimits() =>
    [
        new PricingLimit
        {
            Name = EntityKind.Of<Student>(),
            Value = 1000,
            ListingOrder = 1
        },
        new PricingLimit
        {
            Name = (EntityKind)"Staff",
            Value = 200,
            ListingOrder = 2
        },
        new PricingLimit
        {
            Name = (EntityKind)"Account",
            Value = 50,
            ListingOrder = 3
        },
        new PricingLimit
        {
            Name = (EntityKind)"FileEntry",
            Value = 1000,
            ListingOrder = 6
        },
    ];

    /// <summary>
    /// Standard is three times Medium and is rounded even for the yearly spec: 210 becomes 239, two
    /// years 378 becomes 379, three years 441 becomes 449, five years 630 becomes 639.
    /// </summary>
    private static Pricing MakeStandardPricing(IntervalSpec spec, decimal basePrice, Country country, Currency currency) => MakePricing(
        number: $"{R.ResourceManager.GetString(nameof(R.Standard))}{spec.IntervalSuffix}{country}",
        name: R.Standard,
        listingOrder: 3,
        // Round to visual numbers
        amount: RoundToNearest(basePrice, years: spec.Years, multiplier: 3, savingPercentage: spec.SavingPct),
        currency: currency,
        country: country,
        spec: spec,
        limits: StandardLimits(),
        attributes: StandardAttributes());

    private static PricingLimit[] StandardLimits() =>
    [
        new PricingLimit
        {
            Name = EntityKind.Of<Student>(),
            Value = 10000,
            ListingOrder = 1
        },
        new PricingLimit
        {
            Name = (EntityKind)"Staff",
            Value = 500,
            ListingOrder = 2
        },
        new PricingLimit
        {
            Name = (EntityKind)"Account",
            Value = 250,
            ListingOrder = 3
        },
        new PricingLimit
        {
            Name = (EntityKind)"FileEntry",
            Value = 20000,
            ListingOrder = 6
        }
    ];

    /// <summary>
    /// Used by both Free and Medium: Audit is set true, while Backups keeps its default Value.
    /// </summary>
    private static PricingAttribute[] SupportAuditAttributes() =>
    [
        new PricingAttribute
        {
            Name = PricingAttributes.Audit.GetName(),
            Description = PricingAttributes.Audit.Description(),
            ListingOrder = 3,
            Value = true
        },
        new PricingAttribute
        {
            Name = PricingAttributes.Backups.GetName(),
            Description = PricingAttributes.Backups.Description(),
            ListingOrder = 1
        }
    ];

    /// <summary>
    /// Standard sets both Audit and Backups true; Support keeps its default Value.
    /// </summary>
    private static PricingAttribute[] StandardAttributes() =>
    [
        // Same selling point as Medium with backups included.
        new PricingAttribute
        {
            Name = PricingAttributes.Audit.GetName(),
            Description = PricingAttributes.Audit.Description(),
            ListingOrder = 3,
            Value = true
        },
        new PricingAttribute
        {
            Name = PricingAttributes.Backups.GetName(),
            Description = PricingAttributes.Backups.Description(),
            ListingOrder = 1,
            Value = true,
        },
        new PricingAttribute
        {
            Name = PricingAttributes.Support.GetName(),
            Description = PricingAttributes.Support.Description(),
            ListingOrder = 2
        }
    ];

    /// <summary>
    /// The amount passed in already has the saving taken off by RoundToNearest; the Discount only
    /// records that percentage alongside it.
    /// </summary>
    private static Pricing MakePricing(string number, string name, int listingOrder, decimal amount, Currency currency, Country country, IntervalSpec spec, PricingLimit[] limits, PricingAttribute[] attributes) => new()
    {
        Number = number,
        Name = name,
        Description = PortalLang.Self_hosted_description,
        Unit = 1,
        ListingOrder = listingOrder,
        Amount = MakeAmount(amount, currency, country),
        TimeSpan = spec.Interval.AsTimeSpan(),
        Limits = new ObservableHashSet<PricingLimit>(limits),
        Attributes = new ObservableHashSet<PricingAttribute>(attributes),
        // SavingPct=0 happens for the 1-year baseline rows (no discount).
        Discounts = spec.SavingPct <= 0 ? new ObservableHashSet<Discount>() : new ObservableHashSet<Discount>([new Discount { Percent = spec.SavingPct }])
    };

    /// <summary>
    /// The Id always comes from GetNextId, whatever the value.
    /// </summary>
    private static Money MakeAmount(decimal value, Currency currency, Country country) => new()
    {
        Id = GetNextId<Money>(),
        Value = value,
        Currency = currency,
        Country = country
    };

    /// <summary>  Rounds the amount up to a number ending in 9 after the first digit.  </summary>
    private static decimal RoundToNearest(decimal basePrice, int years, int multiplier, int savingPercentage)
    {
        // Multiplies everything out and drops any fraction: 70 × 2 years × 1 × (90/100) = 126.
        decimal d = Math.Floor(basePrice * years * multiplier * ((100 - savingPercentage) / 100M));
        string p = d.ToString(CultureInfo.InvariantCulture);

        var repeatLen = p.Length;
        var closestLen = repeatLen - 1;
        // Despite its name, firstTwo holds every digit after the first: for "126" it is 26. The
        // floored amount needs at least two digits, or the substring is empty and the parse
        // throws.
        var firstTwo = Convert.ToInt32(p.Substring(repeatLen - closestLen));
        int closestThreeNumber;

        // The branch depends on how many digits remain after the first: one gives 9, two pick 39,
        // 49, 79 or 99, three pick 399 to 999, four pick 3999 to 9999, and five or more are kept
        // unchanged.
        if(firstTwo < 1000)
        {
            if(firstTwo < 10)
            {
                closestThreeNumber = 9;
            }
            else if(firstTwo < 100)
            {
                // The value rises to the next step above it, e.g. 26 becomes 39, 41 becomes 49 and
                // 78 becomes 79; a value equal to a step moves to the next one.
                closestThreeNumber = firstTwo < 39 ? 39 : firstTwo < 49 ? 49 : firstTwo < 79 ? 79 : 99;
            }
            else
            {
                closestThreeNumber = firstTwo < 399 ? 399 : firstTwo < 499 ? 499 : firstTwo < 799 ? 799 : 999;
            }
        }
        else if(firstTwo < 10000)
        {
            closestThreeNumber = (firstTwo < 3999 ? 3999 : firstTwo < 4999 ? 4999 : firstTwo < 7999 ? 7999 : 9999);
        }
        else
        {
            closestThreeNumber = firstTwo;
        }

        // make the number of zeros
        string z = closestThreeNumber.ToString(CultureInfo.InvariantCulture);
        // Padding restores leading zeros lost when parsing, e.g. "1050" leaves 50, which becomes
        // 79 and pads to "079".
        string y = z.PadLeft(closestLen, '0');
        // The char and string join as text, so the leading digit is kept, e.g. '1' + "39" gives
        // "139".
        string newNumberCloset = p[0] + y;

        // Replace a trailing 0x with 99
        decimal res = Convert.ToDecimal(newNumberCloset);
        int aa = newNumberCloset.Length;
        int lastTwoCloses = Convert.ToInt32(newNumberCloset.Substring(aa - 2));
        if(lastTwoCloses < 10)
        {
            var firstNumber = Convert.ToInt32(newNumberCloset.Substring(0, aa - 2)) - 1;
            var repeatedFirstCloseSize = newNumberCloset.Substring(newNumberCloset.Length - (repeatLen - 3));
            res = Convert.ToDecimal($"{firstNumber}{repeatedFirstCloseSize}99");
        }

        return res;
    }

    /// <summary>
    /// Years scales the base price, SavingPct is the percentage off, and IntervalSuffix is appended
    /// to each Number so every interval gets its own Number; the yearly suffix is empty.
    /// </summary>
    private sealed record IntervalSpec(TimeInterval Interval, int Years, int SavingPct, string IntervalSuffix);

    #region Records

    /// <summary>
    ///     Serves as the canonical text representation of a value.
    /// </summary>
    /// <returns> A string representation of the value. </returns>
    public override string ToString()
    {
        StringBuilder stringBuilder = new();
        stringBuilder.Append("SdkSetting");
        stringBuilder.Append(" { ");
        // PrintMembers returns true only when it wrote members, so the extra space gives
        // "SdkSetting { A = 1 }" and leaves an empty record as "SdkSetting { }".
        if(PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    /// <summary>
    ///     Generate the hash code for the <see cref="SdkSetting" />.
    /// </summary>
    /// <returns>
    ///     The hash code for <see cref="SdkSetting" />.
    /// </returns>
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    ///     Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">
    ///     An object to compare with this object.
    /// </param>
    /// <returns>
    ///     <b>True</b> if the current object is equal to the <paramref name="other" /> parameter;
    ///     otherwise, <b>False</b>.
    /// </returns>
    public virtual bool Equals(SdkSetting? other) => ReferenceEquals(this, other) || base.Equals(other);

    /// <summary>
    ///     Copy constructor
    /// </summary>
    /// <param name="original">
    ///     The original <see cref="SdkSetting" />.
    /// </param>
    protected SdkSetting(SdkSetting original) : base(original)
    { }

    /// <inheritdoc />
    public SdkSetting()
    { }

    #endregion
}
