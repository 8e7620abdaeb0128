/*
 * Lists one staff member's disciplines as specialties, each with a checkbox that updates the
 * server as soon as it is clicked. Loading is queued on the dispatcher. An empty staff id shows an
 * alert and closes the window. Otherwise the specialty list is loaded, then the title with the
 * staff member's full name. OK only closes, because every change has already been sent.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Hr.Staffs;
namespace galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines;

public partial class DisciplinePicker
{
    /// <summary>
    /// Kept for the checkbox handler, which sends each change for this staff member.
    /// </summary>
    private readonly Id _staffId;

    public DisciplinePicker(Id staffId)
    {
        _staffId = staffId;
        InitializeComponent();
        this.TrackPageView();
        Dispatcher.InvokeAsync(async () =>
        {
            if (staffId == Id.Empty)
            {
                App.ShowAlert(R.Staff_not_valide);
                Close();
                return;
            }

            _disciplines_list.ItemsSource = await App.Get<DisciplineClient>().Specialties(staffId).ToListAsync();

            // A second request fetches the staff record only to get the name for the title.
            _title_text.Text = string.Format(R.Specialties_of__0_,(await App.Get<StaffClient>().ByIdAsync(_staffId)).Account.FullName);
              
        });
    }

    private void _OK_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        Close();
    }
    
    /// <summary>
    /// Sends the checkbox's new state for its row's discipline; an indeterminate (null) state sends
    /// nothing.
    /// </summary>
    private async void IsSpcialtyCheck_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();

        // Récupérer le CheckBox cliqué
        if (sender is not CheckBox checkBox)
            return;

        // Le vrai objet métier est rattaché ici
        var disciplineId = ((SpecialtyModel)checkBox.DataContext).DisciplineId;

        if (checkBox.IsChecked != null)
            await App.Get<DisciplineClient>().Specialty(_staffId, disciplineId, checkBox.IsChecked.Value);
    }
}
