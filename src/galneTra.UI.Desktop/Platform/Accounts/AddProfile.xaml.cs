/*
 * Account form page that either starts a blank account or loads an existing one, fills a country
 * picker, and saves through the inherited form logic. The constructor defers loading to the
 * dispatcher, so the data context and the country list arrive after construction finishes. The
 * command handler then passes the form to Save, and a button handler previews a chosen identity
 * photo.
 */
using System;
using System.Threading.Tasks;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.UI.Desktop.Shared.Extensions;

namespace galneTra.UI.Desktop.Platform.Accounts;

public partial class AddProfile : FormBase<AddProfile, AccountClient, AccountModel, AccountCreateForm, AccountUpdateForm>
{
    public AddProfile(Id id = default)
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        Title = Lang.Account;

        // The async lambda runs on the UI dispatcher after the constructor returns, so the awaits
        // below never block page creation.
        Dispatcher.InvokeAsync(async () =>
        {
            // A default id means a new account, prefilled with a birth date twenty years before
            // now and an empty address; any other id sets the editing subtitle and loads that
            // account from the client.
            if (id == Id.Empty)
            {
                _form.DataContext = new AccountModel
                {
                    Gender = Gender.Male,
                    DateOfBirth = DateTime
                        .Now
                        .AddYears(-20),
                    Address = new AddressModel()
                };
            }
            else
            {
                SubTitle = Lang.Editing;
                _form.DataContext =
                    await App
                        .Get<AccountClient>()
                        .Get(e => e.Id = id);
            }
            var countryList = new ObservableDictionary<string, Country>();
            _countries.ItemsSource = countryList;
            await Task.Delay(100);
            // Countries are deduplicated by key before each one is added to the keyed list that is
            // bound to the picker.
            App.Run(_countries, () => App
                    .Get<AccountClient>()
                    .Countries()
                    .DistinctBy(e => e.Key)
                , null, null, item =>
                {
                    countryList.Add(item.Key, item.Value);
                    return false;
                });
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        await Save(_form);
    }

    private void PhotoID_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this, nameof(PhotoID_OnClick));

        var image = Wpf.OpenImageFileDialog();

        if (image is null)
        {
            return;
        }

        // The picked file's full path becomes the preview source, so only the preview control is
        // updated here.
        _photo_identity.Source = new BitmapImage(new Uri(image.FullName));
    }

    private void PhoneNumber_TextChanged(object sender, TextChangedEventArgs e)
    {

    }
}
