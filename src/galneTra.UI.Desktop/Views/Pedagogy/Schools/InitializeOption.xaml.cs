/*
 * Lets a new user choose how to start. Start now opens AddSchool with a prompt. Add test asks for
 * a school name and seeds demo data. A two-row grid swaps between the buttons row and a progress
 * row. Progress strings from SchoolClient.Initialize come in on the task pool and are passed to
 * the dispatcher for _status. An error restores the buttons and shows it. Completion closes the
 * form, plays a timed progress bar, refreshes the account and confirms.
 */
namespace galneTra.UI.Desktop.Views.Pedagogy.Schools;

using App.Sdk.Schools;
using Components;
using MaterialForms.Tasks;
using Platform.Geo.Standard;
using Platform.Standard.Models.Indentifier;
using Platform.WPF.Shared.Telemetry;
using ReactiveUI;
using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Humanizer;

public partial class InitializeOption
{
    public InitializeOption()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        // At start the progress row is hidden and only the buttons row, 37 units high, is visible.
        _row1.Height = new GridLength(0);
        _row2.Height = new GridLength(37);
    }

    void Add_Test(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        // The cancel label is the CANCEL text lowercased and then title-cased, and cancelling
        // still refreshes the account.
        App.ShowForm(Lang.School, null, Lang.What_is_your_school_name_, Lang.Add_Demo_Data,
                     schoolName =>
                     {
                         // Seeding starts, so the 100-unit progress row replaces the buttons.
                         _row1.Height = new GridLength(100);
                         _row2.Height = new GridLength(0);
                         _animated_progress_in_card.IsBusy = true;

                         // SubscribeOn runs the subscription on the task pool, so each callback
                         // goes through Dispatcher.InvokeAsync before it touches controls.
                         App.Get<SchoolClient>().Initialize(schoolName).SubscribeOn(RxApp.TaskpoolScheduler).Subscribe
                         (progress => { Dispatcher.InvokeAsync(() => _status.Text = progress); },
                          error =>
                          {
                              if (Debugger.IsAttached) Debugger.Break();
                              Dispatcher.InvokeAsync(async () =>
                              {
                                  _row1.Height = new GridLength(0);
                                  // On failure the buttons come back at 50 units, not the first
                                  // 37, so the user can try again.
                                  _row2.Height = new GridLength(50);
                                  _animated_progress_in_card.IsBusy = false;
                                  await App.ShowError(error);
                              });
                          }
                         ,
                          () => Dispatcher.InvokeAsync(() =>
                          {
                              App.CloseForm(this);
                              
                              // The bar counts from 1 to 100 with a 50 ms step, about 5 seconds.
                              // Seeding has already finished, so the bar only marks time before
                              // the account refresh and alert.
                              App.ShowProgress(async controller =>
                                               {
                                                   for (var counter = 1; counter <= 100; counter++)
                                                   {
                                                       controller.Progress = counter;
                                                       await Task.Delay(50);
                                                   }
                                               },
                                               async () =>
                                               {
                                                   await App.UpdateAccount();
                                                   App.CloseForm(this);
                                                   App.ShowAlert(Lang
                                                                    .Testing_data_added_successfully__you_can_delete_all_data_from_setting_after_you_finished_testing_);
                                               },
                                               null,
                                               Lang.Adding_test_data___,
                                               null,
                                               false,
                                               100,
                                               "RootDialog");
                          }));
                     },
                     Lang.CANCEL.ToLower().Titleize(),
                     async () => await App.UpdateAccount());
    }

    async void Start_Now_onClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        var message = Lang.Enter_your_school_informations;
        // After the AddSchool form closes, the account is refreshed so the rest of the app sees
        // the new school.
        await App.ShowForm(new AddSchool(message: message), async () => await App.UpdateAccount(), false);
    }
}
