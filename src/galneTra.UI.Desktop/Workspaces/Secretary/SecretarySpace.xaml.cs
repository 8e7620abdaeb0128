/*
 * Serves as the secretary's workspace menu: the page logs its view when it is created, and each
 * button handler opens one academic or finance screen through App.Navigate. The students and
 * tracks views are built with fresh view models. Only the admissions and analytics handlers log
 * the click.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Academics.Schedules;
using galneTra.UI.Desktop.Academics.Students;
using galneTra.UI.Desktop.Academics.Tracks;
using galneTra.UI.Desktop.Platform.Finances;
using galneTra.UI.Desktop.Shared.ViewModels;

namespace galneTra.UI.Desktop.Workspaces.Secretary;

public partial class SecretarySpace : Page
{
    public SecretarySpace()
    {
        InitializeComponent();
        WpfLogger.TrackPageView<SecretarySpace>(this);
    }
    private void Students_OnClick(object sender, RoutedEventArgs a)
    {
        // Navigation is queued on the dispatcher, so it runs after this click handler returns
        // rather than inside it.
        Dispatcher.InvokeAsync(() => App.Navigate(new StudentsView(new StudentsViewModel())));
    }
    private void Tracks_OnClick(object sender, RoutedEventArgs a)
    {
        Dispatcher.InvokeAsync(() => App.Navigate(new TracksView(new TracksViewModel())));
    }
    private async void Admissions_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        // Admissions opens no screen; the user only sees the not-available error.
        await App.ShowError(R.This_page_is_not_available);
    }
    private void Schedules_OnClick(object sender, RoutedEventArgs a)
    {
        Dispatcher.InvokeAsync(() => App.Navigate(new SchedulesView()));
    }
    private void SchoolFees_OnClick(object sender, RoutedEventArgs a)
    {
        Dispatcher.InvokeAsync(() => App.Navigate(new SchoolFeesView()));
    }
    private void Analytics_On_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        // Unlike the other screens, analytics navigates at once, inside the click handler.
        App.Navigate(new AnalyticsScreen());
    }
}
