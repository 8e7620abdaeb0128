/*
 * Binds a free-text message to a FeedBack model, adds the current account id, sends it through
 * FeedBackClient, then resets the form with a new model and thanks the user.
 */
using System.Windows;
using galneTra.App.Sdk.Socials;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Social;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Settings
{
    public partial class FeedBackView
    {
        public FeedBackView()
        {
            InitializeComponent();

            Tracky.TrackPageView(this);

            _grid.DataContext = new FeedBack();
        }

        private async void Save_FeedBack(object sender, RoutedEventArgs e)
        {
            Tracky.TrackClick(this);

            var form = (FeedBack)_grid.DataContext;
            form.AccountId = App.Settings.Account.Id;

            try
            {
                await App.Get<FeedBackClient>().AddAsync(form);
            }
            catch (System.Exception ex)
            {
                App.ShowAlert(ex.Message);
                return;
            }

            // Replacing the DataContext clears the text box through its binding, ready for another
            // message.
            _grid.DataContext = new FeedBack();
            App.ShowAlert(Lang.Thank_you_for_your_feedback);

            e.Handled = true;
        }
    }
}
