/*
 * WPF user control that lists the lessons for one discipline and campaign. Setting Client builds a
 * new LessonsViewModel and makes it the DataContext. That change rebinds the view: UxState goes
 * into _state, and _three gets the Items again each time UxState changes. The Add button opens an
 * AddLesson form and reloads the list unless the form was cancelled. Client must be set before
 * DisciplineId or CampaignId are read or written, because those properties use ViewModel without a
 * null check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Studies;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.StudyPlans
{
    public partial class LessonsView : UserControl, IViewFor<LessonsViewModel>, IRefresh
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(LessonsViewModel), typeof(LessonsView));

        private IDisposable _stateBinding, _itemsSubscription;

        public LessonsView()
        {
            InitializeComponent();
            WpfLogger.TrackPageView<LessonsView>(this);
            // Bindings are set up on every DataContext change; the previous ones are disposed
            // first so they do not stack.
            DataContextChanged += (_, _) =>
            {
                _stateBinding?.Dispose();
                _itemsSubscription?.Dispose();
                ViewModel = DataContext as LessonsViewModel;
                _stateBinding = this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);
                // WhenAnyValue emits the current UxState as soon as it is subscribed, so the list
                // is filled at once and then reassigned on every later state change.
                _itemsSubscription = this.WhenAnyValue(e => e.ViewModel.UxState).Subscribe(_ => _three.ItemsSource = ViewModel.Items);
            };
        }

        private async void Add_OnClick(Object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<LessonsView>(this);
            // If either id is missing, the click does nothing and no form opens.
            if (DisciplineId.IsEmpty()) return;
            if (CampaignId.IsEmpty()) return;
            await App.ShowForm(new AddLesson(DisciplineId.GetValueOrDefault(), CampaignId.GetValueOrDefault(), default), async args =>
                {
                    // A cancelled form leaves the list unchanged; any other close reloads it
                    // through Refresh.
                    if (args.IsCancelled) return;
                    Refresh();
                }
            );
        }

        public Id? DisciplineId
        {
            get => ViewModel.DisciplineId;
            // The view model is written only when the id really differs, so setting the same value
            // again does not touch it.
            set { if (ViewModel.DisciplineId != value) ViewModel.DisciplineId = value; }
        }

        public Id? CampaignId 
        {
            get => ViewModel.CampaignId;
            set { if (ViewModel.CampaignId != value) ViewModel.CampaignId = value; }
        }

        public LessonClient Client
        {
            // The property is write-only. Each assignment creates a fresh view model, which drops
            // the previous ids and replaces both subscriptions.
            set => DataContext = new LessonsViewModel(value);
        }

        public void Refresh() => ViewModel?.Refresh();

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (LessonsViewModel)value;
        }

        public LessonsViewModel ViewModel
        {
            get => (LessonsViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }
    }
}
