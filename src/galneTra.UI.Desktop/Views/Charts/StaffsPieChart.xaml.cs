/*
 * Draws a pie chart of staff counts for the selected campaign, with one series per name/count
 * pair. Changes to CampaignId are debounced and run Command. Command loads counts from the staff
 * client and turns each pair into a coloured PieSeries. An empty campaign id switches the view to
 * the Empty state, and errors are logged instead of crashing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Humanizer;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using ReactiveUI;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.UI.Desktop.Components;
using galneTra.UI.Desktop.ViewModels;
using SkiaSharp;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Threading;
using static galneTra.UI.Desktop.Extensions.Wpf;

namespace galneTra.UI.Desktop.Views.Charts;

public partial class StaffsPieChart : ViewModel<KeyValue, ISeries>, IRefresh
{
    public LiveChartsCore.SkiaSharpView.VisualElements.LabelVisual Title { get; set; } = ChartHelpers.MakeTitle(Lang.Number_of_staff);


    public StaffsPieChart()
    {
        InitializeComponent();


        this.WhenActivated( disposables =>
        {
            // Waits until CampaignId has been quiet for 500 ms, then drops the value if it equals
            // the previous one, so rapid selection changes cause a single reload.
            this.WhenAnyValue( e => e.CampaignId )
                .Throttle( TimeSpan.FromMilliseconds( 500 ) )
                .DistinctUntilChanged()
                .Select( _ => Unit.Default )
                .InvokeCommand( Command )
                .DisposeWith( disposables );

            Dispatcher.UnhandledException += OnDispatcherUnhandledException;
            Disposable.Create( () => Dispatcher.UnhandledException -= OnDispatcherUnhandledException )
                      .DisposeWith( disposables );
        } );


        Command = Of( () => App.Get<galneTra.App.Sdk.Hr.StaffClient>().ByCampaign( CampaignId ),
                      item =>
                      {
                          var (name, count) = (KeyValue<string, int>)item;
                          return (ISeries)new PieSeries<KeyValue>( false, false )
                          {
                              Name      = name,
                              Values    = new KeyValue[] { new( name, count ) },
                              Stroke    = null,
                              Fill      = new SolidColorPaint( Colors[ Items.Count % Colors.Length ] ),
                              TooltipLabelFormatter =
                                  (point) =>
                                      (((KeyValue<string, int>)point.Model)?.Key).IsEmpty() == false
                                          ? string.Format( Lang.Refresh__0__have__1_, ((KeyValue<string, int>)point.Model)?.Key, Lang.Staff.ToQuantity( ((KeyValue<string, int>)point.Model)?.Value ?? 0 ) )
                                          : string.Format( Lang.Refresh__0__are_not_affected_to_any_department, Lang.Staff.ToQuantity( ((KeyValue<string, int>)point.Model)?.Value ?? 0 ) ),
                              DataLabelsPosition  = PolarLabelsPosition.ChartCenter,
                              DataLabelsFormatter = (point) => $"{((KeyValue<string, int>)point.Model)?.Key} ({((KeyValue<string, int>)point.Model)?.Value})",
                              DataLabelsPaint     = new SolidColorPaint( SKColors.Black ),
                              DataLabelsSize      = 8,
                              Mapping             = (model, point) => point.Coordinate = new Coordinate( point.Context.Entity.MetaData.EntityIndex, ((KeyValue<string, int>)model).Value )
                          };
                      },
                      this.WhenAnyValue( e => e.CampaignId )
                          .Select( id =>
                          {
                              // An empty id yields false and also sets UxState to Empty.
                              if (id.IsEmpty is false)
                                  return true;
                              UxState = UxState.Empty;
                              return false;
                          } ),
                      null );


        this.WhenAnyValue( e => e.CampaignId )
            .Throttle( TimeSpan.FromMilliseconds( 500 ) )
            .DistinctUntilChanged()
            .Select( _ => Unit.Default )
            .InvokeCommand( Command );


        Command.ThrownExceptions.Subscribe( static e => Loggy.Log( e ) );
    }


    /// <summary>
    /// The toolkit generates a public CampaignId property that raises change notifications, which
    /// WhenAnyValue watches.
    /// </summary>
    [ObservableProperty]
    private Id _campaignId;


    /// <summary>
    /// Execute returns an observable that runs only when it is subscribed to, so this empty
    /// Subscribe is what starts the reload.
    /// </summary>
    public void Refresh() => Command.Execute().Subscribe();


    // The dispatcher belongs to the thread that created this control. The handler therefore
    // catches unhandled exceptions from every element on that thread and marks them handled,
    // so the app keeps running.
    private void OnDispatcherUnhandledException( object sender, DispatcherUnhandledExceptionEventArgs args )
    {
        args.Handled = true;
        Loggy.Log( args.Exception );
    }
}
