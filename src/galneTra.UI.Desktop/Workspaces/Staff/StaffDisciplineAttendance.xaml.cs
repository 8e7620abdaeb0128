/*
 * Attendance view for one staff member in one discipline, driven by a
 * StaffDisciplineAttendanceViewModel built from an AssiduityClient. Setting Client creates that
 * view model as the data context, which the DataContextChanged handler stores in ViewModel.
 * StaffId, DisciplineId, StartOn and EndsOn dereference ViewModel directly, so Client must be set
 * before them. Setting CampaignId loads that campaign's terms into a selector, and picking a term
 * sets the date range.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ReactiveUI;

using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.UI.Desktop.Shared.ViewModels;

namespace galneTra.UI.Desktop.Workspaces.Staff
{
    /// <summary>
    /// Interaction logic for StaffDisciplineAttendance.xaml
    /// </summary>
    public partial class StaffDisciplineAttendance : UserControl, IViewFor<StaffDisciplineAttendanceViewModel>
    {
        public StaffDisciplineAttendance()
        {
            InitializeComponent();

            WpfLogger.TrackPageView(this);

            DataContextChanged += (_, _) => ViewModel = DataContext as StaffDisciplineAttendanceViewModel;
        }

        private async void _LIST_SELECTOR_OnOnSelectionChanged(object sender, EventArgs e)
        {
            if (_terms.SelectedValue is null)
                return;

            // The selected term is fetched again by id to read its dates.
            var term = await App.Get<TermClient>().ByIdAsync(new Id(_terms.SelectedValue.ToString()));

            // The term's dates are clamped to the present. A term starting in the future gives a
            // range from now to now, a past term keeps both its dates, and a term still running
            // goes from its start to now. If no term comes back, the last three months are used.
            if (term != null)
            {
                ViewModel.StartOn = (term.StartOn.LocalDateTime() > DateTime.Now) ? DateTime.Now : term.StartOn.LocalDateTime();

                ViewModel.EndsOn = (term.EndsOn.LocalDateTime() > DateTime.Now) ? DateTime.Now : term.EndsOn.LocalDateTime();
            }
            else
            {
                ViewModel.StartOn = DateTime.Now.AddMonths(-3);

                ViewModel.EndsOn = DateTime.Now;
            }
        }

        #region Properties

        public Id StaffId
        {
            get => ViewModel.StaffId;

            set => ViewModel.StaffId = value;
        }

        public Id DisciplineId
        {
            get => ViewModel.DisciplineId;

            set => ViewModel.DisciplineId = value;
        }

        public DateTime StartOn
        {
            get => ViewModel.StartOn;

            set => ViewModel.StartOn = value;
        }

        public DateTime EndsOn
        {
            get => ViewModel.EndsOn;

            set => ViewModel.EndsOn = value;
        }

        public Id CampaignId
        {
            // The setter is queued on the dispatcher. Once the terms arrive, it replaces the
            // selector's items with a dictionary keyed by term id and labelled by name, and the
            // selection handler above rebuilds an Id from the selected value's string form.
            set => Dispatcher.InvokeAsync(async () =>
                _terms.ItemsSource = (await App.Get<CampaignClient>().Terms(value, default).ToListAsync())
                    .ToObservableDictionary<TermModel, object, string>(e => e.Id, e => e.Name));
        }

        public AssiduityClient Client
        {
            set => DataContext = new StaffDisciplineAttendanceViewModel(value);
        }

        #endregion

        public async void Refresh() => ViewModel?.Refresh();

        #region ViewModel

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(StaffDisciplineAttendanceViewModel), typeof(StaffDisciplineAttendance), new PropertyMetadata(null));

        object? IViewFor.ViewModel
        {
            get => ViewModel;

            set => ViewModel = (StaffDisciplineAttendanceViewModel?)value;
        }

        public StaffDisciplineAttendanceViewModel? ViewModel
        {
            get => (StaffDisciplineAttendanceViewModel?)GetValue(ViewModelProperty);

            set => SetValue(ViewModelProperty, value);
        }

        #endregion
    }
}
