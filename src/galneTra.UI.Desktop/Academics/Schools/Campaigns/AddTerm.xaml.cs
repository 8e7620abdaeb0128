/*
 * Builds the dialog that creates a term for a campaign or edits an existing one. The constructor
 * sets the title and description, then queues async loading on the dispatcher. With no id, it
 * fetches the campaign and fills a new TermCreateForm using the campaign's dates. With an id, it
 * fetches the term and binds the result of its Reset call. Executed passes the bound form to Save.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Shared;

namespace galneTra.UI.Desktop.Academics.Schools.Campaigns;

public partial class AddTerm
{
    public AddTerm(Id campaignId, Id id = default)
    {
        InitializeComponent();
        WpfLogger.TrackPageView<AddTerm>(this);

        /// Load
        Title = Lang.Term;
        Description = R.Term_Description;
        Dispatcher.InvokeAsync(async () =>
        {
            // A default id means create mode, and any other id is loaded for editing.
            if (id == Id.Empty)
            {
                /// New
                var campaign = await App.Get<CampaignClient>().ByIdAsync(campaignId);
                // If the campaign is not found, the user is alerted and the form closes, since
                // there are no dates to copy.
                if (campaign == null)
                {
                    App.ShowAlert(R.Select_a_campaign);
                    App.CloseForm(this);
                    return;
                }

                // A new term starts as curricular with weight 1, spanning the campaign's full
                // start-to-end range.
                _form.DataContext = new TermCreateForm
                {
                    Name = null,
                    CampaignId = campaignId,
                    Category = TermType.Curricular.GetName(),
                    Weight = 1,
                    StartOn = campaign.StartOn,
                    EndsOn = campaign.EndsOn
                };
            }
            else
            {
                /// Edit
                SubTitle = Lang.Editing;
                var data = await App.Get<TermClient>().ByIdAsync(id);
                _form.DataContext = data.Reset();
            }
        });
    }

    /// <summary>
    /// The command handler is async void and passes _form, whose DataContext is whichever form the
    /// loading step above bound.
    /// </summary>
    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        await Save(_form);
    }
}
