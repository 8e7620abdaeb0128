/*
 * Search input control that raises OnSearch on its search action and TextChanged as the text
 * changes. Both handlers pass the current text as the sender argument with empty event args, and
 * both skip text that IsEmpty reports as empty. Refresh, by contrast, raises OnSearch with
 * whatever text is present, empty or not.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace galneTra.UI.Desktop.Shared.Components;

public partial class SearchBox : UserControl, IRefresh
{
	public event EventHandler?
	OnSearch,
	TextChanged;

	public string SearchText
	{
		get => _search_box.Text;
		set => _search_box.Text = value;
	}

	public SearchBox()
	{
		InitializeComponent();
		WpfLogger.TrackPageView(this);
	}

	private void _On_Search(object sender, RoutedEventArgs a)
	{
		WpfLogger.TrackClick(this);
		if (SearchText.IsEmpty()) return;
		// Subscribers get the query by casting sender to string.
		OnSearch?.Invoke(SearchText, EventArgs.Empty);
	}

	private void _OnTextChanged(object sender, TextChangedEventArgs e)
	{
		if (SearchText.IsEmpty()) return;

		TextChanged?.Invoke(SearchText, EventArgs.Empty);
	}

	public void Refresh()
	{
		OnSearch?.Invoke(SearchText, EventArgs.Empty);
	}
}
