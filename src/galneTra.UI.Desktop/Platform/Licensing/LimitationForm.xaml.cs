/*
 * Shown when a licence limit is hit, with the error's detail as the subtitle, a list of licence
 * options and a way to start a purchase. The list is first filled from a local pricing seed mapped
 * into PricingModel. It is then replaced by the server's licences once the current licence is
 * loaded and set as DataContext. Choosing an option opens BuyLicense and closes this form unless
 * that form is cancelled.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Portal;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using Humanizer;

namespace galneTra.UI.Desktop.Platform.Licensing;

public partial class LimitationForm : UserControl
{
    public LimitationForm(Error error)
    {
        InitializeComponent();
        WpfLogger.TrackPageView<LimitationForm>(this);
        _form_title.SubTitle = error.Detail;
        // Refresh is async void, so the constructor returns before any licence call finishes.
        Refresh();
    }

    private async void Refresh()
    {
        // Only seed entries with an amount above zero are shown; a null amount compares false and
        // is dropped.
        _other_versions.ItemsSource = galneTra.Portal.ViewModels.Definitions.SdkSetting.ServerPricingSeed()
            .Where(e => e.Amount?.Value > 0)
            .Select(ToPricingModel)
            .ToList();

        var pricing = await App.Get<LicenseClient>().Get().NoThrow();
        DataContext = pricing;

        // Hides the current licence, and hides Free unless Free is the current one; with no
        // current licence, every name except Free is kept.
        var items = await App.Get<LicenseClient>()
            .All()
            .Where(v => v.Name != pricing?.Name &&
                        (v.Name != R.Free || pricing?.Name == R.Free))
            .ToListAsync();

        await Dispatcher.InvokeAsync(() =>
        {
            _other_versions.ItemsSource = items;
            return items;
        });
    }

    private static PricingModel ToPricingModel(galneTra.Academics.Models.Finance.Pricing pricing)
    {
        // A null amount reads as Contact us and zero as Free. Otherwise the formatted amount gets
        // a lowercased humanized interval when TimeSpan is set; for example, an interval Humanizer
        // renders as "1 day" adds "/1 day".
        var amountString =
            pricing.Amount is null
                ? R.Contact_us
                : pricing.Amount.Value is 0
                    ? R.Free
                    : pricing.Amount.FormattedValue() +
                      (pricing.TimeSpan.HasValue
                          ? $"/{pricing.TimeSpan.ToTimeInterval().GetValueOrDefault().Humanize().ToLower()}"
                          : string.Empty);
        var lifeSpan =
            pricing.Amount is null || pricing.Amount.Value is 0
                ? string.Empty
                : pricing.TimeSpan.ToTimeInterval().GetValueOrDefault().Humanize().ToLower();
        // For limits, a null Value means no cap and shows the pluralized name followed by the
        // Unlimited text. Otherwise the Up-to format gets the value and the lowercased plural
        // name.
        return new PricingModel
        {
            Id = pricing.Id,
            Name = pricing.Name,
            Number = pricing.Number,
            Description = pricing.Description,
            SubTitle = pricing.SubTitle,
            Amount = pricing.Amount?.ToModel(),
            AmountString = amountString,
            LifeSpan = lifeSpan,
            
            TimeSpan = pricing.TimeSpan,
            ListingOrder = pricing.ListingOrder,
            IsEnabled = pricing.IsEnabled,
            
            Limits = pricing.Limits?.Select(l => new PricingLimitModel
            {
                Id = l.Id,
                PricingId = l.PricingId,
                Name = l.Value is null
                ? $"{l.Name.GetName().Pluralize(false)} {R.Unlimited}"
                : string.Format(R.Up_to__0___1_, l.Value, l.Name.GetName().Pluralize(false)?.ToLower()),
                Description = l.Name.Description(),
                Value = l.Value,
                ListingOrder = l.ListingOrder,
            }) .ToObservableCollection(),
            
            Attributes = pricing.Attributes?.Select(a => new PricingAttributeModel
            {
                Id = a.Id,
                PricingId = a.PricingId,
                Name = a.Name,
                Description = a.Description,
                Value = a.Value,
                ListingOrder = a.ListingOrder,
            }) .ToObservableCollection()
        };
    }

    private async void Request_license(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<LimitationForm>(this, nameof(Request_license));
        // The clicked element's DataContext is the chosen PricingModel; if it is not one,
        // BuyLicense gets a null number and name.
        var pricing = (sender as FrameworkElement)?.DataContext as PricingModel;
        await App.ShowForm(new BuyLicense(pricing?.Number, pricing?.Name),
            args =>
            {
                if (args.IsCancelled)
                    return;

                App.CloseForm();
            });
    }
}
