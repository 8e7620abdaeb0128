/*
 * A search control that lists the results for an ISearchable and reports which result the user
 * picks. Set wraps the source and optional starting text in a new AccountSearchBoxViewModel and
 * makes it the DataContext. DataContextChanged copies that into the ViewModel dependency property,
 * and the bindings then feed the view model's Items and UxState to the result list and the state
 * display. Both typing and an explicit search write the box's text into ViewModel.SearchText.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
using IEnumerable = System.Collections.IEnumerable;

namespace galneTra.UI.Desktop.Platform.Accounts;

public partial class AccountSearchBox : IViewFor<AccountSearchBoxViewModel>
{
	public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register
	(
		nameof(ViewModel), typeof(AccountSearchBoxViewModel), typeof(AccountSearchBox), new(default(AccountSearchBoxViewModel))
	);

	public AccountSearchBox()
	{
		InitializeComponent();
		galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackPageView(this);
		DataContextChanged += (_, _) =>
		{
			// A DataContext of any other type makes the `as` cast yield null and clears the view
			// model.
			ViewModel = DataContext as AccountSearchBoxViewModel;
		};

		// Both bindings are made before any view model exists; ReactiveUI's OneWayBind follows
		// later changes to the ViewModel property.
		this.OneWayBind(ViewModel, e => e.Items, v => v._results.ItemsSource);
		this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);
	}

	public event EventHandler<SearchModel> SelectionChanged;

	/// <summary>
	/// ViewModel must be set through Set or DataContext first, because this dereferences it without
	/// a null check.
	/// </summary>
	private void OnTextChanged(object sender, EventArgs e) => ViewModel.SearchText = _search_box.SearchText;

	private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) =>
		SelectionChanged?.Invoke(sender, ((ListBox)sender).SelectedItems.Cast<SearchModel>().FirstOrDefault());

	private void OnSearch(object sender, EventArgs e) => ViewModel.SearchText = _search_box.SearchText;

	public void Set(ISearchable iSearchable, string searchText = default) => DataContext = new AccountSearchBoxViewModel(iSearchable, searchText);

	/// <summary>
	/// The null-conditional call makes Refresh do nothing before a view model is set.
	/// </summary>
	public void Refresh() => ViewModel?.Refresh();

	#region IViewFor<AccountSearchBoxViewModel> Members

	object IViewFor.ViewModel
	{
		get => ViewModel;
		// A value that is not an AccountSearchBoxViewModel makes this cast throw.
		set => ViewModel = (AccountSearchBoxViewModel)value;
	}

	public AccountSearchBoxViewModel ViewModel
	{
		get => (AccountSearchBoxViewModel)GetValue(ViewModelProperty);
		set => SetValue(ViewModelProperty, value);
	}

	#endregion
}
