/*
 * Admin workspace page whose buttons each open one domain screen through App.Navigate. On
 * construction it records a page view. It then arranges for the main frame's back history to be
 * emptied whenever this page loads as the frame's current content.
 */
using System.Windows;
using galneTra.UI.Desktop.Academics.Students;
using galneTra.UI.Desktop.Academics.Tracks;
using galneTra.UI.Desktop.Auth;
using galneTra.UI.Desktop.Platform.Finances;
using galneTra.UI.Desktop.Platform.Staffs;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
using ScheduleView = galneTra.UI.Desktop.Academics.Schedules.SchedulesView;

namespace galneTra.UI.Desktop.Workspaces.Admin;

public partial class AdminSpace
{
    public AdminSpace()
    {
        InitializeComponent();

        galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackPageView(this);

        // Deferred to the dispatcher so the main-window lookup runs after the constructor has
        // returned. If the main window is not a MainWindow, no Loaded handler is attached.
        Dispatcher.InvokeAsync(() =>
        {
            if (Application.Current.MainWindow is MainWindow window)
                Loaded += (_, args) =>
                {
                    // Loaded events from any source other than the frame's current content are
                    // ignored.
                    if (args.OriginalSource != window._main_frame.NavigationService.Content) return;
                    // Back entries are removed one at a time until none are left, so back
                    // navigation cannot leave the admin space.
                    while (window._main_frame.NavigationService?.CanGoBack is true)
                        window._main_frame.NavigationService?.RemoveBackEntry();
                };
        });
    }

    private void StudentButton_OnClick(object sender, RoutedEventArgs a)
    {
        // Each click builds a new view and view model rather than reusing earlier ones.
        App.Navigate(new StudentsView(new StudentsViewModel()));
    }

    private void Pedagogy_Button_OnClick(object sender, RoutedEventArgs a)
    {
        App.Navigate(new TracksView(new TracksViewModel()));
    }

    private void StaffButton_OnClick(object sender, RoutedEventArgs a)
    {
        App.Navigate(new StaffsView());
    }

    private void AgendaButton_OnClick(object sender, RoutedEventArgs a)
    {
        App.Navigate(new ScheduleView());
    }

    private void EconomatButton_OnClick(object sender, RoutedEventArgs a)
    {
        App.Navigate(new EconomatView());
    }

    private void StatisticButton_OnClick(object sender, RoutedEventArgs a)
    {
        App.Navigate(new AnalyticsScreen());
    }
}
