/*
 * Lists the holidays of the current workspace school, loading them the first time the view becomes
 * visible. Adding a holiday through the AddHoliday form, or deleting one after confirmation,
 * triggers a full reload. The load result sets the state panel to Success, Empty or Error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Scheduling.DateSpans;
using galneTra.UI.Desktop.Shared.Components.Controls;

namespace galneTra.UI.Desktop.Platform.Settings.Holidays
{
    /// <summary>
    /// Interaction logic for HolidaysView.xaml
    /// </summary>
    public partial class HolidaysView : UserControl, IRefresh
    {
        public HolidaysView()
        {
            this.InitializeComponent();
            WpfLogger.TrackPageView(this);
            var isLoaded = false;
            IsVisibleChanged += (_, args) =>
            {
                // isLoaded is set only on a change to visible, so a hide event never uses up the
                // one initial load.
                if (isLoaded || args.NewValue is false) return;
                isLoaded = true;
                Refresh();
            };
        }

        async void Create_OnClick(object sender, RoutedEventArgs a)
        => await App.ShowForm<AddHoliday>(async args =>
        {
            if(args.IsCancelled) return;
            Refresh();
        });
        
        void Delete_OnClick(object sender, RoutedEventArgs a)
        {
            // Buttons whose DataContext is not a DateSpanModel do nothing.
            if ((sender as FrameworkElement)?.DataContext is not DateSpanModel holiday) return;

            App.Ask(R.Are_you_sure_you_want_to_delete_this_holiday_, Lang.Delete, null,
                async void () =>
                {
                    try
                    {
                        // A failed delete skips the reload and shows the error instead.
                        await App.Get<DateSpanClient>().DeleteByIdAsync(holiday.Id);
                        Refresh();
                    }
                    catch (Exception e)
                    {
                        await App.ShowError(e, true);
                    }
                }
            );
        }

        public void Refresh() => 
            App.Run(_items, 
                () => App.Get<DateSpanClient>().All(e => 
                    e.SchoolId = App.Settings.Workspace.SchoolId),
                null,null,null, _ =>
                {
                    // Whether the state is Success or Empty depends on how many items ended up in
                    // _items after the load.
                    _state.UxState = _items.Items.Count > 0 ? UxState.Success : UxState.Empty;
                },
                error =>
                {
                    _state.UxState = UxState.Error;
                    _state.TitleText = error.Title;
                    _state.DescriptionText = error.Detail;
                });
    }
}
