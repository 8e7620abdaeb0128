/*
 * Lists the students of one schedule occurrence and saves each attendance change at once. Hosts
 * set EventId and EventDate, which are cached and also forwarded to any existing view model. The
 * visibility handler builds the AttendantsViewModel from the cached values and binds its items and
 * state. The Present checkbox and the Late spinner both route their row's AssiduityModel to
 * Update, which cancels that row's pending save and sends the new one.
 */
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Definition.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Extensions.Observable;
using galneTra.Platform.ViewModels.Evaluations.Assiduity;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components;
using galneTra.UI.Desktop.ViewModels;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using Xceed.Wpf.Toolkit;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schedules;

/// <summary>
/// Interaction logic for AttendantsView.xaml
/// </summary>
public partial class AttendantsView : UserControl, IViewFor<AttendantsViewModel>, IRefresh
{
  /// <summary>
  /// Pending saves are tracked per row in _rowTokens, so a save cancels only the earlier save of its own row.
  /// </summary>
  private readonly Dictionary<AssiduityModel, CancellationTokenSource> _rowTokens = new(ReferenceEqualityComparer.Instance);
  private bool                    _isReady;
  private DateTimeOffset          _eventDate;
  private Id                      _eventId;

  public AttendantsView()
  {
    InitializeComponent();

    Tracky.TrackPageView(this);

    DataContextChanged += (_, _) => { ViewModel = DataContext as AttendantsViewModel; };

    IsVisibleChanged += (_, _) => {
      if (_isReady)
        return;
      // _isReady is set only once the control is actually visible; after that, the handler returns
      // early instead of building and binding again.
      if (IsVisible)
        _isReady = true;

      DataContext = new AttendantsViewModel
      {
        EventDate = _eventDate,
        EventId   = _eventId
      };


      this.OneWayBind(ViewModel, e => e.Items,    v => v._ticket_list.ItemsSource);
      this.OneWayBind(ViewModel, e => e.UxState,  v => v._state.UxState);
    };
  }

  /*===| public properties |===*/

  public Id EventId
  {
    // This setter can run before the view model exists, so the value is also kept for the
    // visibility handler to use.
    set
    {
      if (ViewModel != null)
        ViewModel.EventId = value;
      _eventId = value;
    }
  }

  public DateTimeOffset EventDate
  {
    set
    {
      if (ViewModel != null)
        ViewModel.EventDate = value;
      _eventDate = value;
    }
  }

  private async void Present_OnClick(object sender, RoutedEventArgs a)
  {
    Tracky.TrackClick(this, nameof(Present_OnClick));

    if ((sender as System.Windows.Controls.CheckBox)?.DataContext is not AssiduityModel assiduity)
      return;

    Update(assiduity);
  }

  private async void Late_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
  {
    Tracky.TrackClick(this, nameof(Late_OnValueChanged));

    if ((sender as IntegerUpDown)?.DataContext is not AssiduityModel assiduity)
      return;

    Update(assiduity);
  }

  private async void Update(AssiduityModel assiduity)
  {
    CancellationTokenSource tokenSource = null;
    try
    {
      // Cancels the previous save of this row only; this save starts with its own uncancelled token.
      if (_rowTokens.TryGetValue(assiduity, out var previous))
        previous.Cancel();
      tokenSource = new CancellationTokenSource();
      _rowTokens[assiduity] = tokenSource;

      // Stamps the row with the signed-in staff member's id before saving.
      assiduity.StaffId = App.Settings.Account.StaffId;

      await App.Get<AssiduityClient>()
               .SaveAsync(assiduity, tokenSource.Token)
               .Then(v => {
                 // The returned id is applied only to a row that has none yet, and on the UI
                 // thread because the model is bound. Later edits of the same row then carry that
                 // id.
                 Dispatcher.InvokeAsync(() => assiduity.Id = assiduity.Id.IsEmpty ? v : assiduity.Id);
               }, e => throw e); // Then swallows a failure it is given no handler for; this rethrows it to the catches below.
    }
    catch (OperationCanceledException) {}
    catch (Exception ex)
    {
      System.Windows.MessageBox.Show(ex.Message);
    }
    finally
    {
      if (tokenSource != null && _rowTokens.TryGetValue(assiduity, out var current) && current == tokenSource)
        _rowTokens.Remove(assiduity);
      tokenSource?.Dispose();
    }
  }

  /*===| ViewModel DP implementation |===*/

  public static readonly DependencyProperty ViewModelProperty =
    DependencyProperty.Register(
                                nameof(ViewModel), typeof(AttendantsViewModel), typeof(AttendantsView));

  object IViewFor.ViewModel
  {
    get                => ViewModel;
    set => ViewModel = (AttendantsViewModel) value;
  }

  public AttendantsViewModel ViewModel
  {
    get                 => (AttendantsViewModel) GetValue(ViewModelProperty);
    set => SetValue(ViewModelProperty, value);
  }

  public async void Refresh()
  {
    ViewModel?.Refresh();
  }
}
