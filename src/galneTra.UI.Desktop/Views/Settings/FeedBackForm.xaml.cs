/*
 * A form that binds a new feedback model, enables its submit command only while that model is
 * valid, and sends it to the feedback client.
 */
using galneTra.App.Sdk.Communication;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Communication.FeedBacks.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using System.Windows;
using System.Windows.Input;

#nullable enable

namespace galneTra.UI.Desktop.Views.Settings
{
    public partial class FeedBackForm : FormBase<FeedBackForm>, IRefresh
    {
        public FeedBackForm()
        {
            InitializeComponent();
            Tracky.TrackPageView(this);
            _form.DataContext = new CreateFeedBackForm();
            Title = Lang.Send_a_feedback;
            // The format argument puts a line break into the localized subtitle.
            SubTitle = string.Format(Lang.We_are_always_looking_for_ways_to_improve_our_platform__0_Please_let_us_know_if_you_have_any_feedback_or_suggestions_, Environment.NewLine);
        }

        protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Re-evaluated by the command system; a missing or invalid model keeps the submit
            // action disabled.
            e.CanExecute = _form.DataContext is CreateFeedBackForm { IsValid: true };
        }

        protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Tracky.TrackClick(this);

            if (_form.DataContext is not CreateFeedBackForm model)
                return;

            try
            {
                await App.Get<FeedBackClient>().AddAsync(model);

                App.ShowSuccess(Lang.Thank_you_for_your_feedback);

                // The form closes only after a successful send; on failure the error is shown and
                // the form stays open with its input.
                App.CloseForm(this);
            }
            catch (Exception ex)
            {
                await App.ShowError(ex, true);
            }
        }

        public void Refresh()
        {
        }
    }
}
