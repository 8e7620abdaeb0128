/*
 * Loads the current account's school the first time this control becomes visible and keeps its
 * settings in SchoolSetting, which the checkbox in the markup binds to through the control itself
 * as DataContext. A checkbox click patches the billing-plan flag on the server's setting subroute
 * and then reloads, so the checkbox shows the value read back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Schools.Settings;
using galneTra.Platform.ViewModels.Schools.Settings.Forms;
using galneTra.Platform.WPF;
using galneTra.Platform.WPF.MVVM;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Settings
{
    /// <summary>
    /// Interaction logic for GeneralView.xaml
    /// </summary>
    [ObservableObject]
    public partial class GeneralView : UserControl, IRefresh
    {
        /// <summary>
        /// Set on the first change to visible so the automatic load runs only once; later loads
        /// come only through calls to Refresh.
        /// </summary>
        private bool _isLoaded;
        [ObservableProperty]
        private SchoolSettingModel _schoolSetting;

        public GeneralView()
        {
            InitializeComponent();
            Tracky.TrackPageView(this);
            DataContext = this;

            IsVisibleChanged += (_, args) =>
            {
                if (!_isLoaded && args.NewValue is not false)
                {
                    _isLoaded = true;
                    Refresh();
                }
            };
        }

        public async void Refresh()
        {
            try
            {
                // The pattern needs a non-null school with a non-null Setting; otherwise
                // SchoolSetting keeps its previous value.
                if (await App.Get<SchoolClient>()
                        .ByIdAsync(App.Settings.Account?.SchoolId)
                        .NoThrow() is
                    { Setting: { } schoolSetting })
                {
                    // Null Academic or Enrollment parts are replaced with new instances and a
                    // missing flag with false, so the binding path always resolves; for example, a
                    // setting with no Academic yields an Enrollment whose flag is false.
                    SchoolSetting = schoolSetting with
                    {
                        Academic = (schoolSetting.Academic ?? new()) with
                        {
                            Enrollment = (schoolSetting.Academic?.Enrollment ?? new()) with
                            {
                                RequiresBillingPlanOnEnrollment =
                                    schoolSetting.Academic?.Enrollment?.RequiresBillingPlanOnEnrollment ?? false
                            }
                        }
                    };
                }
            }
            catch (Exception e)
            {
                await App.ShowError(e, true);
            }
        }

        private async void RequiresBillingPlan_OnClick(object sender, RoutedEventArgs arg)
        {
            await App.Get<SchoolClient>()
                .PatchFormAsync(SchoolSetting!.Id,
                    update: update =>
                    {
                        // Sends the flag held in SchoolSetting at click time, or true if any part
                        // of that path is null.
                        update.Replace(e => e.Academic.Enrollment.RequiresBillingPlanOnEnrollment,
                            _schoolSetting?.Academic?.Enrollment?.RequiresBillingPlanOnEnrollment ?? true);
                    },
                    subroute: "setting")
                .NoThrow();

            Refresh();
        }
    }
}
