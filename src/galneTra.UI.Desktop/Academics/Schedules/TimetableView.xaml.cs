/*
 * Code-behind for a weekly timetable grid bound to a ScheduleViewModel. When the DataContext
 * changes, the view adopts the new view model, stamps the organization id on it and subscribes to
 * its RefreshDays command, so each refresh calls Draw on the view model's Days. Draw clears the
 * Grid and passes a TimetableDrawer seven callbacks that add column and row sizes, day headers,
 * hour cells, separator lines, the current-time marker and event cards. Most user actions do not
 * act themselves: they raise events carrying the clicked ScheduleEvent or the owner id for a host
 * to handle. Opening an event, printing the week and sending grade SMS are handled here, and week
 * navigation writes new StartOn and EndsOn values into the view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using galneTra.Academics.Calendar;
using galneTra.Academics.Models.Deliveries;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Portal;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Hr;
using galneTra.UI.Desktop.Platform.Documents;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Communication.Deliveries.Details;
using galneTra.Portal.ViewModels.Definitions;
using MaterialForms;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.Schedules;

public partial class TimetableView : IViewFor<ScheduleViewModel>, IRefresh
{
    /// <summary>
    /// Backs the ViewModel property through GetValue and SetValue. Setting it does not subscribe to
    /// refreshes; only the DataContextChanged handler does that.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(ScheduleViewModel), typeof(TimetableView)
    );

    /// <summary>
    /// Subscription to the current view model's RefreshDays. It is disposed whenever the
    /// DataContext changes, so a replaced view model can no longer redraw this grid.
    /// </summary>
    private IDisposable? _refreshSubscription;

    /// <summary>
    /// Raised on every left button press on an event card, including each press of a double click.
    /// </summary>
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>> OnEventChanged;
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>> OnEventDoubleClick;
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>> OnEventDelete;
    /// <summary>
    /// The payload is a boxed value tuple of event id, owner id and CanGraded (see Event_On_Edit),
    /// so handlers must unpack that exact shape.
    /// </summary>
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<object>> OnEventEdit;
    /// <summary>
    /// These three carry OwnerId, which is Id.Empty when no view model is attached.
    /// </summary>
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<Id>> OnAddStudyClick;
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<Id>> OnAddEvaluationClick;
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<Id>> OnAutoGenerateClick;
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>> OnTakeAttendance;
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>> OnTakeGrade;
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>> OnChangeSupervisors;
    public event EventHandler<galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>> OnChangeCorrectors;

    /// <summary>
    /// There is no backing field: read-only state is read from the add button's visibility. Draw
    /// also reads this flag to decide whether event cards get a context menu, so a change only
    /// reaches cards after the next redraw.
    /// </summary>
    public bool IsReadOnly
    {
        get => _add_button.Visibility == Visibility.Collapsed;
        set
        {
            if (value)
            {
                _add_button.Visibility = Visibility.Collapsed;
                _auto_generate_button.Visibility = Visibility.Collapsed;
            }
            else
            {
                _add_button.Visibility = Visibility.Visible;
                _auto_generate_button.Visibility = Visibility.Visible;
            }
        }
    }

    public Id OwnerId
    {
        // With no view model, reads return Id.Empty and the setter silently drops the value.
        get => ViewModel?.OwnerId ?? Id.Empty;
        set
        {
            if (ViewModel is not null)
            {
                ViewModel.OwnerId = value;
            }
        }
    }

    public DateTime StartOn
    {
        // With no view model, the range falls back to the current week, from the start of its
        // first day to the end of its last day.
        get => ViewModel?.StartOn ?? DateTime.Today.StartOfWeek().StartOfDay();
        set
        {
            if (ViewModel is not null)
            {
                ViewModel.StartOn = value;
            }
        }
    }

    public DateTime EndsOn
    {
        get => ViewModel?.EndsOn ?? DateTime.Today.EndOfWeek().EndOfDay();
        set
        {
            if (ViewModel is not null)
            {
                ViewModel.EndsOn = value;
            }
        }
    }

    public TimetableView()
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        // MoveDate uses the picker's date as the base for week navigation, so it starts at the
        // current week.
        _date_picker.SelectedDate = DateTime.Today.StartOfWeek();

        // Order matters here: the old subscription is dropped before the new view model is
        // adopted, so only one view model drives Draw at a time.
        DataContextChanged += (_, _) =>
        {
            _refreshSubscription?.Dispose();
            _refreshSubscription = null;

            // Any DataContext that is not a ScheduleViewModel leaves ViewModel null, and the
            // forwarding properties then use their fallbacks.
            ViewModel = DataContext as ScheduleViewModel;

            if (ViewModel is ScheduleViewModel vm)
            {
                // Every newly attached view model is given the workspace account's organization
                // id.
                ViewModel.OrganizationId = App.Settings.Workspace.Account.OrganizationId;
                // The emitted value is ignored. The grid is rebuilt from the captured vm's Days,
                // not from whatever ViewModel holds later.
                _refreshSubscription = vm.RefreshDays.Subscribe(_ => Draw(vm.Days));
            }
        };
    }

    /// <summary>
    /// Declared async void so that a failure can be awaited into an error dialog; nothing awaits
    /// Draw itself. Each call rebuilds the whole grid from nothing.
    /// </summary>
    private async void Draw(ObservableCollection<DaySchedule> days)
    {
        try
        {
            // Children and definitions are cleared first so repeated refreshes do not stack
            // elements. An empty day list leaves an empty grid.
            _table.Children.Clear();
            _table.RowDefinitions.Clear();
            _table.ColumnDefinitions.Clear();

            if (days.IsEmpty())
                return;

            var borderColor = System.Windows.Media.Brushes.Gainsboro;
            var colorForeground = System.Windows.Media.Brushes.Black;

            // TimetableDrawer decides the layout; this method only turns the tuples it passes back
            // into WPF elements in _table.
            var drawer = new TimetableDrawer(days.ToList());

            // A null size gives an Auto column or row, and a number gives a star weight. For
            // example, 2 becomes 2* and null becomes Auto (the 1 is ignored for Auto).
            drawer.Draw(size => _table.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(size ?? 1, size is null ? GridUnitType.Auto : GridUnitType.Star) }),
                        size => _table.RowDefinitions.Add(new RowDefinition { Height = new GridLength(size ?? 1, size is null ? GridUnitType.Auto : GridUnitType.Star) }),
                        day =>
                        {
                            // Day headers receive only a column, so they stay in row 0 by default.
                            var (drawDay, column) = day;

                            StackPanel dayHolder = new()
                            {
                                HorizontalAlignment = HorizontalAlignment.Stretch,
                                VerticalAlignment = VerticalAlignment.Center,
                                ToolTip = $"{drawDay:D}",
                                Children =
                                {
                                    new StackPanel
                                    {
                                        HorizontalAlignment = HorizontalAlignment.Center,
                                        VerticalAlignment = VerticalAlignment.Stretch,
                                        Orientation = Orientation.Horizontal,
                                        Children =
                                        {
                                            new Label
                                            {
                                                // The day name is looked up in the resources by the
                                                // enum name, such as "Monday", in the current
                                                // resource culture.
                                                Content = R.ResourceManager.GetString(drawDay.DayOfWeek.ToString(), R.Culture),
                                                HorizontalContentAlignment = HorizontalAlignment.Center,
                                                VerticalContentAlignment = VerticalAlignment.Center,
                                                Padding = new Thickness(5, 5, 0, 5),
                                                FontSize = 15,
                                                FontWeight = System.Windows.FontWeights.Bold,
                                                Foreground = drawDay < DateTime.Today ? System.Windows.Media.Brushes.DarkGray : System.Windows.Media.Brushes.Gray
                                            },
                                            new Label
                                            {
                                                Content = $"{drawDay.Day}",
                                                HorizontalAlignment = HorizontalAlignment.Left,
                                                VerticalAlignment = VerticalAlignment.Top,
                                                FontSize = 8,
                                                FontWeight = System.Windows.FontWeights.Bold,
                                                Foreground = System.Windows.Media.Brushes.DarkGray
                                            }
                                        }
                                    }
                                }
                            };

                            // Only the header whose date equals today's gets a white background, a
                            // shadow and a dark red underline added below the labels.
                            if (drawDay.Date == DateTime.Today)
                            {
                                dayHolder.Background = System.Windows.Media.Brushes.White;

                                dayHolder.Effect = new DropShadowEffect
                                {
                                    Color = System.Windows.Media.Colors.Gray,
                                    RenderingBias = RenderingBias.Quality,
                                    Direction = 270,
                                    ShadowDepth = 1,
                                    Opacity = 0.42,
                                    BlurRadius = 5
                                };

                                dayHolder.Children.Add(new Rectangle
                                {
                                    Stroke = System.Windows.Media.Brushes.DarkRed,
                                    Height = 2,
                                    StrokeThickness = 2,
                                    SnapsToDevicePixels = false,
                                });
                            }

                            Grid.SetColumn(dayHolder, column);
                            _table.Children.Add(dayHolder);
                        },
                        hour =>
                        {
                            // Each hour cell gets a column, a start row and a row span from the
                            // drawer.
                            var (drawHour, column, row, rowSpan) = hour;

                            // The clock is read once per cell. Only the time of day is compared,
                            // so past hours appear greyed whatever date the column shows.
                            TimeSpan now = DateTime.Now.TimeOfDay;

                            Border hourHolder = new()
                            {
                                BorderBrush = borderColor,
                                Padding = new Thickness(5, 0, 0, 0),
                                VerticalAlignment = VerticalAlignment.Stretch
                            };

                            // Only whole hours get a top border and a time label. For example, a
                            // 09:00 cell shows "09:00", while a 09:30 cell gets only its right
                            // border.
                            if (drawHour.Minutes == 0)
                            {
                                hourHolder.BorderThickness = new Thickness(0, 1, 1, 0);
                                hourHolder.Child = new Label
                                {
                                    Content = drawHour.ToString(@"hh\:mm"),
                                    FontWeight = System.Windows.FontWeights.Medium,
                                    Foreground = now > drawHour ? System.Windows.Media.Brushes.DarkGray : System.Windows.Media.Brushes.Gray,
                                    VerticalAlignment = VerticalAlignment.Top
                                };
                            }
                            else
                            {
                                hourHolder.BorderThickness = new Thickness(0, 0, 1, 0);
                            }

                            Grid.SetColumn(hourHolder, column);
                            Grid.SetRow(hourHolder, row);
                            Grid.SetRowSpan(hourHolder, rowSpan);
                            _table.Children.Add(hourHolder);
                        },
                        line =>
                        {
                            // A thin separator is placed in a single cell with no span.
                            var (column, row) = line;

                            var hourLine = new Rectangle
                            {
                                Stroke = System.Windows.Media.Brushes.Gainsboro,
                                Height = .2,
                                StrokeThickness = .1,
                                SnapsToDevicePixels = false
                            };
                        
                            Grid.SetColumn(hourLine, column);
                            Grid.SetRow(hourLine, row);
                            _table.Children.Add(hourLine);
                        },
                        current =>
                        {
                            // The current-time marker spans the given columns in one row. On
                            // non-working days it is dashed (10 on, 30 off) instead of solid.
                            var (column, columnSpan, row, isWorkingDay) = current;

                            var now = new Rectangle
                            {
                                Stroke = System.Windows.Media.Brushes.DarkRed,
                                Height = .3,
                                StrokeThickness = .3,
                                StrokeDashArray = isWorkingDay
                                    ? null
                                    : new DoubleCollection([10, 30]),
                                SnapsToDevicePixels = false,
                                Margin = new Thickness(10, 0, 10, 0),
                                RadiusX = 5,
                                RadiusY = 5,
                                Effect = new DropShadowEffect
                                {
                                    Color = System.Windows.Media.Colors.Gainsboro,
                                    RenderingBias = RenderingBias.Quality,
                                    Direction = 270,
                                    ShadowDepth = 1,
                                    Opacity = 0.42,
                                    BlurRadius = 5
                                }
                            };
                        
                            Grid.SetColumn(now, column);
                            Grid.SetColumnSpan(now, columnSpan);
                            Grid.SetRow(now, row);
                            // A Z index of 10 keeps the marker above event cards, which stay at
                            // the default Z index of 0.
                            Panel.SetZIndex(now, 10);
                            _table.Children.Add(now);
                        },
                        item =>
                        {
                            // Each event card receives its event plus grid placement.
                            var (scheduleEvent, column, row, rowSpan) = item;

                            // The card's DataContext is the ScheduleEvent because every
                            // context-menu handler finds the event through
                            // PlacementTarget.DataContext. Read-only views get no menu at all.
                            Border eventContainer = new() { DataContext = scheduleEvent, Background = System.Windows.Media.Brushes.White, Margin = new Thickness( 5 ), BorderThickness = new Thickness( 1 ), CornerRadius = new CornerRadius( 5 ), BorderBrush = borderColor, ToolTip = scheduleEvent.Description, ContextMenu = IsReadOnly ? null : (ContextMenu)FindResource("_event_context")
                            };

                            eventContainer.Effect = new DropShadowEffect
                            {
                                Color = System.Windows.Media.Colors.Gainsboro,
                                RenderingBias = RenderingBias.Quality,
                                Direction = 270,
                                ShadowDepth = 1,
                                Opacity = 0.42,
                                BlurRadius = 5
                            };

                            // Hovering thickens the border from 1 to 2, and leaving restores it.
                            eventContainer.MouseEnter += (_, _) =>
                            {
                                eventContainer.BorderThickness = new Thickness( 2 );
                            };

                            eventContainer.MouseLeave += (_, _) =>
                            {
                                eventContainer.BorderThickness = new Thickness( 1 );
                            };

                            // Two handlers share this event. The first raises OnEventChanged on
                            // every press. The second, on ClickCount above 1, opens the event, so
                            // a double click raises OnEventChanged as well.
                            eventContainer.MouseLeftButtonDown += (_, _) =>
                            {
                                OnEventChanged?.Invoke( eventContainer, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>(scheduleEvent) );
                            };

                            eventContainer.MouseLeftButtonDown += (_, v) =>
                            {
                                if( v.ClickCount > 1 )
                                {
                                    // The card is passed as the sender so that Event_OnDoubleClick
                                    // can take the event from the card's own DataContext.
                                    Event_OnDoubleClick( eventContainer, null );
                                }
                            };

                            Grid.SetColumn(eventContainer, column);
                            Grid.SetRow(eventContainer, row);
                            Grid.SetRowSpan(eventContainer, rowSpan);

                            // The duration decides whether the small labels fit. A 45-minute event
                            // shows activity and room, while a 40-minute one shows only the
                            // discipline, because the test is strictly above 40.
                            var duration = scheduleEvent.EndsAt - scheduleEvent.StartAt;

                            StackPanel holder = new()
                            {
                                VerticalAlignment = VerticalAlignment.Center,
                                HorizontalAlignment = HorizontalAlignment.Center,
                                Children =
                                {
                                    new Label
                                    {
                                        Content = scheduleEvent.Discipline,
                                        FontSize = 18,
                                        Margin = new Thickness( 0 ),
                                        Padding = new Thickness( 0 ),
                                        FontWeight = System.Windows.FontWeights.DemiBold,
                                        Foreground = colorForeground,
                                        HorizontalAlignment = HorizontalAlignment.Center,
                                    }
                                }
                            };

                            if( scheduleEvent.Activity.NotEmpty() && duration.TotalMinutes > 40 )
                            {
                                holder.Children.Add( new Label
                                {
                                    Content = scheduleEvent.Activity,
                                    FontSize = 10,
                                    Margin = new Thickness( 0 ),
                                    Padding = new Thickness( 0 ),
                                    Foreground = System.Windows.Media.Brushes.Gray,
                                    FontWeight = System.Windows.FontWeights.Medium,
                                    HorizontalAlignment = HorizontalAlignment.Center,
                                } );
                            }

                            if( scheduleEvent.Room.NotEmpty() && duration.TotalMinutes > 40 )
                            {
                                holder.Children.Add( new Label
                                {
                                    Content = scheduleEvent.Room,
                                    FontSize = 9,
                                    Margin = new Thickness( 0 ),
                                    Padding = new Thickness( 0 ),
                                    Foreground = System.Windows.Media.Brushes.Gray,
                                    FontWeight = System.Windows.FontWeights.Medium,
                                    HorizontalAlignment = HorizontalAlignment.Center,
                                } );
                            }

                            // The colour string is parsed with WPF's ColorConverter, which accepts
                            // forms such as "#FF0000" or "Red". A FormatException is swallowed, so
                            // an unparseable colour just omits the strip instead of failing the
                            // whole draw.
                            if ( scheduleEvent.Color.NotEmpty() )
                            {
                                object? color = null;
                                try { color = ColorConverter.ConvertFromString( scheduleEvent.Color ); }
                                catch ( FormatException ) { }

                                if ( color is not null )
                                {
                                    // The event colour is shown as a 2-pixel strip along the top
                                    // of an empty Border under the labels.
                                    holder.Children.Add( new Border
                                    {
                                        BorderThickness = new Thickness( 0, 2, 0, 0 ),
                                        BorderBrush = new SolidColorBrush( (Color)color ),
                                    } );
                                }
                            }

                            eventContainer.Child = holder;

                            _table.Children.Add(eventContainer);
                        });
        }
        catch (Exception exception)
        {
            // Any exception while building the grid is shown to the user. Elements added before
            // the failure stay in the grid.
            await App.ShowError(exception);
        }
    }

    /// <summary>
    /// Executes RefreshDays with an empty subscription. The grid is redrawn through the
    /// subscription made in the DataContextChanged handler, not here.
    /// </summary>
    public async void Refresh() => ViewModel?.RefreshDays.Execute().Subscribe();
    /// <summary>
    /// Performs the same refresh, with a mouse-button handler signature.
    /// </summary>
    private void Refresh(object _, MouseButtonEventArgs __) => ViewModel?.RefreshDays.Execute().Subscribe();

    public void For(ScheduleOwner owner, GenerateScheduleForm? generateScheduleForm = null)
    {
        // Assigning DataContext triggers the DataContextChanged handler, which adopts this view
        // model, sets its organization id and subscribes Draw.
        DataContext = new ScheduleViewModel(App.Get<ScheduleClient>(), App.Get<StudentClient>(), App.Get<StaffClient>(), App.Get<GroupClient>(), owner, generateScheduleForm);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // A value of any other type throws InvalidCastException. Setting it this way does not
        // touch DataContext, so no refresh subscription is created.
        set => ViewModel = (ScheduleViewModel?)value;
    }

    public ScheduleViewModel ViewModel
    {
        get => (ScheduleViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    /// <summary>
    /// Serves both the card double click and a context-menu item. It first tries the sender's
    /// DataContext, then falls back to the menu's placement target. Events with an empty Id are
    /// ignored.
    /// </summary>
    private async void Event_OnDoubleClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        var scheduleEvent = (sender as FrameworkElement)?.DataContext as ScheduleEvent
                            ?? ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as ScheduleEvent;
        if (scheduleEvent is null || scheduleEvent.Id.IsEmpty)
            return;

        await App.ShowForm(new EventView(scheduleEvent));
    }

    /// <summary>
    /// The event is raised with the owner id and no click tracking; the host performs the
    /// generation.
    /// </summary>
    private void AutoGenerate_OnClick(object sender, RoutedEventArgs e) => OnAutoGenerateClick?.Invoke(sender, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<Id>(OwnerId));

    private async void Print_OnClick(object sender, RoutedEventArgs a)
    {
        try
        {
            WpfLogger.TrackClick(this);
            // Printing needs an owner; with none, nothing opens.
            if (OwnerId.IsEmpty())
                return;

            // The values are copied into locals before awaiting, so the report gets the owner and
            // range as they were at click time. The owner id is passed as the report's GroupId.
            var groupId = OwnerId;
            var startOn = StartOn;
            var endsOn = EndsOn;

            await App.ShowForm(() => new ReportViewer("Timetable",
                                     R.Export_to_PDF,
                                     R.Weekly_Timetable,
                                     e => e.GroupId = groupId,
                                     e => e.StartOn = startOn,
                                     e => e.EndsOn = endsOn));
        }
        catch (Exception exception)
        {
            await App.ShowError(exception);
        }
    }

    private void Previous_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        MoveDate(-7);
    }

    private void Next_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        MoveDate(+7);
    }

    /// <summary>
    /// The new week is derived from the picker's date, or today if none is set. For example, with a
    /// Wednesday selected, +7 gives the next Wednesday, which StartOfWeek moves to the start of
    /// that week. EndsOn becomes the end of that week's last day.
    /// </summary>
    private void MoveDate(int days)
    {
        var date = (_date_picker.SelectedDate ?? DateTime.Today).AddDays(days).StartOfWeek();
        _date_picker.SelectedDate = date;
        // These setters forward to the view model and are dropped when none is attached.
        StartOn = date;
        EndsOn = date.EndOfWeek().EndOfDay();
    }

    /// <summary>
    /// This and the next handler raise with OwnerId and no click tracking.
    /// </summary>
    private void AddEvaluation_OnClick(object sender, RoutedEventArgs a) => OnAddEvaluationClick?.Invoke(sender, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<Id>(OwnerId));

    private void AddStudy_OnClick(object sender, RoutedEventArgs a) => OnAddStudyClick?.Invoke(sender, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<Id>(OwnerId));

    private void TakeAttendance_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // Context-menu pattern: the sender is a MenuItem, its Parent is the ContextMenu, and the
        // menu's PlacementTarget is the event card. A DataContext that is not a ScheduleEvent is
        // ignored, but a sender of another shape fails the casts.
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not ScheduleEvent scheduleEvent)
            return;

        OnTakeAttendance?.Invoke(sender, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void TakeGrade_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // Same lookup as above; the host handles grading.
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not ScheduleEvent scheduleEvent)
            return;

        OnTakeGrade?.Invoke(sender, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void ChangeSupervisor_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // Same lookup; the host changes the supervisors.
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not ScheduleEvent scheduleEvent)
            return;

        OnChangeSupervisors?.Invoke(sender, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void ChangeGrader_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // Same lookup, but this raises OnChangeCorrectors.
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not ScheduleEvent scheduleEvent)
            return;

        OnChangeCorrectors?.Invoke(sender, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void EventContextDel_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        // Same lookup. Deletion is left entirely to the OnEventDelete handler.
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not ScheduleEvent scheduleEvent)
            return;

        OnEventDelete?.Invoke(sender, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<ScheduleEvent>(scheduleEvent));
    }

    private void Event_On_Edit(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not ScheduleEvent scheduleEvent)
            return;

        // Packs event id, owner id and CanGraded into a single boxed tuple.
        OnEventEdit?.Invoke(sender, new galneTra.UI.Desktop.Shared.Extensions.EventArgs<object>( (scheduleEvent.Id, OwnerId, scheduleEvent.CanGraded ) ));
    }

    private void EventContext_OnOpened(object sender, RoutedEventArgs a)
    {
    }

    private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        // Resolves the event card's event the same way as the other menu handlers before sending
        // for that one event.
        if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext is not ScheduleEvent scheduleEvent)
            return;

        try
        {
            // Errors are caught here because an async void handler has no caller to observe them.
            await Send_Sms(scheduleEvent);
        }
        catch (Exception exception)
        {
            await App.ShowError(exception, true);
        }
    }

    private async void Send_Sms_All_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick(this);

        try
        {
            // Sends for every not-yet-notified mark in the school, with no event filter.
            await Send_Sms();
        }
        catch (Exception exception)
        {
            await App.ShowError(exception, true);
        }
    }

    private async Task Send_Sms(ScheduleEvent? scheduleEvent = null)
    {
        // Passing null as the event id widens the query to every not-yet-notified mark in the
        // school, which is what "Send all SMS" relies on. A failing call leaves no list, so the
        // Sum below throws, and the click handlers show that error.
        var schedules = await App.Get<MarkClient>().NotNotified(App.Settings.Workspace.SchoolId, scheduleEvent?.Id).ToListAsync().NoThrow();

        // Each entry's Value is summed as the number of messages to send. A total of zero or less
        // shows an error whose wording depends on whether a single event was chosen, and nothing
        // is sent.
        if (schedules.Sum(e => e.Value) <= 0)
        {
            if (scheduleEvent is not null)
            {
                await App.ShowError(string.Format(R.This__0__has_no_grade_to_send__1_Please_take_grades_first_and_then_send_SMS_to_students_parents_, scheduleEvent.Activity.ToLower(), System.Environment.NewLine));
            }
            else
            {
                await App.ShowError(R.There_is_no_grade_to_send__Please_take_grades_first_and_then_send_SMS_to_students_parents_);
            }
            return;
        }

        // A single event's title names its activity and discipline in lower case; otherwise the
        // general title is used.
        string title = scheduleEvent is not null ? string.Format(R.Send_Sms_OnClick_Send__0__of__1__results_via_SMS, scheduleEvent.Activity.ToLower(), scheduleEvent.Discipline.ToLower()) : R.Send_grades_results_via_SMS;

        MaterialDialog dialog = new()
        {
            Title = title,
            Message = string.Format(R.This_will_send__0__SMS_to_students_parents_who_have_not_been_notified_yet__1_You_can_edit_the_message_below_to_customize_it_, schedules.Sum(e => e.Value), System.Environment.NewLine),
            Form = new MaterialForm
            {
                {
                    new StringSchema
                    {
                        // The only field on the form. Validation rejects empty text and anything
                        // over 160 characters; for example, 161 characters gives the max-length
                        // message with 160.
                        Key = "Text",
                        IconVisibility = Visibility.Hidden,
                        Validation = value => value.IsEmpty()
                                                  ? R.Value_is_required_
                                                  : value.Length > 160
                                                      ? string.Format(R.The_max_length_for_sms_is__0__characters, 160)
                                                      : null,
                        IsMultiLine = true,
                        Value = string.Format(R.Student_Marks_Send_Sms_Template,
                                              Lang.DoubleOpenBrakets + Lang.FirstName.ToLower() + Lang.DoubleClosedBrakets,
                                              Lang.DoubleOpenBrakets + R.Discipline.ToLower() + Lang.DoubleClosedBrakets,
                                              Lang.DoubleOpenBrakets + R.Activity.ToLower() + Lang.DoubleClosedBrakets,
                                              Lang.DoubleOpenBrakets + Lang.Date.ToLower() + Lang.DoubleClosedBrakets,
                                              Lang.DoubleOpenBrakets + R.Score.ToLower() + Lang.DoubleClosedBrakets,
                                              Lang.DoubleOpenBrakets + R.Max_Grade.ToLower() + Lang.DoubleClosedBrakets,
                                              Lang.DoubleOpenBrakets + R.School_Name.ToLower() + Lang.DoubleClosedBrakets,
                                              App.Settings.Workspace.Account.Organization.Name)
                    }
                }
            }
        };

        // On send, the batch body is the first form value and its Schedules are the keys of the
        // entries counted above, deduplicated into a set.
        await App.ShowForm(dialog,
                                  null,
                                  R.SEND,
                                  form => App.ShowProgress(() => App.Get<DeliveryBatchClient>().Add(new DeliveryBatchCreateForm
                                  {
                                      SmsDetails = new SmsDeliveryDetails
                                      {
                                          Body = form.GetValuesList()?.FirstOrDefault()?.ToString()
                                      },
                                      Schedules = schedules.Select(e => e.Key).ToHashSet()
                                  }),
                                      async error =>
                                      {
                                          // On success the dialog closes. On an error, the error
                                          // is shown, and a 402 Payment Required status also opens
                                          // the SMS page from SdkSetting.
                                          if (error is null)
                                          {
                                              App.ShowSuccess(R.Request_sent_successfully_);
                                              App.CloseForm();
                                          }
                                          else
                                          {
                                              await App.ShowError(error, false);

                                              if (error.Status == HttpStatusCode.PaymentRequired)
                                              {
                                                  App.OpenUrl(SdkSetting.SmsPage);
                                              }
                                          }
                                      },
                                      null,
                                      title),
                           R.CANCEL);
    }
}
