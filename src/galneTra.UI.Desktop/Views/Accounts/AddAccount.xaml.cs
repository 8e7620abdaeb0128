/*
 * Shows a form that creates a sign-in account, or sets one up for an existing staff member when a
 * staff id is given. The constructor fills the form's DataContext after it returns: a fresh
 * CreateAccountForm, or the staff member's fetched account. Executed reads that DataContext back
 * and uses the same stored staff id to choose create or setup. It then turns the server's result
 * into a subtitle message. The two links open the terms and privacy pages.
 */
using  System ;
using  System.Windows ;
using  System.Windows.Threading ;
using  galneTra.App.Sdk.Hr;
using  galneTra.App.Sdk.Security;
using  Microsoft.AspNetCore.Mvc;
using  System.Security.Principal ;
using  galneTra.Portal.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Extensions;
using  galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.Geo.Standard;


namespace galneTra.UI.Desktop.Views.Accounts;


public partial class AddAccount
{
	private readonly bool _showSuccessMessage;
	private readonly Id   _staffId;
	
	
	public AddAccount( Id staffId = default, string message = null, bool showSuccessMessage = true, bool showNewsletterBox = false )
	{
		InitializeComponent();
		Tracky.TrackPageView( this );

		_staffId            = staffId;
		_showSuccessMessage = showSuccessMessage;

		// Hidden still keeps the space, so the rows are also set to zero height to close the gap.
		if( !showNewsletterBox ) {
			_news_box.Visibility = _terms_box.Visibility = Visibility.Hidden;
			_terms_row.Height =
			_news_row.Height  = new GridLength( 0 );
		}

		// Runs after construction at data-binding priority, and the staff fetch finishes
		// asynchronously, so the form can briefly have no DataContext.
		Dispatcher.InvokeAsync(
			async () => {
				this.Title = Lang.NEW_ACCOUNT;
				SubTitle   = message ?? Lang.Creating;
				
				// SchoolId falls back to default when no settings or account are loaded.
				if( staffId.IsEmpty ) {_form.DataContext = new CreateAccountForm {SchoolId = App.Settings?.Account?.SchoolId ?? default, SignedUpForNewsletter = true};
				}
				else {
					var staff = await App.Get<StaffClient>().ByIdAsync( staffId );
					// The cast on the next line requires staff.Account to be a CreateAccountForm.
					_form.DataContext = staff.Account;

					( (CreateAccountForm) _form.DataContext ).SchoolId = App.Settings?.Account?.SchoolId ?? default;
				}
			},
			DispatcherPriority.DataBind );
	}


	protected override async void Executed(
		object                      sender,
		System.Windows.Input.ExecutedRoutedEventArgs e )
	{
		var account = (CreateAccountForm) _form.DataContext;

		// An empty staff id means a new user; otherwise the staff member's account is set up.
		IActionResult b = _staffId.IsEmpty
			? await App.Get<UserClient>().CreateAsync( account )
			: await App.Get<UserClient>().SetupAsync( account );

		// Cases are tried in order. A string carried by an ObjectResult is shown as is. A 409
		// status gives the conflict text, a 200 status gives the app's OK message, and anything
		// else, such as a 500 status or an ObjectResult with a non-string value, gives the generic
		// failure text.
		var message = b switch
		{
			ObjectResult { Value: string value                            } => value,
			StatusCodeResult { StatusCode: (int) galneTra.Platform.Models.Documentation.Http.StatusCodes.Status409Conflict } => "Account Already exists",
			StatusCodeResult { StatusCode: 200 } => App.GetStatusCodeMessage( (int)galneTra.Platform.Models.Documentation.Http.StatusCodes.Status200OK),
			_ => "Cannot Complete Operation"
		};

		SubTitle = message;
	}


	/// <summary>
	/// The leading slash makes the path replace any path in SdkSetting.Uri. Setting Handled stops
	/// the click from routing further.
	/// </summary>
	private void Hyperlink_Terms( object                 sender, System.Windows.RoutedEventArgs e ) { this.TrackClick(); App.OpenUrl( new Uri( SdkSetting.Uri, "/terms" ) ); e.Handled = true; }
	private void Hyperlink_Privacy( object               sender, System.Windows.RoutedEventArgs e ) { this.TrackClick(); App.OpenUrl( new Uri( SdkSetting.Uri, "/privacy" ) ); e.Handled = true; }
}
