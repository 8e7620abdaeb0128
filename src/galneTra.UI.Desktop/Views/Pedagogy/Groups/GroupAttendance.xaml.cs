/*
 * Shows a class group's attendance between two dates held by GroupAttendanceViewModel, which the
 * control builds from the AssiduityClient given to it. Setting Client replaces the DataContext,
 * and the DataContextChanged handler copies it into ViewModel. Client must therefore be set before
 * GroupId, StartOn or EndsOn, because those forward straight to the view model. Setting CampaignId
 * fills the term selector, and picking a term turns that term's dates into the view model's range,
 * capped at the current time.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.UI.Desktop.Components;
using galneTra.UI.Desktop.ViewModels;
using galneTra.Platform.ViewModels.Campaigns.Terms;
using galneTra.Platform.WPF.Shared.Telemetry;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.Groups
{
    /// <summary>
    /// Interaction logic for GroupAttendance.xaml
    /// </summary>
    public partial class GroupAttendance : UserControl, IViewFor<GroupAttendanceViewModel>, IRefresh
    {


        public GroupAttendance()
        {
            InitializeComponent();

            Tracky.TrackPageView(this);

            // Keeps ViewModel in step with the DataContext; anything that isn't a
            // GroupAttendanceViewModel leaves it null, which makes Refresh do nothing.
            DataContextChanged += (_, _) =>
            {
                ViewModel = DataContext as GroupAttendanceViewModel;
            };
        }
        
        private async void _LIST_SELECTOR_OnOnSelectionChanged(object sender, EventArgs e)
        {
            if (_terms.SelectedValue == null)
                return;

            // The selected key is the term Id stored when CampaignId filled the selector, turned
            // back into an Id from its string form.
            var term = await App.Get<TermClient>().ByIdAsync(new Id(_terms.SelectedValue.ToString()));

            if (term != null)
            {
                // Each bound is capped at the current time, so a term still running ends now, and
                // a term not yet begun both starts and ends now.
                ViewModel.StartOn = term.StartOn.LocalDateTime() > DateTime.Now
                                        ? DateTime.Now
                                        : term.StartOn.LocalDateTime();
                ViewModel.EndsOn = term.EndsOn.LocalDateTime() > DateTime.Now
                                       ? DateTime.Now
                                       : term.EndsOn.LocalDateTime();
                return;
            }

            // When no term comes back, the range falls back to the last three months up to now.
            ViewModel.StartOn = DateTime.Now.AddMonths(-3);
            ViewModel.EndsOn = DateTime.Now;
        }

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(GroupAttendanceViewModel), typeof(GroupAttendance),
                new PropertyMetadata(default(GroupAttendanceViewModel)));
        
        public Id GroupId
        {
            get => ViewModel.GroupId;
            set
            {
                ViewModel.GroupId = value;

            }
        }

        public DateTime StartOn
        {
            get => ViewModel.StartOn;
            set
            {
                ViewModel.StartOn = value;
            }
        }

        public DateTime EndsOn
        {
            get => ViewModel.EndsOn;
            set => ViewModel.EndsOn = value;
        }

        public Id CampaignId
        {
            set
            {
                // Loads the campaign's terms on the dispatcher and fills the selector with term Id
                // to name pairs. The keys are the term Ids as objects, which the selection handler
                // reads back.
                Dispatcher.InvokeAsync(async () =>
                {
                    _terms.ItemsSource =
                        (await App.Get<CampaignClient>().Terms(value, default).ToListAsync())
                        .ToObservableDictionary(t => (object)t.Id, t => t.Name);
                });
            }
        }

        public AssiduityClient Client
        {
            set
            {
                DataContext = new GroupAttendanceViewModel(value);
            }
        }

        /// <summary>
        /// Reloads through the view model, if one is set.
        /// </summary>
        public void Refresh()
            => ViewModel?.Refresh();

        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (GroupAttendanceViewModel) value; }

        /// <inheritdoc />
        public GroupAttendanceViewModel ViewModel {
            get => (GroupAttendanceViewModel) GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
    }
}
