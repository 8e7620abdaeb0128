/*
 * Renders a class's week of schedule days into a WPF Grid and turns user actions on that grid into
 * events or service calls. The ScheduleViewModel arrives through DataContext, usually created by
 * For, and its RefreshDays command drives Draw. Draw hands a set of element-building callbacks to
 * TimetableDrawer, so layout decisions live there and element creation lives here. Week navigation
 * only changes the date picker, whose change handler rewrites StartOn and EndsOn on the view
 * model. Context menu actions find their ScheduleEvent through the clicked element's DataContext,
 * then either raise a public event for the host or, for SMS, call the mark and delivery clients
 * directly.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using MaterialForms;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using DayOfWeek = System.DayOfWeek;
using Environment = System.Environment;
using Extensions = galneTra.Platform.Standard.Extensions;
using IRefreshable = galneTra.Platform.Standard.Models.Definition.Shared.IRefresh;
using Model = galneTra.Platform.Standard.Models.Model;
using Timer = System.Timers.Timer;
using galneTra.Platform.Geo.Standard;
using static galneTra.Platform.Geo.Standard.Lang;
using System.Reactive.Disposables;
using ReactiveUI;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Cms;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Shared;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Calendar;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Scheduling;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.Views.Documents;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.ViewModels.Schools;
using galneTra.UI.Desktop.Extensions;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Http;
using galneTra.Portal.Standard;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Export.Pdf.Economat;
using galneTra.Platform.WPF.Shared.Telemetry;
using System.Net;
using AsyncEnumerable = System.Linq.AsyncEnumerable;
using galneTra.Platform.ViewModels.Security;
using System.Threading.Tasks;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schedules;

public partial class TimetableView : IViewFor<ScheduleViewModel>, IRefreshable
{
    /// <summary>
    /// Dependency property backing ViewModel, registered with a null default so the view holds no
    /// data until a DataContext or For supplies one.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(ScheduleViewModel), typeof(TimetableView), new PropertyMetadata(null));
    
    /// <summary>
    /// Raised on every left mouse press on an event tile, including each press of a double click,
    /// with the tile as sender.
    /// </summary>
    public event EventHandler<EventArgs<ScheduleEvent>> OnEventChanged;
    /// <summary>
    /// Raised only for multi-click presses on events whose CanTakenAttendance is true.
    /// </summary>
    public event EventHandler<EventArgs<ScheduleEvent>> OnEventDoubleClick;
    public event EventHandler<EventArgs<ScheduleEvent>> OnEventDelete;
    /// <summary>
    /// Carries a boxed ValueTuple of event id, owner id and the event's CanGraded flag rather than
    /// the ScheduleEvent itself.
    /// </summary>
    public event EventHandler<EventArgs<object>> OnEventEdit;
    /// <summary>
    /// The add and auto-generate events all pass the current OwnerId, which is Id.Empty while no
    /// view model is attached.
    /// </summary>
    public event EventHandler<EventArgs<Id>> OnAddStudyClick;
    public event EventHandler<EventArgs<Id>> OnAddEvaluationClick;
    public event EventHandler<EventArgs<Id>> OnAutoGenerateClick;
    public event EventHandler<EventArgs<ScheduleEvent>> OnTakeAttendance;
    public event EventHandler<EventArgs<ScheduleEvent>> OnTakeGrade;
    public event EventHandler<EventArgs<ScheduleEvent>> OnChangeSupervisors;
    public event EventHandler<EventArgs<ScheduleEvent>> OnChangeCorrectors;

    /// <summary>
    /// Read-only state is kept in the add button's visibility instead of a field, so the getter
    /// reports true exactly when that button is collapsed.
    /// </summary>
    public bool IsReadOnly
    {
        get => _add_button.Visibility == Visibility.Collapsed;
        set
        {
            // Both creation controls are hidden or shown together. Event tiles pick up the context
            // menu choice only at the next Draw, because DrawEventPanel reads this property as it
            // builds each tile.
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
        // Falls back to Id.Empty without a view model, and the setter drops values in that state,
        // so owner changes must come after a DataContext is set.
        get => ViewModel?.OwnerId ?? Id.Empty;
        set
        {
            if (ViewModel != null)
            {
                ViewModel.OwnerId = value;
            }
        }
    }

    public DateTime StartOn
    {
        // Without a view model these getters return computed week bounds instead of stored values,
        // and both setters ignore assignments; For relies on setting DataContext first for that
        // reason.
        get => ViewModel?.StartOn ?? DateTime.Today.StartOfWeek();
        set
        {
            if (ViewModel != null)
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
            if (ViewModel != null)
            {
                ViewModel.EndsOn = value;
            }
        }
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // The cast throws InvalidCastException for any non-null value that is not a
        // ScheduleViewModel, so the untyped and typed accessors always share the same dependency
        // property.
        set => ViewModel = (ScheduleViewModel)value;
    }

    public ScheduleViewModel ViewModel
    {
        get => (ScheduleViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    
    public TimetableView()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        // Every DataContext change reassigns ViewModel, stamps the account's school on it and
        // subscribes Draw to its RefreshDays command, so the grid redraws whenever that command
        // emits.
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as ScheduleViewModel;

            if (ViewModel != null)
            {
                // SchoolId comes from the signed-in account settings, not from the owner, so the
                // view model always works within the current school.
                ViewModel.SchoolId = App.Settings.Account.SchoolId;

                ViewModel.RefreshDays
                    .Subscribe(_ =>
                               {
                                   // Draws from ViewModel.Days rather than the emitted value, so
                                   // the command's result type does not matter to the grid.
                                   Draw(ViewModel.Days);
                               });
            }
        };
    }
    /// <summary>
    /// Rebuilds the whole grid on each call: TimetableDrawer gets a snapshot of the days and calls
    /// the local functions below to add definitions and elements. Any exception raised while
    /// drawing is reported through App.ShowError instead of escaping this async void method.
    /// </summary>
    private async void Draw(ObservableCollection<DaySchedule> days)
    {
        try
        {
            // Children, rows and columns are cleared before anything else, so an empty week leaves
            // a blank grid and a redraw never stacks new elements over old ones.
            _table.Children.Clear();
            _table.RowDefinitions.Clear();
            _table.ColumnDefinitions.Clear();

            if (days.IsEmpty())
            {
                return;
            }

            // Shared by hour cells and event tiles so both use the same Gainsboro edge.
            SolidColorBrush borderColor = Brushes.Gainsboro;
            SolidColorBrush colorForeground = Brushes.Black;

            // A null width becomes one star share and a number becomes fixed pixels; for example
            // null gives 1* and 60 gives a 60-pixel column.
            void CreateColumnDefinition(double? width)
            {
                _table.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(width ?? 1, width is null ? GridUnitType.Star : GridUnitType.Pixel)
                });
            }

            // Rows follow the same rule, with a null height giving 1*, so the drawer can mix
            // fixed-height slots with rows that share the remaining space.
            void CreateRowDefinition(double? height)
            {
                _table.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(height ?? 1, height is null ? GridUnitType.Star : GridUnitType.Pixel)
                });
            }

            // Builds a column header from a weekday and the column index chosen by
            // TimetableDrawer. The date used for the tooltip and the past-day colour comes from
            // the first schedule day falling on that weekday, or from today when none does.
            void DrawDayPanel((DayOfWeek dayOfWeek, int id) header)
            {
                DayOfWeek dayOfWeek = header.dayOfWeek;
                int id = header.id;

                DateTimeOffset day = days.FirstOrDefault(v => v.ScheduleDate.DayOfWeek == dayOfWeek)?.ScheduleDate ?? DateTime.Today;

                StackPanel stackPanel = new()
                {
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Center,
                    ToolTip = $"{day:D}"
                };

                // The day name is looked up in the Lang resources by the enum name, such as
                // "Monday", in the current Culture. Past days are drawn DarkGray and today or
                // later days Gray.
                stackPanel.Children.Add(new Label
                {
                    Content = Lang.ResourceManager.GetString(dayOfWeek.ToString(), Culture),
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    VerticalContentAlignment = VerticalAlignment.Center,
                    Padding = new Thickness(5),
                    FontSize = 15,
                    FontWeight = FontWeights.Bold,
                    Foreground = day < DateTime.Today ? Brushes.DarkGray : Brushes.Gray
                });


                // The red underline marks the column whose weekday equals today's weekday.
                if (dayOfWeek == DateTime.Today.DayOfWeek)
                {
                    stackPanel.Children.Add(new Rectangle
                    {
                        Stroke = Brushes.DarkRed,
                        Height = 2,
                        StrokeThickness = 2,
                        SnapsToDevicePixels = false
                    });
                }

                // Only the column is set, so the header stays in grid row 0.
                Grid.SetColumn(stackPanel, id);

                _table.Children.Add(stackPanel);
            }

            // Builds the time gutter cell for one slot, using the column, row and row span
            // supplied by the drawer.
            void DrawHourPanel((TimeSpan time, int columnId, int rowId, int rowSpan) entity)
            {
                (TimeSpan time, int columnId, int rowId, int rowSpan) = entity;

                TimeSpan now = DateTime.Now.TimeOfDay;

                Border border = new()
                {
                    BorderBrush = borderColor,
                    Padding = new Thickness(5, 0, 0, 0),
                    VerticalAlignment = VerticalAlignment.Stretch,
                };

                // Only full hours get a label and a top border. So 08:00 shows "08:00" with a line
                // above it, while 08:30 gets just the right-hand border that separates the gutter
                // from the days.
                if (time.Minutes == 0)
                {
                    border.BorderThickness = new Thickness(0, 1, 1, 0);

                    // Hours earlier than the current clock time of day are drawn DarkGray, later
                    // ones Gray.
                    border.Child = new Label
                    {
                        Content = time.ToString(@"hh\:mm"),
                        FontWeight = FontWeights.Medium,
                        Foreground = now > time ? Brushes.DarkGray : Brushes.Gray,
                        VerticalAlignment = VerticalAlignment.Top
                    };
                }
                else
                {
                    border.BorderThickness = new Thickness(0, 0, 1, 0);
                }

                Grid.SetColumn(border, columnId);
                Grid.SetRow(border, rowId);
                Grid.SetRowSpan(border, rowSpan);

                _table.Children.Add(border);
            }

            // Adds a faint horizontal rule at the given cell; its fractional height and stroke
            // keep it lighter than the hour borders.
            void DrawHourLinePanel((int columnId, int rowId) offset)
            {
                (int columnId, int rowId) = offset;

                Rectangle rectangle = new() 
                { 
                    Stroke = Brushes.Gainsboro, 
                    Height = 0.2, 
                    StrokeThickness = 0.1,
                    SnapsToDevicePixels = false
                };

                Grid.SetColumn(rectangle, columnId);
                Grid.SetRow(rectangle, rowId);

                _table.Children.Add(rectangle);
            }

            // Draws a dark red marker across columnSpan columns at the given row. It is solid in
            // the column that Index() gives for today's weekday and dashed elsewhere, with 10-unit
            // dashes and 30-unit gaps.
            void DrawRowPanel((int columnId, int columnSpan, int rowId) offset)
            {
                (int columnId, int columnSpan, int rowId) = offset;

                DayOfWeek dayOffWeek = DateTime.Today.DayOfWeek;
                int todayColumnId = dayOffWeek.Index();

                Rectangle rectangle = new ()
                {
                    Stroke = Brushes.DarkRed,
                    Height = 0.3,
                    StrokeThickness = 0.3,
                    StrokeDashArray = columnId == todayColumnId ? null : new DoubleCollection(new[]{10.0, 30}),
                    SnapsToDevicePixels= false,
                    Margin = new Thickness(10, 0, 10, 0),
                    RadiusX = 5,
                    RadiusY = 5,
                    Effect = new DropShadowEffect
                    {
                        Color = Colors.Gainsboro,
                        RenderingBias = RenderingBias.Quality,
                        Direction = 270,
                        ShadowDepth = 1,
                        Opacity = 0.42,
                        BlurRadius = 5
                    }
                };

                Grid.SetColumn(rectangle, columnId);
                Grid.SetColumnSpan(rectangle, columnSpan);
                Grid.SetRow(rectangle, rowId);

                // Z-index 10 keeps the marker above the event tiles and gutter cells added to the
                // same grid.
                Panel.SetZIndex(rectangle, 10);

                _table.Children.Add(rectangle);
            }


            // Builds one event tile. Its DataContext is the ScheduleEvent, which is how the
            // context menu handlers later recover the event from the clicked element. The shared
            // _event_context menu is attached only when the view is not read-only, so read-only
            // grids offer no tile actions.
            void DrawEventPanel((ScheduleEvent schedule, int columnId, int rowId, int rowSpan) schedule)
            {
                (ScheduleEvent scheduleEvent, int columnId, int rowId, int rowSpan) = schedule;

                //The outer container
                Border eventContainer = new()
                {
                    DataContext = scheduleEvent,
                    Background = Brushes.White,
                    Margin = new Thickness(5),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(5),
                    BorderBrush = borderColor,
                    ToolTip = scheduleEvent.Description,
                    ContextMenu = IsReadOnly ? null : (ContextMenu)FindResource("_event_context"),
                    Effect = new DropShadowEffect
                    {
                        Color = Colors.Gainsboro,
                        RenderingBias = RenderingBias.Quality,
                        Direction = 270,
                        ShadowDepth = 1,
                        Opacity = 0.42,
                        BlurRadius = 5
                    }
                };

                // Hover raises the border from 1 to 2 pixels and leaving restores it.
                eventContainer.MouseEnter += (_, _) =>
                                             {
                                                 eventContainer.BorderThickness = new Thickness(2);
                                             };

                eventContainer.MouseLeave += (_, _) =>
                                             {
                                                 eventContainer.BorderThickness = new Thickness(1);
                                             };

                // Two separate handlers are attached. This one fires on every press, so a double
                // click raises OnEventChanged on both presses and OnEventDoubleClick on the
                // second.
                eventContainer.MouseLeftButtonDown += (_, _) =>
                                                      {
                                                          OnEventChanged?.Invoke(eventContainer, new EventArgs<ScheduleEvent>(scheduleEvent));
                                                      };

                eventContainer.MouseLeftButtonDown += (_, v) =>
                                                      {
                                                          // ClickCount above 1 marks a double click; events
                                                          // whose CanTakenAttendance is false never raise
                                                          // OnEventDoubleClick.
                                                          if (v.ClickCount > 1 && scheduleEvent.CanTakenAttendance)
                                                          {
                                                              OnEventDoubleClick?.Invoke(eventContainer, new EventArgs<ScheduleEvent>(scheduleEvent));
                                                          }
                                                      };

                Grid.SetColumn(eventContainer, columnId);
                Grid.SetRow(eventContainer, rowId);
                Grid.SetRowSpan(eventContainer, rowSpan);

                // The event's duration decides how much text fits in the tile.
                TimeSpan between = scheduleEvent.EndsAt - scheduleEvent.StartAt;

                StackPanel stackPanel = new()
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Children =
                    {
                        new Label
                        {
                            Content = scheduleEvent.Discipline,
                            FontSize = 18,
                            Margin = new Thickness(0),
                            Padding = new Thickness(0),
                            FontWeight = FontWeights.DemiBold,
                            Foreground = colorForeground,
                            HorizontalAlignment = HorizontalAlignment.Center
                        }
                    }
                };

                // Activity and room lines need both a non-empty value and more than 40 minutes. A
                // 09:00 to 09:30 event shows the discipline alone, while 09:00 to 10:00 adds
                // activity and room.
                if (scheduleEvent.Activity.NotEmpty() && between.TotalMinutes > 40)
                {
                    stackPanel.Children.Add(new Label
                    {
                        Content = scheduleEvent.Activity,
                        FontSize = 10,
                        Margin = new Thickness(0),
                        Padding = new Thickness(0),
                        Foreground = Brushes.Gray,
                        FontWeight = FontWeights.Medium,
                        HorizontalAlignment = HorizontalAlignment.Center,
                    });
                }

                if (scheduleEvent.Room.NotEmpty() && between.TotalMinutes > 40)
                {
                    stackPanel.Children.Add(new Label
                    {
                        Content = scheduleEvent.Room,
                        FontSize = 9,
                        Margin = new Thickness(0),
                        Padding = new Thickness(0),
                        Foreground = Brushes.Gray,
                        FontWeight = FontWeights.Medium,
                        HorizontalAlignment = HorizontalAlignment.Center,
                    });
                }

                // A non-empty Color string is parsed with WPF's ColorConverter and shown as a
                // 2-pixel coloured strip under the text. A string the converter cannot parse
                // throws, and that exception reaches the catch at the end of Draw.
                if (scheduleEvent.Color.NotEmpty())
                {
                    object converter = ColorConverter.ConvertFromString(scheduleEvent.Color);

                    if (converter != null)
                    {
                        stackPanel.Children.Add(new Border
                        {
                            BorderThickness = new Thickness(0, 2, 0, 0),
                            BorderBrush = new SolidColorBrush((Color)converter)
                        });
                    }
                }

                eventContainer.Child = stackPanel;

                _table.Children.Add(eventContainer);
            }


            // days.ToList() hands the drawer a list built from the collection as it is now, so
            // later changes to Days need another Draw to appear.
            TimetableDrawer calendar = new(days.ToList());

            // The callbacks are passed positionally, so their order must match the parameters of
            // TimetableDrawer.Draw.
            calendar.Draw(CreateColumnDefinition, CreateRowDefinition, DrawDayPanel, DrawHourPanel, DrawHourLinePanel, DrawRowPanel, DrawEventPanel);
        }
        catch (Exception ex)
        {
            await App.ShowError(ex, true);
        }
    }

    /// <summary>
    /// Forwards the click with the current OwnerId, leaving the generation work to the handler of
    /// OnAutoGenerateClick.
    /// </summary>
    private void AutoGenerate_OnClick(object sender, RoutedEventArgs e) => OnAutoGenerateClick?.Invoke(sender, new EventArgs<Id>(OwnerId));

    /// <summary>
    /// This loader and the three after it supply the PDF header data to Print_OnClick, each awaited
    /// through NoThrow.
    /// </summary>
    private async Task<GroupModel> GetGroup()
    {
        return await App.Get<GroupClient>().ByIdAsync(OwnerId).NoThrow();
    }

    private async Task<List<CampaignModel>> GetCampaigns()
    {
        // Campaigns are filtered by the account's school, with StartOn set to the current time;
        // Print_OnClick then keeps the one with the latest EndsOn.
        return await App.Get<CampaignClient>()
            .All(entity =>
                 {
                     entity.SchoolId = App.Settings.Account.SchoolId;
                     entity.StartOn = DateTime.Now;
                 })
            .ToListAsync()
            .NoThrow();
    }

    private async Task<SchoolModel> GetSchool()
    {
        return await App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId).NoThrow();
    }

    private async Task<byte[]> GetLogo()
    {
        // The logo id comes from the account's school entry whose Id equals the current SchoolId.
        // First throws InvalidOperationException if the account's school list has no such entry.
        return await App.Get<FileClient>().Download(App.Settings.Account.Schools.First(v => v.Id == App.Settings.Account.SchoolId).LogoId).NoThrow();
    }

    /// <summary>
    /// Prints the displayed week. The days are copied first, then App.Run receives the four loaders
    /// and a callback that gets their results as one tuple and opens the PDF viewer.
    /// </summary>
    private async void Print_OnClick(object sender, RoutedEventArgs a)
    {
        try
        {
            Tracky.TrackClick(this);

            List<DaySchedule> items = ViewModel?.Days.ToList();

            // Returns early when there are no days to print.
            if (items.IsEmpty())
            {
                return;
            }

            App.Run
            (
                GetGroup, 
                GetCampaigns, 
                GetSchool, 
                GetLogo, 
                async result =>
                {
                    (GroupModel group, List<CampaignModel> campaigns, SchoolModel school, byte[] logo) = result;

                    // The builder is filled with the group, the campaign with the latest EndsOn
                    // (or null when there are none), the day snapshot, the school and the logo.
                    // The viewer gets its export and weekly timetable captions from Lang.
                    await App.ShowForm
                    (
                        () => new PdfViewer
                        (
                            App.Get<TimetablePdfBuilder>()
                            .With(group)
                            .With(campaigns.OrderByDescending(e => e.EndsOn).FirstOrDefault())
                            .With(items)
                            .With(school)
                            .With(logo), 
                            Export_to_PDF, 
                            Weekly_Timetable
                        ), 
                        showBackButton: true
                    );
                }
            );
        }
        catch (Exception exception)
        {
            await App.ShowError(exception, true);
        }
    }

    /// <summary>
    /// Steps the picker back seven days, one whole week. The SelectedDateChanged handler set up in
    /// For then recomputes StartOn and EndsOn from the new date.
    /// </summary>
    private void _YESTERDAY_BUTTON_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        _date_picker.SelectedDate = _date_picker.SelectedDate.GetValueOrDefault().AddDays(-7);
    }

    /// <summary>
    /// Steps forward seven days the same way, so navigation always moves by whole weeks and the
    /// range is rebuilt from the new date.
    /// </summary>
    private void _TOMORROW_BUTTON_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        _date_picker.SelectedDate = _date_picker.SelectedDate.GetValueOrDefault().AddDays(7);
    }

    private void AddEvaluation_OnClick(object sender, RoutedEventArgs a) => OnAddEvaluationClick?.Invoke(sender, new EventArgs<Id>(OwnerId));

    private void AddStudy_OnClick(object sender, RoutedEventArgs a) => OnAddStudyClick?.Invoke(sender, new EventArgs<Id>(OwnerId));

    /// <summary>
    /// Each context menu handler walks from the MenuItem to its ContextMenu, then to the
    /// PlacementTarget (the event tile), whose DataContext DrawEventPanel set to the ScheduleEvent.
    /// </summary>
    private void TakeAttendance_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        ScheduleEvent scheduleEvent = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as ScheduleEvent;

        // The null check covers a target whose DataContext is not a ScheduleEvent; nothing is
        // raised in that case.
        if (scheduleEvent == null)
        {
            return;
        }

        OnTakeAttendance?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    /// <summary>
    /// Uses the same lookup as attendance and raises OnTakeGrade with the event.
    /// </summary>
    private void TakeGrade_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        ScheduleEvent scheduleEvent = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as ScheduleEvent;

        if (scheduleEvent == null)
        {
            return;
        }

        OnTakeGrade?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    /// <summary>
    /// Uses the same lookup and raises OnChangeSupervisors with the event.
    /// </summary>
    private void ChangeSupervisor_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        ScheduleEvent scheduleEvent = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as ScheduleEvent;

        if (scheduleEvent == null)
        {
            return;
        }

        OnChangeSupervisors?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    /// <summary>
    /// Uses the same lookup and raises OnChangeCorrectors with the event.
    /// </summary>
    private void ChangeGrader_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        ScheduleEvent scheduleEvent = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as ScheduleEvent;

        if (scheduleEvent == null)
        {
            return;
        }

        OnChangeCorrectors?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    /// <summary>
    /// Uses the same lookup and raises OnEventDelete; the deletion itself is left to the event's
    /// handler.
    /// </summary>
    private void EventContextDel_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        ScheduleEvent scheduleEvent = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as ScheduleEvent;

        if (scheduleEvent == null)
        {
            return;
        }

        OnEventDelete?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
    }

    /// <summary>
    /// Packs the event id, the current OwnerId and CanGraded into a ValueTuple&lt;Id, Id, bool&gt;,
    /// so OnEventEdit handlers receive everything as one object.
    /// </summary>
    private void Event_On_Edit(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        ScheduleEvent scheduleEvent = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as ScheduleEvent;

        if (scheduleEvent == null)
        {
            return;
        }

        OnEventEdit?.Invoke(sender, new EventArgs<object>(new ValueTuple<Id, Id, bool>(scheduleEvent.Id, OwnerId, scheduleEvent.CanGraded)));
    }

    private void EventContext_OnOpened(object sender, RoutedEventArgs a)
    {
    }

    /// <summary>
    /// Sends grade SMS for the single event under the context menu.
    /// </summary>
    private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        ScheduleEvent scheduleEvent = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext as ScheduleEvent;

        if (scheduleEvent == null)
        {
            return;
        }

        try
        {
            await Send_Sms(scheduleEvent);
        }
        catch (Exception exception)
        {
            await App.ShowError(exception, true);
        }
    }

    /// <summary>
    /// Passes no event, so Send_Sms covers every not-yet-notified mark in the school.
    /// </summary>
    private async void Send_Sms_All_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);

        try
        {
            await Send_Sms();
        }
        catch (Exception exception)
        {
            await App.ShowError(exception, true);
        }
    }

    /// <summary>
    /// Asks MarkClient for not-notified items, each pairing a key with a count. The counts are
    /// summed for the SMS total and the keys become the delivery's schedules.
    /// </summary>
    private async Task Send_Sms(ScheduleEvent scheduleEvent = null)
    {
        List<KeyValue<int>> schedules = await App.Get<MarkClient>()
            .NotNotified(App.Settings.Account.SchoolId, scheduleEvent?.Id)
            .ToListAsync();

        // A total of zero, including an empty list, stops here with an error that names the
        // event's activity when one was given.
        if (schedules.Sum(e => e.Value) <= 0)
        {
            if (scheduleEvent != null)
            {
                await App.ShowError(string.Format(This__0__has_no_grade_to_send__1_Please_take_grades_first_and_then_send_SMS_to_students_parents_, scheduleEvent.Activity.ToLower(), Environment.NewLine));
            }
            else
            {
                await App.ShowError(There_is_no_grade_to_send__Please_take_grades_first_and_then_send_SMS_to_students_parents_);
            }
            return;
        }

        // For a single event the dialog title names its activity and discipline in lower case;
        // otherwise the general grade title is used.
        string title = scheduleEvent != null 
            ? string.Format(Send_Sms_OnClick_Send__0__of__1__results_via_SMS, scheduleEvent.Activity.ToLower(), scheduleEvent.Discipline.ToLower()) 
            : Send_grades_results_via_SMS;

        MaterialDialog dialog = new()
        {
            Title = title,
            Message = string.Format(This_will_send__0__SMS_to_students_parents_who_have_not_been_notified_yet__1_You_can_edit_the_message_below_to_customize_it_, schedules.Sum(e => e.Value), Environment.NewLine),
            Form = new MaterialForm
            {
                new StringSchema
                {
                    // The single text field holds the SMS body, which is read back positionally
                    // with GetValuesList, so it must stay the only field. Its default text is the
                    // localized template, with placeholders built from Lang names wrapped in
                    // DoubleOpenBrakets and DoubleClosedBrakets, and the current school in the
                    // account as the last argument.
                    Key = "Text",
                    IconVisibility = Visibility.Hidden,
                    Validation = value =>
                    {
                        // Validation returns an error string or null. Empty text is reported as
                        // required, and text longer than 160 characters is rejected, so 160
                        // characters pass and 161 fail.
                        if (value.NotEmpty())
                        {
                            const int maxLength = 160;

                            return value.Length > maxLength ? string.Format(The_max_length_for_sms_is__0__characters, maxLength) : null;
                        }

                        return Value_is_required_;
                    },
                    IsMultiLine = true,
                    Value = string.Format(Student_Marks_Send_Sms_Template, DoubleOpenBrakets + FirstName.ToLower() + DoubleClosedBrakets
                                                                         , DoubleOpenBrakets + Discipline.ToLower() + DoubleClosedBrakets
                                                                         , DoubleOpenBrakets + Activity.ToLower() + DoubleClosedBrakets
                                                                         , DoubleOpenBrakets + Lang.Date.ToLower() + DoubleClosedBrakets
                                                                         , DoubleOpenBrakets + Score.ToLower() + DoubleClosedBrakets
                                                                         , DoubleOpenBrakets + Max_Grade.ToLower() + DoubleClosedBrakets
                                                                         , DoubleOpenBrakets + School_Name.ToLower() + DoubleClosedBrakets
                                                                         , App.Settings.Account.Schools.First(v => v.Id == App.Settings.Account.SchoolId).Name)
                }
            },
        };

        // On SEND the delivery is posted under a progress indicator. The form closes only after
        // success, so the typed message stays on screen after an error.
        await App.ShowForm(dialog,
                           action: SEND,
                           positive: form =>
                                     {
                                         App.ShowProgress(() => App.Get<DeliveryClient>().Add(new CreateDeliveryForm
                                         {
                                             SmsDetails = new SmsDeliveryDetails
                                             {
                                                 Body = form.GetValuesList().FirstOrDefault()?.ToString(),
                                             },
                                             Schedules = schedules.Select(e => e.Key).ToHashSet()
                                         }),
                                         async error =>
                                         {
                                             // Any error is shown. An HTTP 402 Payment Required
                                             // status also opens the portal SMS page built from
                                             // SdkSetting.Uri.
                                             if (error is not null)
                                             {
                                                 await App.ShowError(error);

                                                 if (error.Status is HttpStatusCode.PaymentRequired)
                                                 {
                                                     App.OpenUrl(SdkSetting.Uri.With("/portal/sms"));
                                                 }

                                                 return;
                                             }

                                             App.ShowSuccess(Request_sent_successfully_);

                                             App.CloseForm();
                                         },
                                         title: title);
                                     },
                           negative: CANCEL);
    }

    /// <summary>
    /// Runs RefreshDays through Subscribe, since a ReactiveCommand's Execute does nothing until
    /// subscribed. The redraw itself comes from the subscription made in DataContextChanged.
    /// </summary>
    public async void Refresh()
    {
        ViewModel?.RefreshDays.Execute().Subscribe();
    }

    /// <summary>
    /// Creates a fresh ScheduleViewModel for the owner, passing the optional generate form through.
    /// Assigning DataContext fires DataContextChanged, which attaches the view model before StartOn
    /// and EndsOn are set; their setters ignore values when no view model is attached.
    /// </summary>
    public void For(ScheduleOwner owner, GenerateScheduleForm generateScheduleForm = null)
    {
        DataContext = new ScheduleViewModel
        (
            App.Get<ScheduleClient>(),
            App.Get<StudentClient>(),
            App.Get<StaffClient>(),
            App.Get<GroupClient>(),
            owner, 
            generateScheduleForm
        );

        _date_picker.SelectedDateChanged += (_, _) =>
        {
            // DayOfWeek counts Sunday as 0, so other days move back (day - 1) days and Sunday
            // moves back 6. A Wednesday (3) goes back 2 days and a Sunday goes back 6, both
            // landing on Monday.
            DateTime start = _date_picker.SelectedDate.LocalDateTime().DayOfWeek != 0 ? _date_picker.SelectedDate.LocalDateTime().AddDays(0 - ((int)_date_picker.SelectedDate.LocalDateTime().DayOfWeek - 1)) : _date_picker.SelectedDate.LocalDateTime().AddDays(-6);
            StartOn = start;

            // The end is six days after the start, the Sunday of that week, at the end of that
            // day.
            DateTime end = StartOn.AddDays(6).EndOfDay();
            EndsOn = end;
        };

        // Sets the opening range to the current week before any date is picked; the picker itself
        // is left unchanged here.
        StartOn = DateTime.Today.StartOfWeek();
        EndsOn = DateTime.Today.EndOfWeek().EndOfDay();
    }
}
