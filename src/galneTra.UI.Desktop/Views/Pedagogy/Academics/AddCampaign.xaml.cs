/*
 * Opens an academic-year form that either builds a new CampaignModel with default dates for the
 * current year or loads an existing one by id, and binds it to the grid _form. Executed saves it
 * through Save, then offers InitializeActivities when the school has no activities yet.
 */
using galneTra.UI.Desktop.Views.Pedagogy.Schools;

namespace galneTra.UI.Desktop.Views.Pedagogy.Academics;

/// <summary>
///     Interaction logic for AddCampaign.xaml
/// </summary>
public partial class AddCampaign
{
    public AddCampaign(Id id = new(), string message = null)
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        App.Run(async () =>
        {
            Title = Lang.Academic_Year;
            SubTitle = message ?? Lang.Add;

            // The starting items hold a None entry with Id.Empty, which matches the SectionId a
            // new year gets, so the optional section shows as none.
            App.Run(_session, () => App.Get<SectionClient>().Query(App.Settings.Account.SchoolId),
                new ObservableCollection<SectionModel>()
                {
                    new() {Name = Lang.None, Id = Id.Empty}
                });

            if (id == Id.Empty)
            {
                // For year Y, StartOn is 1 October Y and EndsOn is 1 December Y plus nine months,
                // which is 1 September Y+1. Enrollment and admission both run from 1 May Y to 1
                // October Y plus nine months, which is 1 July Y+1.
                _form.DataContext = new CampaignModel
                {
                    Name = string.Format(Lang.Academic_Year_20_0_yy____20_1_yy_, DateTime.Today, DateTime.Today.AddYears(1)),
                    SchoolId = App.Settings.Account.SchoolId,
                    SectionId = Id.Empty,
                    StartOn = new DateTime(DateTime.Today.Year, 10, 1),
                    EndsOn = new DateTime(DateTime.Today.Year, 12, 1).AddMonths(9),

                    EnrollmentStart = new DateTime(DateTime.Today.Year, 5, 1),
                    EnrollmentEnd = new DateTime(DateTime.Today.Year, 10, 1)
                                    .AddMonths(9),

                    AdmissionStart = new DateTime(DateTime.Today.Year, 5, 1),
                    AdmissionEnd = new DateTime(DateTime.Today.Year, 10, 1)
                                   .AddMonths(9)
                };
            }
            else
            {
                _form.DataContext = await App.Get<CampaignClient>().ByIdAsync(id);
            }
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        await Save<CampaignClient, CampaignModel>(_form);
        
        //Auto-initialize activities
        var activities = await App.Get<ActivityClient>().All(App.Settings.Account.SchoolId).ToListAsync();
        // The check runs after every Save call, and only an empty activity list for the school
        // opens the InitializeActivities form.
        if (activities.Count == 0) 
        {
            await App.ShowForm(new InitializeActivities(), allowMax: true);
        }
    }
}
