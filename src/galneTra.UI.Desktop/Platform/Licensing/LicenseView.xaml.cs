/*
 * Shows the license the workspace currently holds and lists other pricings to move to. The first
 * time the view becomes visible, it loads the current pricing into the DataContext and title, then
 * fills the other-versions list. Requesting a license opens a BuyLicense form and reloads both
 * unless that form was cancelled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Academics.ViewModels.Finances.Pricings.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Portal;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Platform.Licensing;
/// <summary>
/// Interaction logic for LicenseView.xaml
/// </summary>
public partial class LicenseView : FormBase<LicenseView, LicenseClient, PricingModel, PricingCreateForm, PricingUpdateForm>
{
    public LicenseView()
    {
        this.InitializeComponent();
        WpfLogger.TrackPageView(this);
        var isLoaded = false;
        // isLoaded becomes true after the first visibility change in either direction, so only
        // that first change can start a load.
        IsVisibleChanged += (_, _) =>
        {
            if(IsVisible && isLoaded is false)
                Refresh();
            isLoaded = true;
        };
    }

    void Refresh()
    {
        _state.UxState = UxState.Loading;
        App.Run(() => App.Get<LicenseClient>().Get().NoThrow(),
            
            pricing =>
            {
                DataContext = pricing;
                _title_text.Text = R.License + " " + pricing?.Name;
                
                // The filter drops the current pricing and Free; with Pro as the current pricing,
                // every version except Pro and Free is listed.
                App.Run(_other_versions,
                    () => App.Get<LicenseClient>().All(),
                    null, null,
                    v => v.Name != pricing?.Name 
                         && (v.Name != R.Free || pricing?.Name == R.Free),
                    _ => _state.UxState = UxState.Success,
                    _ => { }
                );
            }
        );
    }

    
    async void Request_license(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this, nameof(Request_license));
        var pricing = (sender as FrameworkElement)?.DataContext as PricingModel;
        // The clicked element's DataContext supplies the pricing, and cancelling the purchase form
        // skips the reload.
        await App.ShowForm(new BuyLicense(pricing?.Number, pricing?.Name), args =>
        {
            if(args.IsCancelled) return;
            Refresh();
        });
    }
}
public class LicenseViewViewModel
{
}
