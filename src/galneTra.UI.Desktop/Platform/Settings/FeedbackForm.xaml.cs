/*
 * Feedback form that starts with an empty create model as its data and enables its submit command
 * only while that model is valid. On submit it sends the model through the feedback client, shows
 * a thank-you message and closes itself. If anything fails it shows the error instead, and in
 * either case it resets the busy state.
 */
using System;
using System.Windows.Input;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Communication;
using galneTra.Platform.ViewModels.Communication.FeedBacks;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Platform.Settings;

public partial class FeedBackForm : FormBase<FeedBackForm, FeedBackClient, FeedBackModel, FeedBackCreateForm, FeedBackUpdateForm>, galneTra.Platform.Standard.Models.Definition.Shared.IRefresh
{
	public FeedBackForm()
	{
		InitializeComponent();

		WpfLogger.TrackPageView<FeedBackForm>(this);

		this._form.DataContext = new FeedBackCreateForm();
		Title = R.Send_a_feedback;
		SubTitle = string.Format(R.We_are_always_looking_for_ways_to_improve_our_platform__0_Please_let_us_know_if_you_have_any_feedback_or_suggestions_, Environment.NewLine);
	}

	protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = _form.DataContext is FeedBackCreateForm { IsValid: true };
	}

	protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
	{
		WpfLogger.TrackClick<FeedBackForm>(this);

		if(_form.DataContext is not FeedBackCreateForm feedBack) return;

		try
		{
			UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.FormSubmitting;
			// The with expression sends a copy whose MissingFeatures text gains the machine,
			// domain and user names on separate lines; the bound form model keeps what the user
			// typed.
			await App.Get<FeedBackClient>().AddAsync(feedBack with
			{
				MissingFeatures = feedBack.MissingFeatures + Environment.NewLine + Environment.MachineName + Environment.NewLine + Environment.UserDomainName + Environment.NewLine + Environment.UserName
			});

			App.ShowSuccess(R.Thank_you_for_your_feedback);
			App.CloseForm(this);
		}
		catch (Exception exception)
		{
			await App.ShowError(exception, manualShutdown: true);
		}
		finally
		{
			// Runs after success or failure, so the form never stays in the submitting state.
			UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Default;
		}
	}

	public void Refresh()
	{
	}
}
