/*
 * A user control that shows the specialties of one staff member through a SpecialtyTreeViewModel.
 * The view model is created later on the dispatcher. The DataContextChanged handler copies it into
 * the ViewModel dependency property and subscribes to its OnLoaded event to open the first tree
 * item. StaffId and Refresh pass straight through to that view model.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.UI.Desktop.Shared.Extensions;

namespace galneTra.UI.Desktop.Platform.Staffs;

public partial class SpecialtyTree : UserControl, IViewFor<SpecialtyTreeViewModel>, IRefresh
{
	public SpecialtyTree()
	{
		InitializeComponent();

		// Log page view
		WpfLogger.TrackPageView(this);

		// Runs on every DataContext change. Each non-null view model gets its own OnLoaded
		// handler, and handlers added to earlier view models are not removed.
		DataContextChanged += (_, _) => {
			ViewModel = DataContext as SpecialtyTreeViewModel;

			// Open the first item once loaded
			if (ViewModel is not null)
			{
				ViewModel.OnLoaded += (_, _) => {
					_main_three.OpenFirstItem();
				};
			}
		};

		// This is queued, not run inline, so DataContext and ViewModel are still null when the
		// constructor returns.
		Dispatcher.InvokeAsync(() => DataContext = new SpecialtyTreeViewModel());
	}

	/// <summary>
	/// This reads and writes ViewModel without a null check, so it needs the queued DataContext
	/// assignment to have run first.
	/// </summary>
	public Id StaffId
	{
		get => ViewModel.StaffId;
		set => ViewModel.StaffId = value;
	}

	private async void AddSpecialty_OnClick(object sender, RoutedEventArgs a)
	{
		// Show Specialty Picker Form
		await App.ShowForm(new SpecialtyPicker(StaffId), _ =>
		{
			// Refreshes whenever the picker form's callback runs, whatever result it receives.
			ViewModel?.Refresh();
		});
	}

	public void Refresh()
	{
		ViewModel?.Refresh();
	}

	object? IViewFor.ViewModel
	{
		get => ViewModel;
		set => ViewModel = value as SpecialtyTreeViewModel;
	}

	public SpecialtyTreeViewModel? ViewModel
	{
		get => (SpecialtyTreeViewModel?)GetValue(ViewModelProperty);
		set => SetValue(ViewModelProperty, value);
	}

	// Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
	public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(SpecialtyTreeViewModel), typeof(SpecialtyTree), new PropertyMetadata());
}
