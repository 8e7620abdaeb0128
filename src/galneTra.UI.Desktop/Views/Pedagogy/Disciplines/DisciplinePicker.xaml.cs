/*
 * Lets staff tick on or off the subjects a staff member specialises in. Loading runs on the
 * dispatcher and closes the window at once when the staff id is empty. Each checkbox click saves
 * its change straight away, so OK only closes the window.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Studies;
using galneTra.Communication.Standard;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Hr.Enums;
using galneTra.Platform.Standard.Models.Criterions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Request;
using galneTra.Platform.ViewModels.Hr;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Pedagogy.Disciplines;

/// <summary>
/// Logique d'interaction pour DisciplinePicker.xaml
/// </summary>
internal partial class DisciplinePicker
{
    private readonly Id _staffId;

    public DisciplinePicker(Id staffId)
    {
        _staffId = staffId;
        InitializeComponent();

        //Event
        Tracky.TrackPageView(this);

        Dispatcher.InvokeAsync(async () =>
        {
            if (staffId == Id.Empty)
            {
                App.ShowAlert(Lang.Staff_not_valide);
                Close();

                return;
            }

            _disciplines_list.ItemsSource = await App.Get<DisciplineClient>().Specialties(staffId).ToListAsync();

            // The staff record is fetched a second time just to show the full name in the title.
            _title_text.Text = string.Format(Lang.Specialties_of__0_, (await App.Get<StaffClient>().ByIdAsync(_staffId)).Account.FullName);
        });
    }

    private void _OK_OnClick(object sender, RoutedEventArgs a)
    {
        //Event
        Tracky.TrackClick(this);

        Close();
    }


    private async void IsSpcialtyCheck_OnClick(object sender, RoutedEventArgs a)
    {
        //Event
        Tracky.TrackClick(this);

        if (sender is not CheckBox checkbox) return;

        // Each checkbox is bound to one SpecialtyModel, which provides the subject id to toggle.
        var disciplineId = ((SpecialtyModel) checkbox.DataContext).DisciplineId;

        // An indeterminate (null) state sends nothing, so no change is saved for that click.
        if (checkbox.IsChecked != null)
        {
            await App.Get<DisciplineClient>().Specialty(_staffId, disciplineId, checkbox.IsChecked.Value);
        }
    }
}
