/*
 * Shows a list of activities from an ActivitiesViewModel and lets the user add, edit and delete
 * them through a button and context-menu handlers. The view model arrives either through the
 * Client setter, which wraps a new view model in DataContext, or through any other DataContext
 * change, which is copied into the ViewModel dependency property. Whenever the view model's
 * UxState emits, the list control's ItemsSource is reassigned to the view model's Items. After a
 * form closes or a delete finishes, Refresh asks the view model to reload.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.Academics.ViewModels.Studies.Activities;
using ReactiveUI;
using System.Reactive.Linq;
using System;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.UI.Desktop.Academics.StudyPlans
{
    public partial class ActivitiesView : UserControl, IViewFor<ActivitiesViewModel>, IRefresh
    {
        public ActivitiesView()
        {
            InitializeComponent();

            WpfLogger.TrackPageView<ActivitiesView>(this);

            // A DataContext that is not an ActivitiesViewModel leaves ViewModel null.
            DataContextChanged += (_, _) => ViewModel = DataContext as ActivitiesViewModel;

            // WhenAnyValue emits the current value on subscription and again whenever ViewModel or
            // its UxState changes, so each new view model re-binds the list.
            this.WhenAnyValue(e => e.ViewModel.UxState)
                .Do(_ =>
                {
                    _three.ItemsSource = ViewModel.Items;
                })
                .Subscribe();

            // Opens an empty AddActivity form; the callback reloads the list once the form
            // finishes.
            _state.OnLeftClick += async () => await App.ShowForm(new AddActivity(), _ => Refresh());
        }

        /// <summary>
        /// Delete an activity from the Room
        /// </summary>
        private async void DeleteRoom_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<ActivitiesView>(this);

            // Walks from the clicked menu item to its ContextMenu and then to the element the menu
            // opened on, whose DataContext is the row item; any other item type yields null and
            // the handler stops.
            var activityModel = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget!).DataContext as RoomModel;

            if (activityModel == null)
            {
                return;
            }

            // The delete call takes both the activity id and the row's own id, and the list is
            // only reloaded after the awaited call returns.
            await App.Get<ActivityClient>().Delete(activityModel.ActivityId, activityModel.Id).ShowResult();
            Refresh();
        }

        private async void Edit_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<ActivitiesView>(this);

            var activityModel = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget!).DataContext as ActivityModel;

            if (activityModel == null)
            {
                return;
            }

            // Passing the row's id makes AddActivity load that activity for editing instead of
            // starting a new one.
            await App.ShowForm(new AddActivity(activityModel.Id), _ => Refresh());
        }

        private async void Delete_OnClick(object sender, RoutedEventArgs a)
        {
            WpfLogger.TrackClick<ActivitiesView>(this);

            var activityModel = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget!).DataContext as ActivityModel;

            if (activityModel == null)
            {
                return;
            }

            await App.Get<ActivityClient>().DeleteByIdAsync(activityModel.Id).ShowResult();
            Refresh();
        }

        private void ActivityContext_OnOpened(object sender, RoutedEventArgs a)
        {
        }

        private async void _ADD_ACTIVITY_OnClick(object sender, RoutedEventArgs a)
        {
            await App.ShowForm(new AddActivity(), _ => Refresh());
        }

        #region View Model

        public ActivityClient Client
        {
            // Assigning DataContext also sets ViewModel through the DataContextChanged handler in
            // the constructor.
            set => DataContext = new ActivitiesViewModel(value);
        }

        public async void Refresh()
        {
            ViewModel?.Refresh();
        }

        /// <summary>
        /// Routes the untyped ReactiveUI ViewModel to the typed property; assigning any other type
        /// throws on the cast.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (ActivitiesViewModel)value;
        }

        public ActivitiesViewModel ViewModel
        {
            get => (ActivitiesViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(ActivitiesViewModel), typeof(ActivitiesView), new PropertyMetadata(null));

        #endregion
    }
}
