/*
 * Creates or edits a school. With an empty id it binds a new CreateSchoolForm with ESSENTIAL
 * level, no logo, the signed-in account as owner and the country of the current UI culture;
 * otherwise it loads the stored school by id and shows the editing title. This setup runs on the
 * dispatcher after the constructor returns, and then the country combo box fills one item at a
 * time from the account client. Executed saves the bound form through the base Save, closes,
 * greets the user by the saved name and refreshes the account. Photo_OnClick uploads a logo and
 * writes the returned id into LogoId.
 */
using System.Globalization;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schools;

using App.Sdk.Schools;
using Platform.Geo.Standard;
using Platform.Geo.Standard.Culture;
using Platform.ViewModels.Schools;
using Platform.ViewModels.Schools.Forms;
using Platform.Standard.Constructs;
using Platform.Standard.Extensions;
using Platform.Standard.Models.Definition.Shared;
using Platform.Standard.Models.Indentifier;
using Platform.WPF.Shared.Telemetry;
using Platform.Models.Schools.Enums;
using Platform.ViewModels.Shared.Addresses.Forms;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;using App.Sdk.Security;
using UI.Desktop.Components;
using UI.Desktop.Components.Base;
using Validation = System.Windows.Controls.Validation;using Platform.Standard.Models.Definition.Entities;

public partial class AddSchool
{
    public AddSchool(Id id = default, string message = null)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        Title    = Lang.Create_a_school;
        // A message from the caller replaces the default subtitle; InitializeOption passes one to
        // prompt new users.
        SubTitle = message ?? Lang.Creating;
        
        // Queued on the dispatcher so the awaited loads run after construction instead of inside
        // the constructor.
        Dispatcher.InvokeAsync(async () =>
        {
            // The default Id argument is empty, so new AddSchool() always opens a blank create
            // form.
            if (id.IsEmpty)
                _form.DataContext = new CreateSchoolForm
                {
                    Name   = null,
                    Level  = EducationLevel.ESSENTIAL,
                    LogoId = Id.Empty,
                    OwnerId = App.Settings.Account.Id,
                    Address = new CreateAddressForm
                    {
                        Country = CultureExtensions.Get(CultureInfo.CurrentUICulture).country
                    }

                };
            else
            {
                Title = Lang.Editing;
                _form.DataContext = await App.Get<SchoolClient>().ByIdAsync(id);
            }

            // The combo box is bound to an empty dictionary first, so countries appear as each
            // item arrives.
            var countryList = new ObservableDictionary<string, Country>();
            _countries.ItemsSource = countryList;

            await Task.Delay(100);

            // DistinctBy on Key keeps the first country for each key, so Add below never sees the
            // same key twice.
            App.Run(_countries, 
                () => App.Get<AccountClient>().Countries().DistinctBy(e => e.Key),
                onItemReceived: item =>
                {
                    countryList.Add(item.Key, item.Value);
                    return false;
                });
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        await Save<SchoolClient,SchoolModel, CreateSchoolForm, UpdateSchoolForm>(_form,
            async parameter =>
            {
                Close(parameter);
                App.ShowAlert(
                    string.Format(Lang.Welcome_your_school___0___have_been_successfully_saved__1__Enjoy___,
                                  ((IHaveName) _form.DataContext).Name, Environment.NewLine));
                await App.UpdateAccount();
            },
            async e => await App.ShowError(e));
    }
    
    async void Photo_OnClick(object sender, RoutedEventArgs a) =>
        await UploadFile(id => ((CreateSchoolForm) _form.DataContext).LogoId = id);
}
