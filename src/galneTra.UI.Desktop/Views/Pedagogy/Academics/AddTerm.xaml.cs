/*
 * Opens a term form for one academic year. A new term copies its start and end dates from the year
 * fetched by campaignId, and an existing term is loaded by id. Executed then saves whichever model
 * is bound to _form.
 */
namespace galneTra.UI.Desktop.Views.Pedagogy.Academics;

/// <summary>
///     Interaction logic for AddTerm.xaml
/// </summary>
public partial class AddTerm
{
    public AddTerm(Id campaignId, Id id = new())
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        Dispatcher.InvokeAsync(async () =>
        {
            Title = Lang.Term;

            if (id == Id.Empty)
            {
                var campaign = await App.Get<CampaignClient>().ByIdAsync(campaignId);
                // With no year to copy dates from, the form alerts and closes itself before any
                // DataContext is set.
                if (campaign == null)
                {
                    App.ShowAlert(Lang.Select_a_campaign);
                    App.CloseForm(this);
                    return;
                }
                
                // A new term defaults to a semester with coefficient 1 and spans the whole year
                // until the dates are edited.
                _form.DataContext = new TermModel
                {
                    Name = null,
                    CampaignId = campaignId,
                    TermType = TermType.Semester,
                    Coefficient = 1,
                    StartOn = campaign.StartOn,
                    EndsOn = campaign.EndsOn
                };
            }
            else
            {
                SubTitle = Lang.Editing;

                _form.DataContext = await App.Get<TermClient>().ByIdAsync(id);
            }
        });
    }


    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        await Save<TermClient, TermModel>(_form);
    }
}
