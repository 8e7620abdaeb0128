/*
 * Keeps the portal account connection (token, e-mail and server id) in the system credential store
 * under keys built from the application name, this record's name and the property name. Every read
 * and write goes straight to that store and nothing is cached in the record. A static, overridable
 * base address feeds the newsletter endpoint. LicensePricingSeed settles on a country and currency
 * from its arguments or the current UI culture, and falls back to US dollars when the culture's
 * currency has no seed row. It then yields eight plans, pricing the multi-year and Standard ones
 * through a local Compute that multiplies, discounts, floors and reshapes the trailing digits.
 */
using System.Globalization;

namespace galneTra.Portal.Standard
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Platform.Geo.Standard;
    using Platform.Geo.Standard.Culture;
    using Platform.Models.Economat;
    using Platform.Models.Economat.Enums;
    using Platform.Models.Settings;
    using Platform.Models.Settings.Definition;
    using Platform.Models.Shared;
    using Platform.Standard.Extensions;
    using Platform.Standard.Models;
    using Platform.Standard.Models.Definition.Dates;
    using Platform.Standard.Win32;

    /// <summary>
    /// Instance members go to the credential store on every access, so two instances of this record
    /// see the same stored values; only the base address and the pricing seed are static.
    /// </summary>
    [Setting]
    public record SdkSetting : SettingBase
    {
        /// <summary>
        /// Shared by every instance and the static Uri property; while it is null the getter falls
        /// back to a built-in address chosen by IsDev.
        /// </summary>
        private static Uri _uri;

        /// <summary>
        /// The relative part starts with a slash, so it replaces the base's whole path. The result
        /// is always the base's scheme, host and port followed by /api/newsletter/. A new Uri is
        /// built on every access, so it follows any later assignment to Uri.
        /// </summary>
        public Uri NewsLetterUrl => new Uri(new Uri(Uri.AbsoluteUri), "/api/newsletter/");

        /// <summary>
        /// Assigning a value overrides the default for the whole process. Assigning null brings the
        /// default back, because the getter only tests _uri for null.
        /// </summary>
        public static Uri Uri
        {
            // IsDev is evaluated on every get while no override is set. The development default
            // uses plain http on local port 3000; otherwise the fixed https address is returned.
            get { return _uri ?? (IsDev ? new Uri($"{Uri.UriSchemeHttp}://localhost:3000") : new Uri("https://portal.example")); }
            set { _uri = value; }
        }

        /// <summary>
        /// Reads the same key as the Token getter, so it reflects whatever Token last stored. Item2
        /// of the returned tuple is the part that every getter in this record reads back as the
        /// stored value.
        /// </summary>
        public bool IsConnected => !WebCredentials.Get($@"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(Token)}").Item2.IsEmpty();

        /// <summary>
        /// The key joins Lang.AppName, the record name and the property name with dots. Token,
        /// Email and ServerId therefore each get their own entry, and settings under another
        /// application name never share them.
        /// </summary>
        public string Token
        {
            get { return WebCredentials.Get($@"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(Token)}").Item2; }
            // Writes through to the store at once; the second argument to Set is simply the
            // property name, and the key is the same string the getter and IsConnected build.
            set { WebCredentials.Set($@"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(Token)}", nameof(Token), value); }
        }

        /// <summary>
        /// Stored apart from the token under its own key, and Disconnect does not touch it, so the
        /// e-mail remains after disconnecting.
        /// </summary>
        public string Email
        {
            get { return WebCredentials.Get($@"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(Email)}").Item2; }
            set { WebCredentials.Set($@"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(Email)}", nameof(Email), value); }
        }
 
        /// <summary>
        /// Like Email, kept in its own credential entry and left in place by Disconnect.
        /// </summary>
        public string ServerId
        {
            get { return WebCredentials.Get($@"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(ServerId)}").Item2; }
            set { WebCredentials.Set($@"{Lang.AppName}.{nameof(SdkSetting)}.{nameof(ServerId)}", nameof(ServerId), value); }
        }
  
        /// <summary>
        /// Clears only the token entry. IsConnected reads that same entry, so the token is the one
        /// value that decides the connected state, while Email and ServerId keep their stored
        /// values.
        /// </summary>
        public void Disconnect()
        {
            // Goes through the Token setter, so the existing credential key is overwritten with an
            // empty value rather than removed by a separate call.
            Token = string.Empty;
        }

        /// <summary>
        /// An iterator, so nothing runs until enumeration: the UI culture is read and all plans
        /// built on the first MoveNext. Every new enumeration repeats that work and can pick up a
        /// different culture. Arguments left at Country.NA or Currency.NA are filled from the
        /// culture.
        /// </summary>
        public static IEnumerable<Pricing> LicensePricingSeed(Country country = Country.NA,
                                                              Currency currency = Currency.NA)
        {
            // Each row pairs a country, a currency and the one-year Medium base price. The price
            // is looked up by country alone; the currency column is used only to test whether the
            // culture's currency is supported. Standard yearly is three times this base, so 49
            // becomes 147 before rounding.
            var seed = new (Country, Currency, decimal)[]
                       {
                           (Country.US, Currency.USD, 49),
                           (Country.FR, Currency.EUR, 49),
                           (Country.CG, Currency.XAF, 24_999),
                           (Country.SN, Currency.XOF, 24_999),
                           (Country.MA, Currency.MAD, 499),
                       };

            Currency userCurrency;
            // The culture's country and currency are read even when both arguments are supplied,
            // because the support check below tests the culture's currency rather than the
            // currency argument.
            var (countryFromRegion, currencyFromRegion) = CultureInfo.CurrentUICulture.Get();

            userCurrency = currencyFromRegion;

            // Only the NA value is replaced; any other country passes through unchanged, including
            // one that has no seed row.
            if (country == Country.NA)
            {
                country = countryFromRegion;
            }

            // Same rule as for the country: an explicit currency is kept, NA takes the culture's
            // currency.
            if (currency == Currency.NA)
            {
                currency = userCurrency;
            }

            // When the UI culture's currency has no seed row, country and currency are both forced
            // to US and USD, overriding explicit arguments as well. For example, a caller passing
            // Country.FR under a culture whose currency is outside USD, EUR, XAF, XOF and MAD gets
            // dollar plans built on 49.
            if (seed.All(x => x.Item2 != userCurrency))
            {
                country = Country.US;
                currency = Currency.USD;
            }

            // These three percentages feed both Compute and the Discount on the matching
            // multi-year plan, so one change updates the charged price and the shown discount
            // together. Because Compute rounds, the charged price is not exactly the undiscounted
            // price less this percentage.
            var twoYearlySavingPercentage = 10;
            // At a base of 49, Medium three-year is 49 × 3 = 147, and 70 percent of that is 102.9;
            // Compute turns it into 99.
            var threeYearlySavingPercentage = 30;
            // At a base of 49, Medium five-year is 49 × 5 = 245, and 60 percent of that is exactly
            // 147; Compute raises it to 149.
            var fiveYearlySavingPercentage = 40;

            // Returns basePrice × year × multiplier less savingPercentage, floored to a whole
            // number and then reshaped as text. The leading digit is kept and the digits after it
            // are raised to the top of their band, keeping their width. Every conversion to text
            // uses the invariant culture, so the UI culture's number format never changes the
            // digits.
            decimal Compute(decimal basePrice,
                            int year,
                            int multiplier,
                            int savingPercentage)
            {
                // The saving becomes a decimal factor, (100 − 10) / 100 = 0.9 for two years, and
                // Math.Floor drops any fraction. Medium two-year at 49 is 49 × 2 × 1 × 0.9 = 88.2,
                // which is floored to 88.
                var baseValue = Math.Floor(basePrice * year * multiplier * ((100M - savingPercentage) / 100));
                // decimalPlaces holds the length of the floored price's invariant string, which
                // for a whole positive number is its digit count: 2 for 88, 3 for 147, 5 for
                // 74997.
                var decimalPlaces = baseValue.ToString(CultureInfo.InvariantCulture).Length;
                // divisor is every digit after the first, read as an integer, so leading zeros
                // vanish: 88 gives 8, 147 gives 47, 102 gives 2, 74997 gives 4997.
                var divisor = Convert.ToInt32(baseValue.ToString(CultureInfo.InvariantCulture).Substring(baseValue.ToString(CultureInfo.InvariantCulture).Length - (decimalPlaces - 1)));

                // Each band raises divisor to the band's top value: 8 becomes 9, 47 becomes 49, 64
                // becomes 79, 497 becomes 499, 4997 becomes 4999. The exact values 99 and 999, and
                // anything from 9999 up, are kept as they are. The bands never lower the tail, so
                // before the last-two-digit step below the price is never under the floored value.
                var temp = divisor switch
                           {
                               < 10     => 9,
                               < 39     => 39,
                               < 49     => 49,
                               < 79     => 79,
                               < 99     => 99,
                               < 100    => divisor,
                               < 399    => 399,
                               < 499    => 499,
                               < 799    => 799,
                               < 999    => 999,
                               < 1000   => divisor,
                               < 3999   => 3999,
                               < 4999   => 4999,
                               < 7999   => 7999,
                               < 9999   => 9999,
                               _        => divisor,
                           };

                // computed holds the new tail as text. It can be shorter than the original tail
                // when that tail began with zeros, as 02 does for 102.
                var computed = temp.ToString();
                // missing is the number of characters lost that way. For 102 the tail was two wide
                // but 9 is one wide, so missing is 1.
                var missing = decimalPlaces - 1 - computed.ToString(CultureInfo.InvariantCulture).Length;

                if (0 < missing)
                {
                    // Padding with zeros restores the tail's original width, so the leading digit
                    // keeps its place value: 9 becomes 09 and 102 turns into 109 rather than 19.
                    computed = computed.ToString(CultureInfo.InvariantCulture).PadLeft(decimalPlaces - 1, '0');
                }

                // The Substring starts at 0 with a length that reduces to 1, so only the leading
                // digit of the floored price is kept and the padded tail is appended. For Standard
                // yearly, 1 and 49 give 149 at a base of 49, and 7 and 4999 give 74999 at a base
                // of 24 999.
                var stringComputedPricing = baseValue.ToString(CultureInfo.InvariantCulture)
                                                     .Substring(0, decimalPlaces - (decimalPlaces - 1)) +
                                            computed;

                // The string holds only the digits assembled above, so parsing it with
                // Convert.ToDecimal has no separator that a culture could read differently.
                var result = Convert.ToDecimal(stringComputedPricing);

                // Reads the last two digits of the reshaped price. Band tops end in 39, 49, 79 or
                // 99, so they never fall under 10. The branch below runs only when a short tail
                // was zero-padded, as 2 was to 09, or when a tail of 9999 or more was kept and
                // ends in 00 to 09.
                var trueComputedDecimalPlaces = result.ToString(CultureInfo.InvariantCulture).Length;
                var trueComputedDivisor = Convert.ToInt32(result.ToString(CultureInfo.InvariantCulture).Substring(trueComputedDecimalPlaces - 2));

                // Medium three-year at a base of 49 reaches this point: the reshaped 109 ends in
                // 09. Standard three-year does too, because 308 has become 309.
                if (trueComputedDivisor < 10)
                {
                    // The digits before the last two, read as an integer: 1 for 109, 3 for 309.
                    var stringComputedPricingNextInteger = Convert.ToInt32(result.ToString(CultureInfo.InvariantCulture).Substring(0, trueComputedDecimalPlaces - 2));

                    // Lowering that prefix by one is what takes the price below the floored value
                    // in this branch: 1 becomes 0 for 109, and 3 becomes 2 for 309.
                    var nextInteger = (stringComputedPricingNextInteger - 1).ToString();

                    // Takes the last decimalPlaces − 3 characters of the reshaped price, where
                    // decimalPlaces is still the floored price's length. For a three-digit price
                    // that count is zero, so the substring is empty.
                    var subDecimalPlaces = result.ToString(CultureInfo.InvariantCulture).Substring(result.ToString(CultureInfo.InvariantCulture).Length - (decimalPlaces - 3));

                    // Joins the lowered prefix, that substring and 99. For 109 that is 0, nothing
                    // and 99, and the parse drops the leading zero to give 99; for 309 it gives
                    // 299.
                    result = Convert.ToDecimal(nextInteger + subDecimalPlaces + 99.ToString());
                }

                // The caller writes this value straight into Amount.Value with no further
                // rounding.
                return result;
            }

            // GetPricings receives the settled country and currency plus the base price of the
            // seed row for that country. A country with no row matches the default tuple, whose
            // price is 0. ToList builds all eight plans, every Compute call included, before the
            // first is yielded, so an exception appears before any plan reaches the caller.
            foreach (var pricing in GetPricings(country, currency, seed.FirstOrDefault(x => x.Item1 == country).Item3).ToList())
            {
                // Plans come out in the order GetPricings yields them: Free, Enterprise, Medium
                // and Standard yearly, then Medium and Standard for two, three and five years.
                yield return pricing;
            }

            // Every priced plan takes its currency and country from these arguments, so all
            // amounts in one enumeration share one currency. Sorting by ListingOrder groups Free
            // (1), the four Medium terms (2), the four Standard terms (3) and Enterprise (4);
            // terms inside a group share that value.
            IEnumerable<Pricing> GetPricings(Country pricingCountry,
                                             Currency pricingCurrency,
                                             decimal pricingBasePrice)
            {
                // Number uses the invariant-culture resource string for Free, so it stays the same
                // under every UI language, while Name is the localized text. The Amount is a zero
                // value in the settled currency, and no TimeSpan is set.
                yield return new()
                             {
                                 Number            = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Free)),
                                 InventoryId       = (Indentifier.Id)"galneTra",
                                 Name              = Lang.Free,
                                 Description       = string.Format(Lang.galneTra_is_free_to_use_for_up_to__0__students_, 80),
                                 Amount            = new()
                                                     {
                                                         Id = 2,
                                                         Currency = pricingCurrency,
                                                         Value    = 0,
                                                         Country  = pricingCountry,
                                                     },
                                 Unit              = 1,
                                 ListingOrder      = 1,
                                 Limits            = new HashSet<PricingLimit>
                                 {
                                     new()
                                     {
                                         // This 80 is repeated as a literal in the Description
                                         // above, so the stated student allowance and the enforced
                                         // limit must be changed together.
                                         Name         = EntityKind.Student,
                                         Value        = 80,
                                         ListingOrder = 1,
                                     },
                                     new()
                                     {
                                         Name         = EntityKind.Parent,
                                         Value        = 30,
                                         ListingOrder = 2,
                                     },
                                     new()
                                     {
                                         Name         = EntityKind.Teacher,
                                         Value        = 5,
                                         ListingOrder = 3,
                                     },
                                     new()
                                     {
                                         Name         = EntityKind.AIToken,
                                         Value        = 200,
                                         ListingOrder = 6,
                                     },
                                 },

                                 Attributes        = new HashSet<PricingAttribute>
                                 {
                                     new()
                                     {
                                         // Only Cancellable carries Value = true in this plan; the
                                         // AlwaysOn entry leaves Value at its default.
                                         Name        = PricingAttributes.Cancellable.GetName(),
                                         Description = PricingAttributes.Cancellable.Description(),
                                         ListingOrder = 3,
                                         Value        = true,
                                     },
                                     new()
                                     {
                                         Name        = PricingAttributes.AlwaysOn.GetName(),
                                         Description = PricingAttributes.AlwaysOn.Description(),
                                         ListingOrder = 1,
                                     },
                                 }
                             };

                // Enterprise sets no Amount and no TimeSpan, so it carries no price here. Its
                // ListingOrder of 4 places it after every Standard term, even though it is yielded
                // second.
                yield return new()
                             {
                                 Number       = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Enterprise)),
                                 InventoryId  = (Indentifier.Id)"galneTra",
                                 Name         = Lang.Enterprise,
                                 ListingOrder = 4,
                                 Unit         = 1,

                                 Limits = new HashSet<PricingLimit>
                                          {
                                              new()
                                              {
                                                  // Every Enterprise limit takes default as its Value,
                                                  // and Enterprise has no AIToken entry, unlike the
                                                  // other tiers.
                                                  Name         = EntityKind.Student,
                                                  Value        = default,
                                                  ListingOrder = 1,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Parent,
                                                  Value        = default,
                                                  ListingOrder = 2,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Teacher,
                                                  Value        = default,
                                                  ListingOrder = 3,
                                              },
                                          },

                                 Attributes = new HashSet<PricingAttribute>
                                              {
                                                  new()
                                                  {
                                                      // AutoRenew is Enterprise's only attribute, with
                                                      // Value true; it has neither Cancellable nor
                                                      // AlwaysOn.
                                                      Name        = PricingAttributes.AutoRenew.GetName(),
                                                      Description = PricingAttributes.AutoRenew.Description(),
                                                      ListingOrder = 2,
                                                      Value       = true,
                                                  },
                                              },
                             };

                // The yearly Medium plan takes the seed base price as is, without Compute, so it
                // is the one priced amount that is not reshaped. Amount Id 3 is shared by every
                // Medium term.
                yield return new()
                             {
                                 Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Medium)),
                                 InventoryId = (Indentifier.Id)"galneTra",
                                 Name = Lang.Medium,
                                 Amount = new()
                                          {
                                              Id = 3,
                                              Value    = pricingBasePrice,
                                              Currency = pricingCurrency,
                                              Country  = pricingCountry,
                                          },
                                 Unit = 1,
                                 TimeSpan = TimeInterval.Yearly.AsTimeSpan(),
                                 ListingOrder = 2,

                                 Limits = new HashSet<PricingLimit>
                                          {
                                              new()
                                              {
                                                  // Every Medium term repeats this limit set
                                                  // literally, so a change here has to be copied into
                                                  // the two-, three- and five-year Medium plans.
                                                  Name         = EntityKind.Student,
                                                  Value        = 1000,
                                                  ListingOrder = 1,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Parent,
                                                  Value        = 200,
                                                  ListingOrder = 2,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Teacher,
                                                  Value        = 50,
                                                  ListingOrder = 3,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.AIToken,
                                                  Value        = 1_000,
                                                  ListingOrder = 6,
                                              },
                                          },

                                 Attributes = new HashSet<PricingAttribute>
                                              {
                                                  new()
                                                  {
                                                      // As in Free, AlwaysOn comes first with ListingOrder
                                                      // 1 and Cancellable third; Medium has no AutoRenew
                                                      // entry, unlike Standard.
                                                      Name        = PricingAttributes.Cancellable.GetName(),
                                                      Description = PricingAttributes.Cancellable.Description(),
                                                      ListingOrder = 3,
                                                      Value       = true,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AlwaysOn.GetName(),
                                                      Description = PricingAttributes.AlwaysOn.Description(),
                                                      ListingOrder = 1,
                                                  },
                                              },
                             };

                // Standard yearly is three Medium base prices with no saving, reshaped by Compute:
                // 49 gives 147 and then 149, 499 gives 1497 and then 1499, and 24 999 gives 74997
                // and then 74999. Amount Id 4 is shared by every Standard term.
                yield return new()
                             {
                                 Number       = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Standard)),
                                 InventoryId  = (Indentifier.Id)"galneTra",
                                 Name         = Lang.Standard,

                                 Amount      = new()
                                               {
                                                   Id       = 4,
                                                   Value    = Compute(pricingBasePrice, 1, 3, 0),
                                                   Currency = pricingCurrency,
                                                   Country  = pricingCountry,
                                               },
                                 
                                 TimeSpan     = TimeInterval.Yearly.AsTimeSpan(),
                                 ListingOrder = 3,
                                 Unit         = 1,
                                 
                                 Limits = new HashSet<PricingLimit>
                                          {
                                              new()
                                              {
                                                  // Standard allows ten times Medium's students, with
                                                  // larger parent, teacher and AI token limits; each
                                                  // Standard term below repeats this set, so edits
                                                  // must be copied to all four.
                                                  Name         = EntityKind.Student,
                                                  Value        = 10_000,
                                                  ListingOrder = 1,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Parent,
                                                  Value        = 500,
                                                  ListingOrder = 2,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Teacher,
                                                  Value        = 250,
                                                  ListingOrder = 3,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.AIToken,
                                                  Value        = 20_000,
                                                  ListingOrder = 6,
                                              },
                                          },

                                 Attributes = new HashSet<PricingAttribute>
                                              {
                                                  new()
                                                  {
  
                                                      // Standard carries all three attributes: Cancellable
                                                      // and AlwaysOn are set true, while AutoRenew leaves
                                                      // Value at its default.
                                                      Name        = PricingAttributes.Cancellable.GetName(),
                                                      Description = PricingAttributes.Cancellable.Description(),
                                                      ListingOrder = 3,
                                                      Value       = true,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AlwaysOn.GetName(),
                                                      Description = PricingAttributes.AlwaysOn.Description(),
                                                      Value        = true,
                                                      ListingOrder = 1,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AutoRenew.GetName(),
                                                      Description = PricingAttributes.AutoRenew.Description(),
                                                      ListingOrder = 2,
                                                  },
                                              },
                             };

                // TwoYearly is appended to the invariant Medium name, so Number tells this plan
                // apart from the yearly one. Name, Amount Id and ListingOrder stay as for yearly
                // Medium. At 49 the amount is 49 × 2 × 0.9 = 88.2, floored to 88, whose tail 8
                // rises to 9 to give 89; at 499 the result is 898, whose tail rises to 899.
                yield return new()
                             {
                                 Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Medium)) + "TwoYearly",
                                 InventoryId = (Indentifier.Id)"galneTra",
                                 Name = Lang.Medium,
                                 Amount = new()
                                          {
                                              Id = 3,
                                              Value    = Compute(pricingBasePrice, 2, 1, twoYearlySavingPercentage),
                                              Currency = pricingCurrency,
                                              Country  = pricingCountry,
                                          },
                                 Unit = 1,
                                 TimeSpan = TimeInterval.TwoYearly.AsTimeSpan(),
                                 ListingOrder = 2,

                                 Limits = new HashSet<PricingLimit>
                                          {
                                              new()
                                              {
                                                  // Same Medium limits as the yearly plan; a longer
                                                  // term changes only the price and TimeSpan, never
                                                  // the allowances.
                                                  Name         = EntityKind.Student,
                                                  Value        = 1000,
                                                  ListingOrder = 1,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Parent,
                                                  Value        = 200,
                                                  ListingOrder = 2,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Teacher,
                                                  Value        = 50,
                                                  ListingOrder = 3,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.AIToken,
                                                  Value        = 1_000,
                                                  ListingOrder = 6,
                                              },
                                          },

                                 Attributes = new HashSet<PricingAttribute>
                                              {
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.Cancellable.GetName(),
                                                      Description = PricingAttributes.Cancellable.Description(),
                                                      ListingOrder = 3,
                                                      Value       = true,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AlwaysOn.GetName(),
                                                      Description = PricingAttributes.AlwaysOn.Description(),
                                                      ListingOrder = 1,
                                                  },
                                              },
                                 Discounts =
                                 [
                                     new()
                                     {
                                         // The discount reuses the 10 percent that Compute
                                         // applied, although the charged 89 is about 9 percent
                                         // below the undiscounted 98 because of the rounding.
                                         Percent = twoYearlySavingPercentage,
                                     },
                                 ]
                             };

                // At 49 the amount is 49 × 2 × 3 × 0.9 = 264.6, floored to 264. The tail 64 falls
                // under < 79, which gives 279.
                yield return new()
                             {
                                 Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Standard)) + "TwoYearly",
                                 InventoryId = (Indentifier.Id)"galneTra",
                                 Name = Lang.Standard,
                                 Amount = new()
                                          {
                                              Id = 4,
                                              Value    = Compute(pricingBasePrice, 2, 3, twoYearlySavingPercentage),
                                              Currency = pricingCurrency,
                                              Country  = pricingCountry,
                                          },

                                 TimeSpan     = TimeInterval.TwoYearly.AsTimeSpan(),
                                 ListingOrder = 3,
                                 Unit         = 1,

                                 Limits = new HashSet<PricingLimit>
                                          {
                                              new()
                                              {
                                                  // Same Standard limits as the yearly plan, copied
                                                  // literally.
                                                  Name         = EntityKind.Student,
                                                  Value        = 10_000,
                                                  ListingOrder = 1,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Parent,
                                                  Value        = 500,
                                                  ListingOrder = 2,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Teacher,
                                                  Value        = 250,
                                                  ListingOrder = 3,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.AIToken,
                                                  Value        = 20_000,
                                                  ListingOrder = 6,
                                              },
                                          },

                                 Attributes = new HashSet<PricingAttribute>
                                              {
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.Cancellable.GetName(),
                                                      Description = PricingAttributes.Cancellable.Description(),
                                                      ListingOrder = 3,
                                                      Value       = true,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AlwaysOn.GetName(),
                                                      Description = PricingAttributes.AlwaysOn.Description(),
                                                      Value       = true,
                                                      ListingOrder = 1,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AutoRenew.GetName(),
                                                      Description = PricingAttributes.AutoRenew.Description(),
                                                      ListingOrder = 2,
                                                  },
                                              },
                                 Discounts =
                                 [
                                     new()
                                     {
                                         // Shares the same 10 percent local as the two-year Medium
                                         // plan, so both two-year discounts always match.
                                         Percent = twoYearlySavingPercentage,
                                     },
                                 ]
                             };
                

                // At 49 the amount is 49 × 3 × 0.7 = 102.9, floored to 102. The tail 2 becomes 09
                // after padding, and the last-two-digit step turns 109 into 99.
                yield return new()
                             {
                                 Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Medium)) + "ThreeYearly",
                                 InventoryId = (Indentifier.Id)"galneTra",
                                 Name = Lang.Medium,
                                 Amount = new()
                                          {
                                              Id = 3,
                                              Value    = Compute(pricingBasePrice, 3, 1, threeYearlySavingPercentage),
                                              Currency = pricingCurrency,
                                              Country  = pricingCountry,
                                          },
                                 Unit = 1,
                                 TimeSpan = TimeInterval.ThreeYearly.AsTimeSpan(),
                                 ListingOrder = 2,

                                 Limits = new HashSet<PricingLimit>
                                          {
                                              new()
                                              {
                                                  // Same Medium limits as the other terms.
                                                  Name         = EntityKind.Student,
                                                  Value        = 1000,
                                                  ListingOrder = 1,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Parent,
                                                  Value        = 200,
                                                  ListingOrder = 2,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Teacher,
                                                  Value        = 50,
                                                  ListingOrder = 3,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.AIToken,
                                                  Value        = 1_000,
                                                  ListingOrder = 6,
                                              },
                                          },

                                 Attributes = new HashSet<PricingAttribute>
                                              {
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.Cancellable.GetName(),
                                                      Description = PricingAttributes.Cancellable.Description(),
                                                      ListingOrder = 3,

                                                      Value       = true,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AlwaysOn.GetName(),
                                                      Description = PricingAttributes.AlwaysOn.Description(),
                                                      ListingOrder = 1,
                                                  },
                                              },
                                 Discounts =
                                 [
                                     new()
                                     {
                                         // The 30 percent shown here sits beside a charge of 99
                                         // against an undiscounted 147, which is about 33 percent
                                         // less.
                                         Percent = threeYearlySavingPercentage,
                                     },
                                 ]
                             };

                // At 49 the amount is 49 × 3 × 3 × 0.7 = 308.7, floored to 308. The tail 08
                // becomes 09, and the last-two-digit step lowers 309 to 299. At 499 the floored
                // 3143 has tail 143, which rises to 399, giving 3399.
                yield return new()
                             {
                                 Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Standard)) + "ThreeYearly",
                                 InventoryId = (Indentifier.Id)"galneTra",
                                 Name = Lang.Standard,
                                 Amount = new()
                                          {
                                              Id = 4,
                                              Value    = Compute(pricingBasePrice, 3, 3, threeYearlySavingPercentage),
                                              Currency = pricingCurrency,
                                              Country  = pricingCountry,
                                          },
                                 TimeSpan     = TimeInterval.ThreeYearly.AsTimeSpan(),
                                 ListingOrder = 3,
                                 Unit         = 1,

                                 Limits = new HashSet<PricingLimit>
                                          {
                                              new()
                                              {
                                                  // Same Standard limits as the other terms.
                                                  Name         = EntityKind.Student,
                                                  Value        = 10_000,
                                                  ListingOrder = 1,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Parent,
                                                  Value        = 500,
                                                  ListingOrder = 2,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Teacher,
                                                  Value        = 250,
                                                  ListingOrder = 3,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.AIToken,
                                                  Value        = 20_000,
                                                  ListingOrder = 6,
                                              },
                                          },

                                 Attributes = new HashSet<PricingAttribute>
                                              {
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.Cancellable.GetName(),
                                                      Description = PricingAttributes.Cancellable.Description(),
                                                      ListingOrder = 3,

                                                      Value       = true,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AlwaysOn.GetName(),
                                                      Description = PricingAttributes.AlwaysOn.Description(),
                                                      Value       = true,
                                                      ListingOrder = 1,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AutoRenew.GetName(),
                                                      Description = PricingAttributes.AutoRenew.Description(),
                                                      ListingOrder = 2,
                                                  },
                                              },
                                 Discounts =
                                 [
                                     new Discount()
                                     {
                                         // Shares the three-year local with Medium three-year, so
                                         // both plans always show the same percentage.
                                         Percent = threeYearlySavingPercentage,
                                     },
                                 ]
                             };

                // At 49 the amount is 49 × 5 × 0.6 = 147 exactly. Its tail 47 rises to 49, giving
                // 149, the same amount as Standard yearly at that base.
                yield return new()
                             {
                                 Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Medium)) + "FiveYearly",
                                 InventoryId = (Indentifier.Id)"galneTra",
                                 Name = Lang.Medium,
                                 Amount = new()
                                          {
                                              Id = 3,
                                              Value    = Compute(pricingBasePrice, 5, 1, fiveYearlySavingPercentage),
                                              Currency = pricingCurrency,
                                              Country  = pricingCountry,
                                          },
                                 Unit = 1,
                                 TimeSpan = TimeInterval.FiveYearly.AsTimeSpan(),
                                 ListingOrder = 2,

                                 Limits = new HashSet<PricingLimit>
                                          {
                                              new()
                                              {
                                                  // Same Medium limits as the other terms.
                                                  Name         = EntityKind.Student,
                                                  Value        = 1000,
                                                  ListingOrder = 1,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Parent,
                                                  Value        = 200,
                                                  ListingOrder = 2,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Teacher,
                                                  Value        = 50,
                                                  ListingOrder = 3,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.AIToken,
                                                  Value        = 1_000,
                                                  ListingOrder = 6,
                                              },
                                          },

                                 Attributes = new HashSet<PricingAttribute>
                                              {
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.Cancellable.GetName(),
                                                      Description = PricingAttributes.Cancellable.Description(),
                                                      ListingOrder = 3,
                                                      Value       = true,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AlwaysOn.GetName(),
                                                      Description = PricingAttributes.AlwaysOn.Description(),
                                                      ListingOrder = 1,
                                                  },
                                              },

                                 Discounts =
                                 [
                                     new Discount()
                                     {
                                         // 40 percent is the largest saving; at 49 the charge of
                                         // 149 is about 39 percent below the undiscounted 245.
                                         Percent = fiveYearlySavingPercentage,
                                     },
                                 ]
                             };

                // At 49 the amount is 49 × 5 × 3 × 0.6 = 441, whose tail 41 falls under < 49,
                // giving 449. At the XAF base, 24 999 × 15 × 0.6 = 224 991; its tail 24 991 is at
                // least 9999 and is kept, so the amount stays 224 991.
                yield return new()
                             {
                                 Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Standard)) + "FiveYearly",
                                 InventoryId = (Indentifier.Id)"galneTra",
                                 Name = Lang.Standard,
                                 Amount = new()
                                          {
                                              Id = 4,
                                              Value    = Compute(pricingBasePrice, 5, 3, fiveYearlySavingPercentage),
                                              Currency = pricingCurrency,
                                              Country  = pricingCountry,
                                          },

                                 TimeSpan     = TimeInterval.FiveYearly.AsTimeSpan(),
                                 ListingOrder = 3,
                                 Unit         = 1,

                                 Limits = new HashSet<PricingLimit>
                                          {
                                              new()
                                              {
                                                  // Same Standard limits as the other terms.
                                                  Name         = EntityKind.Student,
                                                  Value        = 10_000,
                                                  ListingOrder = 1,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Parent,
                                                  Value        = 500,
                                                  ListingOrder = 2,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.Teacher,
                                                  Value        = 250,
                                                  ListingOrder = 3,
                                              },
                                              new()
                                              {
                                                  Name         = EntityKind.AIToken,
                                                  Value        = 20_000,
                                                  ListingOrder = 6,
                                              },
                                          },

                                 Attributes = new HashSet<PricingAttribute>
                                              {
                                                  new()
                                                  {
                                                      // As in the other Standard terms, Cancellable and
                                                      // AlwaysOn are true and AutoRenew keeps its default
                                                      // Value.
                                                      Name        = PricingAttributes.Cancellable.GetName(),
                                                      Description = PricingAttributes.Cancellable.Description(),
                                                      ListingOrder = 3,

                                                      Value       = true,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AlwaysOn.GetName(),
                                                      Description = PricingAttributes.AlwaysOn.Description(),
                                                      Value       = true,
                                                      ListingOrder = 1,
                                                  },
                                                  new()
                                                  {
                                                      Name        = PricingAttributes.AutoRenew.GetName(),
                                                      Description = PricingAttributes.AutoRenew.Description(),
                                                      ListingOrder = 2,
                                                  },
                                              },
                                 Discounts =
                                 [
                                     new Discount()
                                     {
                                         // Shares the five-year local with Medium five-year; this
                                         // is the last plan, so once it is built the outer ToList
                                         // holds all eight.
                                         Percent = fiveYearlySavingPercentage,
                                     },
                                 ]
                             };
            }
        }
    }
}
