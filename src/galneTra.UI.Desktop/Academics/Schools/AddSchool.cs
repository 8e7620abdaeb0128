/*
 * Shows a window that either builds a blank school-creation form or loads an existing school for
 * editing, then fills a country picker. The constructor posts its setup to the dispatcher, so the
 * form's data context is set after construction finishes. Executed reads that context and, for new
 * schools only, stamps a culture setting taken from the chosen or current country before saving
 * through the base form's Save. On success the window closes with the created id and a welcome
 * message is shown; on failure the error is shown.
 */
using System.Reactive.Linq;
using System.Windows.Input;
using static galneTra.App.Sdk.Extensions;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.UI.Desktop.Shared.Components;
using Microsoft.Extensions.Logging;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Academics.Schools;

public partial class AddSchool : FormBase<AddSchool, SchoolClient, SchoolModel, SchoolCreateForm, SchoolUpdateForm>
{
    public AddSchool(Id id = default, string message = null)
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        Title = R.Create_a_school;
        SubTitle = message ?? R.Creating;
        // Setup runs as a dispatcher callback so the awaits below don't block the constructor; the
        // country list is filled only after the create or edit branch finishes, and a failed load
        // returns before reaching it.
        Dispatcher.InvokeAsync(async () =>
        {
            // A default Id means create mode; any other value is loaded from the server and
            // edited.
            if (id.IsEmpty)
            {
                // Item2 of the culture tuple is used as the default country for the new school's
                // address.
                var currentCountry = CultureExtensions.Get().Item2;
                // A new school starts with an organization parented to the current workspace (null
                // when there is no workspace) and no logo.
                _form.DataContext = new SchoolCreateForm
                {
                    Organization = new OrganizationCreateForm
                    {
                        Name = null,
                        LogoId = Id.Empty,
                        ParentId = App.Settings.Workspace?.Id,
                        Address = new AddressCreateForm
                        {
                            Country = currentCountry	
                        }
                    }
                };
            }
            else
            {
                // The title switches to editing only in this branch; the create branch keeps the
                // title set in the constructor.
                Title = Lang.Editing;
                SchoolModel content;
                try
                {
                    content = await App.Get<SchoolClient>()
                        .ByIdAsync(id);
                }
                catch (Exception ex)
                {
                    // If the school cannot be loaded the error is shown and the window closes,
                    // leaving no form to edit.
                    await App.ShowError(ex, true);
                    Close();
                    return;
                }
                _form.DataContext = content.Reset();
                // The country picker is locked in edit mode, so only new schools choose a country.
                _countries.IsEnabled = false;
            }

            // Keyed by country key; DistinctBy below keeps each key once before items reach this
            // dictionary.
            var countryList = new ObservableDictionary<string, Country>();
            _countries.ItemsSource = countryList;

            await Task.Delay(100);
            App.Run(_countries, () =>
                App.Get<AccountClient>()
                    .Countries()
                    .DistinctBy(e => e.Key),
                null,
                null, item =>
                {
                    // Each country item App.Run hands to this callback is added to the dictionary
                    // bound to the picker.
                    countryList.Add(item.Key, item.Value);
                    return false;
                });
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        // Only create forms get a culture setting; editing an existing school leaves its settings
        // untouched here.
        if (_form.DataContext is SchoolCreateForm content)
        {
            var country = CultureExtensions.Get().Item2;
            // The picked country wins; with no selection, or a selected value that is not a
            // Country, the current culture's country is used.
            var currentCountry = _countries.SelectedValue is Country selectedCountry ? selectedCountry : country;
            var culture = currentCountry.ToCulture();
            // Replaces any existing Setting on the organization with one holding only the culture.
            content.Organization.Setting = new()
            {
                Culture = new(culture)
            };
        }

        // Save takes a success callback that receives the new item's id and an error callback.
        await Save(_form, createdItemId =>
            {
                UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Initial;
                Close(createdItemId);
                // The welcome text puts the school name into slot 0 and a line break into slot 1.
                App.ShowAlert(
                    string.Format(R.Welcome_your_school___0___have_been_successfully_saved__1__Enjoy___, ((IHaveName)_form.DataContext).Name, Environment.NewLine));
            },
            async e =>
            {
                await App.ShowError(e, true);
            });
    }
}
