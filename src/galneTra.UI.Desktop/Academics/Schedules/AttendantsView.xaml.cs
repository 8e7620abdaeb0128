/*
 * Shows the attendants of one schedule event. EventId and EventDate can be set before any view
 * model exists, so they are kept in fields. When the view first becomes visible, they are copied
 * into a new AttendantsViewModel. Its Items and UxState are then bound to the ticket list and the
 * state control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.Schedules;

public partial class AttendantsView : IViewFor<AttendantsViewModel>, IRefresh
{
	/// <summary>
	/// Once set, later visibility changes skip the handler, so the view model and bindings are not
	/// rebuilt.
	/// </summary>
	private bool _isReady;
	private DateTimeOffset _eventDate;
	private Id _eventId;

	public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(AttendantsViewModel), typeof(AttendantsView));

	public AttendantsView()
	{
		InitializeComponent();

		WpfLogger.TrackPageView(this);

		DataContextChanged += (_, _) => ViewModel = DataContext as AttendantsViewModel;

		IsVisibleChanged += (_, _) =>
		{
			if (_isReady)
			{
				return;
			}

			if (IsVisible)
			{
				_isReady = true;
			}

			// Setting DataContext also sets ViewModel through the DataContextChanged handler,
			// which the bindings below depend on.
			DataContext = new AttendantsViewModel { EventDate = _eventDate, EventId = _eventId };

			this.OneWayBind(ViewModel, e => e.Items, v => v._ticket_list.ItemsSource);
			this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);
		};
	}

	public Id EventId
	{
		// The setter updates any live view model and always caches the value for one created
		// later.
		set
		{
			if (ViewModel != null)
			{
				ViewModel.EventId = value;
			}

			_eventId = value;
		}
	}

	public DateTimeOffset EventDate
	{
		set
		{
			if (ViewModel != null)
			{
				ViewModel.EventDate = value;
			}

			_eventDate = value;
		}
	}

	public async void Refresh()
	{
		ViewModel?.Refresh();
	}

	private void Refresh(object sender, System.Windows.Input.MouseButtonEventArgs __)
	{
		ViewModel?.Refresh();
	}

	object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (AttendantsViewModel) value; }

	public AttendantsViewModel ViewModel
	{
		get => (AttendantsViewModel) GetValue(ViewModelProperty);
		set => SetValue(ViewModelProperty, value);
	}
}
