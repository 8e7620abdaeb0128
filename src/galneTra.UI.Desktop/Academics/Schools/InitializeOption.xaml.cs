/*
 * Shows an animated panel with two ways to set up a school: add demo data under a typed school
 * name, or open the full school form. The demo path asks for a name, then subscribes to the school
 * client's initialization stream off the UI thread, and sends each progress message, error and
 * completion back through the Dispatcher. ShowLoadingState and HideLoadingState switch the options
 * and the busy indicator together. On success either path closes this page and reloads the
 * account.
 */
using Microsoft.Extensions.Caching.Memory;
using System.Windows.Media.Animation;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard.Extensions;
using Humanizer;

namespace galneTra.UI.Desktop.Academics.Schools;

public partial class InitializeOption
{
    public InitializeOption()
    {
        InitializeComponent();
        this.TrackPageView();
        _options_panel.Visibility = Visibility.Visible;
        Loaded += OnLoaded;
    }

    #region Event Handlers

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // If the storyboard resource cannot be found, the panel simply stays visible without
        // animating.
        if (TryFindResource("_fade_in_storyboard") is Storyboard storyboard)
        {
            // Gives the panel its own TranslateTransform before the storyboard is started on it.
            _options_panel.RenderTransform = new TranslateTransform();
            storyboard.Begin(_options_panel);
        }
    }

    private void ShowLoadingState()
    {
        // The chained assignment collapses both the options panel and the demo-data button, so
        // neither can be clicked again while initialization runs.
        _options_panel.Visibility = _add_test_data.Visibility = Visibility.Collapsed;
        _animated_progress_in_card.IsBusy = true;
    }

    private void HideLoadingState()
    {
        _options_panel.Visibility = _add_test_data.Visibility = Visibility.Visible;
        _animated_progress_in_card.IsBusy = false;
    }

    private void Add_Test(object sender, MouseButtonEventArgs a)
    {
        this.TrackClick();
        App.ShowForm(galneTra.Academics.ViewModels.Resources.R.School, default, default, galneTra.Academics.ViewModels.Resources.R.What_is_your_school_name_, galneTra.Academics.ViewModels.Resources.R.Add_Demo_Data, schoolName =>
        {
            ShowLoadingState();

            // SubscribeOn moves the subscription work to the task pool. The three callbacks may
            // then arrive off the UI thread, which is why each one goes through the Dispatcher
            // before touching controls.
            App.Get<SchoolClient>
            ()
                .Initialize(schoolName)
                .SubscribeOn(RxSchedulers.TaskpoolScheduler)
                .Subscribe
                (
                    progress => Dispatcher.InvokeAsync(() => _status.Text = progress),

                    error =>
                    {
                        // This only breaks when a debugger is attached; otherwise execution goes
                        // straight on to show the error.
                        if (System.Diagnostics.Debugger.IsAttached)
                        {
                            System.Diagnostics.Debugger.Break();
                        }

                        // The options are restored before the error is shown, so the user can
                        // retry or choose the other path.
                        Dispatcher.InvokeAsync(async () =>
                        {
                            HideLoadingState();
                            await App.ShowError(error, true);
                        });
                    },

                    () => Dispatcher.InvokeAsync(() =>
                    {
                        App.CloseForm(this);

                        // This bar does not track real work. It counts from 1 to 100 with a 50 ms
                        // wait at each step (about 5 seconds) before the finishing callback runs.
                        App.ShowProgress(static async controller =>
                        {
                            for (var i = 1; i <= 100; ++i)
                            {
                                controller.Progress = i;
                                await Task.Delay(50);
                            }
                        }, async () =>
                        {
                            // Every cached entry is cleared before the account reloads, so values
                            // cached before the demo data existed are not reused.
                            App.Get<IMemoryCache>().Clear();
                            await App.UpdateAccount();
                            App.CloseForm(this);

                            App.ShowAlert(galneTra.Academics.ViewModels.Resources.R.Testing_data_added_successfully__you_can_delete_all_data_from_setting_after_you_finished_testing_);
                        }, null, galneTra.Academics.ViewModels.Resources.R.Adding_test_data___);
                    })
                );
        }, galneTra.Academics.ViewModels.Resources.R.CANCEL.ToLower().Titleize(), async () =>
        {
            // Even when the name form is cancelled, the account is still reloaded.
            await App.UpdateAccount();
        });
    }

    private async void Start_Now_onClick(object sender, MouseButtonEventArgs a)
    {
        this.TrackClick();

        // Open AddSchool form
        await App.ShowForm
        (
            new AddSchool(message: galneTra.Academics.ViewModels.Resources.R.Enter_your_school_informations), async _ =>
            {
                // Once the school is saved, this page closes first and then the account reloads.
                App.CloseForm(this);
                await App.UpdateAccount();
                return;
            }, false, true
        );
    }

    #endregion Event Handlers
}
