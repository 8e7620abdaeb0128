/*
 * A dialog that creates a new account or edits the account linked to a staff member. The
 * constructor hides the newsletter, terms and trust rows unless asked to show them, then defers
 * filling the form's DataContext to the dispatcher. With no staff id it builds a fresh
 * AccountCreateForm; otherwise it loads the staff member's account. Executed copies the checkbox
 * and password boxes into that form, signs up or patches through AccountClient, and closes with
 * the form only if the call succeeds. The two hyperlink handlers open fixed paths under the SDK
 * base Uri.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.EmailPreferences.Forms;
using galneTra.Platform.ViewModels.Shared.Preferences.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using static galneTra.Academics.ViewModels.Resources.R;
using static galneTra.Portal.ViewModels.Definitions.SdkSetting;

namespace galneTra.UI.Desktop.Platform.Accounts;

public partial class AddAccount : FormBase<AddAccount, AccountClient, AccountModel, AccountCreateForm, AccountUpdateForm>
{
	private readonly bool _showSuccessMessage;
	private readonly Id _staffId;

	public AddAccount(Id staffId = default, string message = default, bool showSuccessMessage = true, bool showNewsletterBox = false)
	{
		InitializeComponent();
		galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackPageView(this);
		_staffId = staffId;
		_showSuccessMessage = showSuccessMessage;

		if (showNewsletterBox is false)
		{
			_news_box.Visibility = _terms_box.Visibility = _trust_badges.Visibility = Visibility.Collapsed;
			// Setting the row heights to zero as well as collapsing the controls removes the space
			// those rows would take.
			_trust_row.Height = _terms_row.Height = _news_row.Height = new(0);
		}

		Title = NEW_ACCOUNT;
		SubTitle = message;
		Description = Account_Description;

		// The form is filled after construction at DataBind priority. Until that runs,
		// _form.DataContext holds no AccountCreateForm, so an early Executed returns without
		// saving.
		Dispatcher.InvokeAsync(async () =>
		{
			// Footer
			_footer.ExecuteText    = Create_account;
			_footer.CancelText     = Cancel_lower;

			if (staffId.IsEmpty)
			{
				_form.DataContext = new AccountCreateForm
				{
					OrganizationId = ((AccountCreateForm)App.Settings.Workspace.Account)?.OrganizationId ?? default,
					Preference     = new()
					{
						Email = new()
						{
							Newsletters     = true,
							SoftwareUpdates = true
						}
					}
				};
			}
			else
			{
				var staff = await App.Get<StaffClient>().ByIdAsync(staffId).NoThrow();
				// A missing staff record or a staff record with no account gives an empty model.
				// Because its Id is empty, Executed will sign it up rather than patch it.
				var model = staff?.Account ?? new();
				_form.DataContext = model;
				model.OrganizationId = ((AccountCreateForm)App.Settings.Workspace.Account)?.OrganizationId ?? default;
				model.Reset();
			}
		}, DispatcherPriority.DataBind);
	}

	protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// A new account's form, or the staff member's account loaded at start.
		if (_form.DataContext is not AccountCreateForm account)
			return;

		// Both email flags are taken from the single _news_box checkbox, and this replaces
		// whatever preference the form held before.
		account.Preference        = new PreferenceCreateForm { Email = new EmailPreferenceCreateForm { Newsletters = _news_box.IsChecked is true, SoftwareUpdates = _news_box.IsChecked is true } };
		account.Password          = _pass.Password;
		account.ConfirmPassword   = _com_pass.Password;

		try
		{
			UxState = UxState.FormSubmitting;
			// A new account signs up (on a server with no account yet, it is the first one); a staff
			// member's account that exists is updated.
			if (account.Id.IsEmpty)
				await App.Get<AccountClient>().Signup(account);
			else
				await App.Get<AccountClient>().PatchAsync((AccountUpdateForm)account);
		}
		catch (Exception exception)
		{
			// The failure is shown and the form stays open.
			await App.ShowError(exception);
			return;
		}
		finally
		{
			// This also runs when the catch block returns, so a failed save resets the state as
			// well.
			UxState = UxState.Default;
		}

		if (_showSuccessMessage)
		{
            galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackPageView<AddAccount>(this);
            MessageBox.Show($"Account successfully created..\nWelcome to galneTra.awo", "Success", MessageBoxButton.OK, MessageBoxImage.None);
        }

		// This is reached only after a successful save.
		Close(account);
	}

	private void Hyperlink_Terms(object sender, RoutedEventArgs e)
	{
		galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackClick(this);
		App.OpenUrl(new(galneTra.Portal.ViewModels.Definitions.SdkSetting.Uri, "/terms"));
		// Marking the event handled keeps it from passing to other handlers after the link opens.
		e.Handled = true;
	}

	private void Hyperlink_Privacy(object sender, RoutedEventArgs e)
	{
		galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackClick(this);
		App.OpenUrl(new(galneTra.Portal.ViewModels.Definitions.SdkSetting.Uri, "/privacy"));
		e.Handled = true;
	}
}
