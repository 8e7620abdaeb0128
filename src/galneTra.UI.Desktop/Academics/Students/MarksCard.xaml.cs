/*
 * Lets a user pick a date range for a student, either from that student's terms or as a default
 * span ending now. When DataContext changes, the control drops its old Rx subscriptions, takes up
 * the new MarksCardViewModel and subscribes twice. One subscription loads terms for each non-empty
 * StudentId and fills the selector. The other raises DateSelectionChanged once student, start and
 * end are set and have settled. Picking a term writes its dates into the view model, which feeds
 * that second subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using ReactiveUI;

using galneTra.Platform.ViewModels;

using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;

namespace galneTra.UI.Desktop.Academics.Students
{
	/// <summary>
	/// Interaction logic for MarksCard.xaml
	/// </summary>
	public partial class MarksCard : UserControl, IViewFor<MarksCardViewModel>, IRefresh
    {
        /// <summary>
        /// ViewModel is backed by a dependency property so it can be bound, and the DataContext
        /// handler also sets it directly.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(MarksCardViewModel), typeof(MarksCard));

        public event EventHandler? DateSelectionChanged;

        /// <summary>
        /// Terms from the last accepted query; the selection handler looks up the chosen id here,
        /// and the field stays null until a query completes.
        /// </summary>
        private List<TermModel> _terms;
        /// <summary>
        /// Holds the subscriptions for the current view model so they can be disposed when
        /// DataContext changes again.
        /// </summary>
        private IDisposable? _subscriptions;
        public MarksCard()
        {
            InitializeComponent();
            WpfLogger.TrackPageView<MarksCard>(this);

            DataContextChanged += (_, _) =>
            {
                // Disposing first stops term replies and throttled events started for the previous
                // view model from acting after the switch.
                _subscriptions?.Dispose();
                _subscriptions = null;
                ViewModel = DataContext as MarksCardViewModel;

                if (ViewModel == null)
                    return;

                var subscriptions = new CompositeDisposable();
                _subscriptions = subscriptions;

                // Filter StudentId through Rx
                subscriptions.Add(this.WhenAnyValue(e => e.ViewModel.StudentId)
                    .Where(e => !e.IsEmpty)
                    .Subscribe(async e =>
                    {
                        List<TermModel> terms;
                        try
                        {
                            terms = await App
                                .Get<TermClient>()
                                .Query(v => v.StudentId = e)
                                .ToListAsync();
                        }
                        catch (Exception)
                        {
                            // A failed query is handled like a student with no terms, so the
                            // control falls back to the default range instead of throwing out of
                            // the async subscriber.
                            terms = new List<TermModel>();
                        }

                        // A reply for a student that is no longer shown is dropped.
                        if (ViewModel == null || ViewModel.StudentId != e)
                            return;

                        _terms = terms;

                        if (_terms.Count > 0)
                        {
                            _list_selector.ItemsSource = _terms.ToObservableDictionary(
                              d => (object)d.Id,
                              h => $"{h.Name} ({h.StartOn.LocalDateTime().Year})");
                            _list_selector.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            _list_selector.Visibility = Visibility.Collapsed;
                            // With no terms the selector is hidden and the range becomes the last
                            // three months up to now.
                            StartOn = DateTime.Now.AddMonths(-3);
                            EndsOn = DateTime.Now;
                        }
                    }));

                // Debounce Student, Start, End through Rx
                subscriptions.Add(this.WhenAnyValue(e => e.ViewModel.StudentId, e => e.ViewModel.StartOn, e => e.ViewModel.EndsOn)
                   .Where(e => !e.Item1.IsEmpty && e.Item2 != default && e.Item3 != default)
                   .DistinctUntilChanged()
                   .Throttle(TimeSpan.FromMilliseconds(100), RxSchedulers.MainThreadScheduler)
                   .Subscribe(_ =>
                   {
                       // The sender passed is the student id, not the control.
                       DateSelectionChanged?.Invoke(StudentId, EventArgs.Empty);
                   }));
            };
        }


        private async void _LIST_SELECTOR_OnOnSelectionChanged(object? sender, EventArgs e)
        {
            if (ViewModel == null)
                return;

            // SelectedValue is matched against term ids through its string form; if nothing is
            // selected or nothing matches, the default range applies.
            var selected = _list_selector.SelectedValue == null ? null : _terms?.FirstOrDefault(a => a.Id == (Id)_list_selector.SelectedValue.ToString());
            if (selected != null)
            {
                ViewModel.StartOn = selected.StartOn.LocalDateTime();
                // The end is capped at now, so a term that ends in the future gives a range ending
                // at the present moment.
                ViewModel.EndsOn = selected.EndsOn.LocalDateTime() > DateTime.Now ? DateTime.Now : selected.EndsOn.LocalDateTime();
            }
            else
            {
                ViewModel.StartOn = DateTime.Now.AddMonths(-3);
                ViewModel.EndsOn = DateTime.Now;
            }
        }

        public Id StudentId
        {
            get => ViewModel?.StudentId ?? default;
            set
            {
                if (ViewModel != null)
                    ViewModel.StudentId = value;
            }
        }
        /// <summary>
        /// Unlike StudentId, these accessors use ViewModel without a null check, so a view model
        /// must be set first.
        /// </summary>
        public DateTime StartOn
        {
            get { return ViewModel.StartOn; }
            set { ViewModel.StartOn = value; }
        }
        public DateTime EndsOn
        {
            get { return ViewModel.EndsOn; }
            set { ViewModel.EndsOn = value; }
        }

        /// <summary>
        /// The assigned client is not used; setting this only installs a fresh view model as
        /// DataContext, which runs the subscription setup.
        /// </summary>
        public MarkClient Client { set => DataContext = new MarksCardViewModel(); }
        public void Refresh() => ViewModel?.Refresh();

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (MarksCardViewModel)value;
        }


        public MarksCardViewModel? ViewModel
        {
            get { return (MarksCardViewModel?)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }
    }
}
