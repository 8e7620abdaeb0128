/*
 * Holds connection settings for the content site and seeds the yearly licence tiers. The site
 * address lives in a static field shared by all instances, and the newsletter address is built
 * from it. Token, e-mail and server id are not kept on the record: every read and write goes
 * through WebCredentials, under keys built from the app name, the setting name and the property
 * name. LicensePricingSeed lazily builds four priced tiers from the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Win32;
namespace galneTra.Cms.Standard
{
	/// <summary>The cms sdk setting</summary>
	[Setting]
	public record CmsSdkSetting : SettingBase
	{
		/// <summary>The uri</summary>
		static Uri? _uri;

		/// <inheritdoc />
		public Uri NewsLetterUrl => new Uri(new Uri(Uri.AbsoluteUri), "/api/newsletter/");

		/// <inheritdoc />
		public static Uri Uri
		{
			get
			{
				// An explicitly assigned address takes priority over the IsDev check. Until one is
				// set, a fresh Uri is built on every read.
				if (_uri != default) return _uri;
				else if (IsDev) return new($"{Uri.UriSchemeHttp}://{IPAddress.Loopback}:3000");
				else return new("https://galnetra.example");
			}
			// Writes the shared static field, so setting it through one instance changes the
			// address for all of them. Assigning null brings back the fallback chosen by IsDev.
			set => _uri = value;
		}

		/// <inheritdoc />
		public bool IsConnected => !WebCredentials.Get($"{Lang.AppName}.{nameof(CmsSdkSetting)}.{nameof(Token)}").Item2.IsBlank();

		/// <inheritdoc />
		public string Token
		{
			// Item2 of the tuple from WebCredentials.Get is the stored value. IsConnected reads
			// this same key, so a non-blank token is what makes the setting count as connected.
			get => WebCredentials.Get($"{Lang.AppName}.{nameof(CmsSdkSetting)}.{nameof(Token)}").Item2;
			// Stores the value with the property name as the user name, under the same key that
			// the getter and IsConnected read.
			set => WebCredentials.Set($"{Lang.AppName}.{nameof(CmsSdkSetting)}.{nameof(Token)}", nameof(Token), value);
		}

		/// <inheritdoc />
		public string Email
		{
			// Same key scheme as Token with Email as the last part, so each property has its own
			// credential entry.
			get => WebCredentials.Get($"{Lang.AppName}.{nameof(CmsSdkSetting)}.{nameof(Email)}").Item2;
			set => WebCredentials.Set($"{Lang.AppName}.{nameof(CmsSdkSetting)}.{nameof(Email)}", nameof(Email), value);
		}

		/// <inheritdoc />
		public string ServerId
		{
			get => WebCredentials.Get($"{Lang.AppName}.{nameof(CmsSdkSetting)}.{nameof(ServerId)}").Item2;
			set => WebCredentials.Set($"{Lang.AppName}.{nameof(CmsSdkSetting)}.{nameof(ServerId)}", nameof(ServerId), value);
		}

		/// <summary>
		/// Clears only the token; Email and ServerId stay in the credential store.
		/// </summary>
		public void Disconnect() => Token = string.Empty;

		/// <summary>
		/// Nothing here runs until enumeration starts. Each enumeration reads the culture again and
		/// builds new Pricing objects.
		/// </summary>
		public static IEnumerable<Pricing> LicensePricingSeed()
		{
			// The country and currency of the current culture are applied to every tier's price,
			// so only the currency changes from culture to culture, while the amounts 0, 199 and
			// 499 stay the same.
			var (country, currency) = CultureInfo.CurrentCulture.Get();

			// Number comes from the invariant resource string, so it is the same in every UI
			// language, while Name is the localized text.
			yield return new()
			{
				Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Free)),
				InventoryId = (Indentifier.Id)"galneTra",
				Name = Lang.Free,
				TimeSpan = Frequency.Yearly.AsTimeSpan(),
				Description = string.Format(Lang.galneTra_is_free_to_use_for_up_to__0__students_,
					80),
				Amount = new Money { Id = 2, Currency = currency, Value = 0, Country = country },
				Unit = 1,
				Limits = new HashSet<PricingLimit>
				{
					new()
					{
						// Limit ListingOrder values run 1, 2, 3, 6 in every tier, so limits always
						// list in the same order.
						Name = EntityKind.Class,
						Value = 80,
						ListingOrder = 1
					},
					new()
					{
						Name = EntityKind.Teacher,
						Value = 30,
						ListingOrder = 2
					},
					new()
					{
						Name = EntityKind.Course,
						Value = 5,
						ListingOrder = 3
					},
					new()
					{
						Name = EntityKind.Student,
						Value = 200,
						ListingOrder = 6
					}
				},
				Attributes =
					new HashSet<PricingAttribute>
					{
						new()
						{
							// Attributes without an explicit Value keep the property's default; in
							// this tier only notifications is set to true.
							Name = Enums.PricingAttributes.WithNotifications.GetName(),
							Description = Enums.PricingAttributes.WithNotifications.Description(),
							ListingOrder = 3,
							Value = true
						},
						new()
						{
							Name = Enums.PricingAttributes.WithAudit.GetName(),
							Description = Enums.PricingAttributes.WithAudit.Description(),
							ListingOrder = 1
						}
					},
				ListingOrder = 1
			};

			// Medium tier: price 199 under Money Id 3, with limits raised to 1000 classes, 200
			// teachers, 50 courses and 1000 students.
			yield return new()
			{
				Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Medium)),
				InventoryId = (Indentifier.Id)"galneTra",
				Name = Lang.Medium,
				Unit = 1,
				Amount = new Money { Id = 3, Value = 199, Currency = currency, Country = country },
				TimeSpan = Frequency.Yearly.AsTimeSpan(),
				Limits = new HashSet<PricingLimit>
				{
					new()
					{
						Name = EntityKind.Class,
						Value = 1000,
						ListingOrder = 1
					},
					new()
					{
						Name = EntityKind.Teacher,
						Value = 200,
						ListingOrder = 2
					},
					new()
					{
						Name = EntityKind.Course,
						Value = 50,
						ListingOrder = 3
					},
					new()
					{
						Name = EntityKind.Student,
						Value = 1000,
						ListingOrder = 6
					}
				},
				Attributes =
					new HashSet<PricingAttribute>
					{
						new()
						{
							Name = Enums.PricingAttributes.WithNotifications.GetName(),
							Description = Enums.PricingAttributes.WithNotifications.Description(),
							ListingOrder = 3,
							Value = true
						},
						new()
						{
							Name = Enums.PricingAttributes.WithAudit.GetName(),
							Description = Enums.PricingAttributes.WithAudit.Description(),
							ListingOrder = 1
						}
					},
				ListingOrder = 2
			};

			// Standard tier: price 499 under Money Id 4. Notifications and audit are both set to
			// true, and the advertising banner attribute is left at its default Value.
			yield return new()
			{
				Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Standard)),
				InventoryId = (Indentifier.Id)"galneTra",
				Name = Lang.Standard,
				Amount = new Money { Id = 4, Value = 499, Currency = currency, Country = country },
				TimeSpan = Frequency.Yearly.AsTimeSpan(),
				ListingOrder = 3,
				Unit = 1,
				Limits = new HashSet<PricingLimit>
				{
					new()
					{
						Name = EntityKind.Class,
						Value = 10000,
						ListingOrder = 1
					},
					new()
					{
						Name = EntityKind.Teacher,
						Value = 500,
						ListingOrder = 2
					},
					new()
					{
						Name = EntityKind.Course,
						Value = 250,
						ListingOrder = 3
					},
					new()
					{
						Name = EntityKind.Student,
						Value = 20000,
						ListingOrder = 6
					}
				},
				Attributes =
					new HashSet<PricingAttribute>
					{
						new()
						{
							Name = Enums.PricingAttributes.WithNotifications.GetName(),
							Description = Enums.PricingAttributes.WithNotifications.Description(),
							ListingOrder = 3,
							Value = true
						},
						new()
						{
							Name = Enums.PricingAttributes.WithAudit.GetName(),
							Description = Enums.PricingAttributes.WithAudit.Description(),
							ListingOrder = 1,
							Value = true
						},
						new()
						{
							Name = Enums.PricingAttributes.WithAdvertisingBanner.GetName(),
							Description = Enums.PricingAttributes.WithAdvertisingBanner.Description(),
							ListingOrder = 2
						}
					}
			};

			// Enterprise sets no Amount and has no Student limit.
			yield return new()
			{
				Number = (Indentifier.Id)Lang.ResourceManager.GetInvariantString(nameof(Lang.Enterprise)),
				InventoryId = (Indentifier.Id)"galneTra",
				Name = Lang.Enterprise,
				TimeSpan = Frequency.Yearly.AsTimeSpan(),
				ListingOrder = 4,
				Unit = 1,
				Limits = new HashSet<PricingLimit>
				{
					new()
					{
						// Each limit in this tier is given the default value instead of a number.
						Name = EntityKind.Class,
						Value = default,
						ListingOrder = 1
					},
					new()
					{
						Name = EntityKind.Teacher,
						Value = default,
						ListingOrder = 2
					},
					new()
					{
						Name = EntityKind.Course,
						Value = default,
						ListingOrder = 3
					}
				},
				Attributes =
					new HashSet<PricingAttribute>
					{
						new()
						{
							// This is the tier's only attribute; notifications and audit are not
							// listed.
							Name = Enums.PricingAttributes.WithAdvertisingBanner.GetName(),
							Description = Enums.PricingAttributes.WithAdvertisingBanner.Description(),
							ListingOrder = 2,
							Value = true
						}
					}
			};
		}
	}
}
