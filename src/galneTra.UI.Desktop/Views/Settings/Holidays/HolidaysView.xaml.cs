/*
 * Lists the current school's holidays and lets staff add or delete them. The list loads the first
 * time the view becomes visible, and again after the add form closes without being cancelled. Each
 * load sets the shared state indicator to loaded, empty or error.
 */
using System;
using galneTra.Platform.ViewModels.Scheduling.DateSpans;
using System.Windows;
using galneTra.UI.Desktop.Components.Base;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Settings.Holidays;

/// <summary>
/// Interaction logic for HolidaysView.xaml
/// </summary>
public partial class HolidaysView : IRefresh
{
    public HolidaysView()
    {
        InitializeComponent();
        this.TrackPageView();

        // This captured flag limits the automatic load to one run: later show/hide toggles return
        // early, so any later reload depends on explicit Refresh calls.
        bool isLoaded = false;
        IsVisibleChanged += (_, args) =>
        {
            if (isLoaded || args.NewValue is false)
                return;

            isLoaded = true;
            // Queued on the dispatcher rather than run inside the visibility handler.
            Dispatcher.InvokeAsync(Refresh);
        };
    }

    private async void Create_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm<AddHoliday>(async args =>
        {
            // A cancelled form saved nothing, so the list is left as it is.
            if (args.IsCancelled)
                return;

            Refresh();
        });
    }

    private void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        // The clicked element's DataContext is the row's holiday; anything else ends the handler
        // without asking.
        if ((sender as FrameworkElement)?.DataContext is not DateSpanModel item) return;

        string title = Lang.Delete;
        App.Ask(Lang.Are_you_sure_you_want_to_delete_this_holiday_, title, null,
            async void () =>
            {
                try
                {
                    await App.Get<DateSpanClient>().DeleteByIdAsync(item.Id);
                    Refresh();
                }
                catch (Exception e)
                {
                    await App.ShowError(e);
                }
            });
    }
    
    public void Refresh()
    {
        // Fetches every holiday for the account's school into _items. On success the state becomes
        // Loaded if at least one item came back, and 0 items gives Empty. On failure the state
        // becomes Error and shows the exception message as its title.
        App.Run(
            _items,
            () => App.Get<DateSpanClient>().All(e => e.SchoolId = App.Settings.Account.SchoolId),
            null,
            null,
            null,
            () => _state.UxState = _items.Items.Count > 0 ? UxState.Loaded : UxState.Empty,
            error =>
            {
                _state.UxState = UxState.Error;
                _state.TitleText = error.Message;
            });
    }
}
