/*
 * Lists lessons through a LessonsViewModel that is created only when Client is assigned, and that
 * DataContext change wires the view to it. The view model's UxState drives the _state indicator,
 * and each UxState change re-reads Items into _three. Adding a lesson opens AddLesson for the
 * current discipline and campaign and reloads after a save.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.ViewModels.Studies.Lessons;
using galneTra.UI.Desktop.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Platform.ViewModels.Shared;
using galneTra.UI.Desktop.ViewModels;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.UI.Desktop.Models.Arguments;
using galneTra.UI.Desktop.ViewModels.Enums;
using System;
using System.Reactive.Linq;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.StudyPlans
{
    public partial class LessonsView : UserControl, IViewFor<LessonsViewModel>, IRefresh
    {
        public LessonsView()
        {
            InitializeComponent();
            this.TrackPageView();
            DataContextChanged += (_, _) =>
            {
                ViewModel = DataContext as LessonsViewModel;
                // Runs on every DataContext change, so each new view model gets its own binding
                // and subscription.
                _stateBinding?.Dispose();
                _itemsSubscription?.Dispose();
                _stateBinding = this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);
                
                // WhenAnyValue emits the current UxState at once, so Items is shown immediately.
                // It is shown again after every state change, picking up a new collection if Items
                // was replaced.
                _itemsSubscription = this.WhenAnyValue(e => e.ViewModel!.UxState)
                    .Do(_ => 
                    {
                        _three.ItemsSource = ViewModel!.Items;
                    })
                    .Subscribe();
            };
        }

        private IDisposable? _stateBinding;
        private IDisposable? _itemsSubscription;

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(LessonsViewModel), typeof(LessonsView));

        private async void Add_OnClick(object sender, RoutedEventArgs a)
        {
            // No lesson id is passed, so AddLesson starts in create mode and closes with an error
            // if either id is empty.
            await App.ShowForm(new AddLesson(DisciplineId, CampaignId), async args =>
            {
                if (args.IsCancelled)
                {
                    return;
                }

                Refresh();
            });
        }

        public Id DisciplineId
        {
            // Throws while no Client has been assigned, since ViewModel is still null.
            get => ViewModel!.DisciplineId;
            set
            {
                if (ViewModel!.DisciplineId != value)
                {
                    ViewModel.DisciplineId = value;
                }
            }
        }

        public Id CampaignId
        {
            get => ViewModel!.CampaignId;
            set
            {
                if (ViewModel!.CampaignId != value)
                {
                    ViewModel.CampaignId = value;
                }
            }
        }

        public LessonClient Client
        {
            // Each assignment builds a fresh view model and replaces the DataContext, which
            // triggers the wiring in the constructor.
            set => DataContext =  new LessonsViewModel(value);
        }

        public void Refresh()
        {
            ViewModel?.Refresh();
        }
        
        #region ViewModel

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (LessonsViewModel)value;
        }

        public LessonsViewModel? ViewModel
        {
            get => (LessonsViewModel) GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        #endregion
    }
}
