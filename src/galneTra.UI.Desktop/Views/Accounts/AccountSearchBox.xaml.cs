/*
 * Wraps a search box and a result list for finding accounts. Set builds a view model from an
 * ISearchable and optional starting text and makes it the DataContext. The DataContextChanged
 * handler copies that into ViewModel, which the two one-way bindings follow to fill the list and
 * its state wrapper. Picking a row raises SelectionChanged with the chosen SearchModel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.WPF.Shared.Telemetry;


namespace galneTra.UI.Desktop.Views.Accounts
{
	/// Interaction logic for AccountSearchBox.xaml
	internal partial class AccountSearchBox : IViewFor<ViewModels.AccountSearchBoxViewModel>
	{
		
		public static readonly DependencyProperty ViewModelProperty
			= DependencyProperty.Register
				( name: nameof( ViewModel ),
				  propertyType: typeof( ViewModels.AccountSearchBoxViewModel ),
				  ownerType: typeof( AccountSearchBox ) );
		
		
		public event EventHandler<SearchModel> SelectionChanged;
		private void OnTextChanged( object sender, EventArgs e )
		{
			if ( ViewModel != null )
				ViewModel.SearchText = _search_box.SearchText;
		}

		/// <summary>
		/// Passes the first selected item, or null when the selection is cleared, so listeners must
		/// handle null.
		/// </summary>
		private void OnSelectionChanged( object sender, SelectionChangedEventArgs e ) =>
			SelectionChanged?.Invoke(
				sender:sender, 
				e: ( (ListBox) sender ).SelectedItems.Cast<SearchModel>().FirstOrDefault()
			);

		private void OnSearch( object sender, EventArgs e )
		{
			if ( ViewModel != null )
				ViewModel.SearchText = _search_box.SearchText;
		}

		/// <summary>
		/// Each call replaces the view model, dropping earlier results and state.
		/// </summary>
		public void Set( ISearchable iSearchable, string searchText = null ) =>
			DataContext = new ViewModels.AccountSearchBoxViewModel( iSearchable, searchText );

		/// <summary>
		/// Does nothing until Set has supplied a view model.
		/// </summary>
		public void Refresh() => ViewModel?.Refresh();

		object ReactiveUI.IViewFor.ViewModel
		{
			get => ViewModel;
			set => ViewModel = (ViewModels.AccountSearchBoxViewModel) value;
		}

		public ViewModels.AccountSearchBoxViewModel ViewModel
		{
			get => (ViewModels.AccountSearchBoxViewModel) GetValue( ViewModelProperty );
			set => SetValue( ViewModelProperty, value );
		}

		public AccountSearchBox()
		{
			InitializeComponent();
			Tracky.TrackPageView(this);
			
			// A DataContext of any other type sets ViewModel to null.
			DataContextChanged += ( _, _ ) => ViewModel = DataContext as ViewModels.AccountSearchBoxViewModel;
			
			// The bindings are declared once and follow ViewModel, so they keep working after Set
			// replaces it.
			this.OneWayBind( ViewModel, e => e.Items, v =>  v._results.ItemsSource );
			this.OneWayBind( ViewModel, e => e.UxState, v => v._state.UxState );
		}
	}
}
