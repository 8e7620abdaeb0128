/*
 * Shows the licence plan currently held and lists the other plans that can be requested. The view
 * loads on first showing: Refresh binds the current plan, then fills _other_versions with all
 * plans filtered against it. Request_license opens BuyLicense for the clicked plan and refreshes
 * unless that dialog was cancelled.
 */
using System.Windows;
using galneTra.Platform.Geo.Standard;
using galneTra.App.Sdk.Cms;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Finances.Pricings;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.ViewModels.Enums;

namespace galneTra.UI.Desktop.Views.Licensing;

public partial class LicenseView : FormBase<LicenseView>
{
    public LicenseView()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        // The handler below captures this flag, so plans load only the first time the view becomes
        // visible and later show or hide changes do not reload.
        var isLoaded = false;
        IsVisibleChanged += (_, _) =>
        {
            if (IsVisible && !isLoaded)
            {
                Refresh();
            }

            isLoaded = true;
        };
    }

    private void Refresh()
    {
        // Set back to Default only once the list of other plans has loaded.
        _state.UxState = UxState.Loading;

        App.Run<PricingModel>(async () => await Get<LicenseClient>().Get().NoThrow(),
            pricing =>
            {
                DataContext = pricing;

                _title_text.Text = $"{Lang.License} {pricing?.Name}";

                App.Run<PricingModel>(_other_versions,
                    () => Get<LicenseClient>().All(),
                    filter: v =>
                    {
                        // For example, with "Pro" as the current plan, "Basic" is kept and "Pro"
                        // is dropped. The Free plan never passes, because it is dropped either
                        // here or by the next test.
                        if (v.Name != pricing?.Name) 
                        {
                            if (v.Name != Lang.Free || (pricing?.Name == Lang.Free))
                            {
                                return true;
                            }
                        }

                        return false;
                    },
                    onSuccess: () =>
                    {
                        _state.UxState = UxState.Default;
                    },
                    onError: _ => { });
            });
    }

    async void Request_license(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this, nameof(Request_license));

        // The plan comes from the clicked element's DataContext, and anything other than a
        // PricingModel passes a null number and name.
        var model = (sender as FrameworkElement)?.DataContext as PricingModel;

        await App.ShowForm(new BuyLicense(model?.Number, model?.Name),
            args =>
            {
                if (args.IsCancelled)
                {
                    return;
                }

                Refresh();
            });
    }
}

public class LicenseViewViewModel
{
    public LicenseViewViewModel()
    {
    }
}
