/*
 * Shows a form that adds a personal profile or edits an existing one. An empty id gives a new
 * Account with defaults, and any other id loads that account. Countries are then streamed into a
 * dictionary that already backs the country box, so entries appear as they arrive. Executed saves
 * whatever account the form holds. The photo button only previews the chosen image.
 */
using System ;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.Components.Controls;
using System.Threading.Tasks ;
using System.Windows;
using System.Windows.Controls ;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Offices.Institutes;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Security.Accounts;
using System.Windows.Input ;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Social;
using Microsoft.AspNetCore.Http;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.WPF.Shared.Telemetry;

using galneTra.Platform.Standard.Extensions ;
using galneTra.Platform.Standard.Models.Indentifier;


namespace galneTra.UI.Desktop.Views.Accounts;

public partial class AddProfile 
{
	public AddProfile( Id id = default )
	{
		InitializeComponent();
		Tracky.TrackPageView( this );
		
		Title = Lang.Account;

		Dispatcher.InvokeAsync(
			async () => {
				// Address and Photo are created up front so their fields have an object to bind
				// to. The birth date starts twenty years before now.
				if( id == Id.Empty ) 
					_form.DataContext = new Account
					                    {
						                    Gender        = Gender.Unspecified,
						                    HealthState   = HealthStates.Normal,
						                    DateOfBirth   = DateTime.Now.AddYears( -20 ),
						                    Address = new Address(),
						                    Photo = new FileEntry()
					                    };
				else {
					// The subtitle is only changed when editing.
					SubTitle = Lang.Editing;
					_form.DataContext = await App.Get<AccountClient>().ByIdAsync( id ); 
				}

				// Set as ItemsSource before filling, so the box shows countries as they are added.
				ObservableDictionary<string, Country> countryList = new();
				_countries.ItemsSource = countryList;

				await Task.Delay( 100 );
				// DistinctBy keeps the first entry per key, so each key is added to the dictionary
				// only once.
				App.Run( _countries,
				     () => App.Get<AccountClient>().Countries().DistinctBy( e => e.Key ),
				     onNext: ( item ) => {
					     countryList.Add( item.Key, item.Value );
					     return false;
				     } );
			} );
	}


	/// <summary>
	/// Saves through the AccountClient using the form's current DataContext.
	/// </summary>
	protected override async void Executed( object sender, ExecutedRoutedEventArgs e ) =>
		await this.Save<AccountClient, AccountModel>( _form );


	private void PhotoID_OnClick( object sender, RoutedEventArgs a )
	{
		this.TrackClick();
		// Returns null when the dialog is cancelled, and the current image is then kept.
		var filePath = Extensions.Wpf.OpenImageFileDialog();

		if( filePath == null ) return;

		// Only the preview image changes here.
		_photo_identity.Source = new System.Windows.Media.Imaging.BitmapImage( filePath );
	}


	private void PhoneNumber_TextChanged( object sender, System.Windows.Controls.TextChangedEventArgs e ) { }
}
