/*
 * Explains a reached plan limit and offers the plans the user could move to. The constructor shows
 * the error's detail as the subtitle and loads at once. Refresh binds the current plan and fills
 * _other_versions using the same filter as the licence page.
 */
using System.Windows;
using galneTra.App.Sdk.Cms;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Finances.Pricings;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.ViewModels.Enums;

namespace galneTra.UI.Desktop.Views.Licensing;

internal partial class LimitationForm 
{
    public LimitationForm(Error error)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        _form_title.SubTitle = error.Detail;

        Refresh();
    }

    void Refresh()
    {
        App.Run<PricingModel>(
            async () => await Get<LicenseClient>().Get(),
            pricing =>
            {
                DataContext = pricing;

                App.Run<PricingModel>(_other_versions,
                    () => Get<LicenseClient>().All(),
                    filter: v =>
                    {
                        // Keeps every plan except the current one and never lists the Free plan.
                        if (v.Name != pricing?.Name)
                        {
                            if (v.Name != Lang.Free || (pricing?.Name == Lang.Free))
                            {
                                return true;
                            }
                        }

                        return false;
                    },
                    onError: _ => { });
            });
    }

    async void Request_license(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this, nameof(Request_license));

        var model = (sender as FrameworkElement)?.DataContext as PricingModel;

        await App.ShowForm(new BuyLicense(model?.Number, model?.Name),
            args =>
            {
                if (args.IsCancelled)
                {
                    return;
                }

                // A cancelled BuyLicense leaves the form open, while a completed request closes it
                // instead of reloading.
                App.CloseForm();
            });
    }
}
