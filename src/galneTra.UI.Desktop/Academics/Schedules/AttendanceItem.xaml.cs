/*
 * A WPF control that shows one attendance record and saves edits to it automatically. Value feeds
 * Item, and each new Item copies its fields into the bound properties while _updating is set, so
 * loading a record never triggers a save. Later changes to tardiness or presence run the save
 * command, which writes them onto the model, sends it through AssiduityClient and stores the
 * returned id. If a save fails for a record that already has an id, the record is fetched again
 * and replaces Item.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Evaluations;
using galneTra.Academics.ViewModels.Evaluations.Assiduity;
using galneTra.Academics.ViewModels.Evaluations.Assiduity.Forms;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Extensions;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Academics.Schedules;

/// <summary>
///     Interaction logic for AttendanceItem.xaml
/// </summary>
[ObservableObject]
public partial class AttendanceItem : UserControl, IViewFor
{
    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(AssiduityModel), typeof(AttendanceItem), new PropertyMetadata(null, (o, args) =>
        {
            var element = (AttendanceItem) o;
            // Values that are not an AssiduityModel, including null, leave Item as it is.
            if (args.NewValue is AssiduityModel model) element.Item = model;
        }));

    [ObservableProperty]
    private string _fullName;

    [ObservableProperty]
    private bool _isPresent;

    [ObservableProperty]
    private AssiduityModel _item;

    [ObservableProperty]
    private Id? _photoId;

    [ObservableProperty]
    private string _presenceColor;

    [ObservableProperty]
    private int _tardinessInMinutes;

    /// <summary>
    /// Starts true so that changes before the first Item arrives are ignored.
    /// </summary>
    private bool _updating = true;

    /// <summary>
    /// Incremented on each load. The save pipeline pairs it with the edited values, so values equal
    /// to the last save still save again after a different record loads.
    /// </summary>
    private int _loads;

    public AttendanceItem()
    {
        InitializeComponent();
        _view.DataContext = this;

        this.WhenAnyValue(e => e.Item)
            .Where(e => e is not null)
            .Subscribe(model =>
            {
                _updating = true;
                _loads++;
                PhotoId = model.PhotoId;
                FullName = model.FullName;
                TardinessInMinutes = model.TardinessInMinutes;
                IsPresent = model.IsPresent;
                PresenceColor = model.PresenceColor;
                _item.StaffId = App.Settings.Workspace.StaffId.GetValueOrDefault();
                _item.Reset();
                _updating = false;
            });

        var save = ReactiveCommand.CreateFromTask(async () =>
        {
            if (_item is null) return;
            // Edits stay in the bound fields until a save copies them onto the model.
            _item.TardinessInMinutes = _tardinessInMinutes;
            _item.IsPresent = _isPresent;
            var id = await App.Get<AssiduityClient>().SaveAsync(_item);
            _item.Id = id;
            _item.Reset();
        }, this.WhenAnyValue(e => e.Item).Select(e => e is not null));

        save.ThrownExceptions.ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(async _ =>
            {
                if (!_item.Id.IsEmpty)
                {
                    var model = await App.GetOrDefault<AssiduityClient>().ByIdAsync(_item.Id).NoThrow();
                    // Setting Item reruns the load subscription, which restores the displayed
                    // values from the fetched record.
                    if (model is not null) Item = model;
                }
            });

        this.WhenAnyValue(e => e.TardinessInMinutes, e => e.IsPresent)
            .Where(_ => !_updating)
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.TaskpoolScheduler)
            .Select(pair => (pair, _loads))
            .DistinctUntilChanged()
            .Select(_ => Unit.Default).InvokeCommand(save);
    }

    public AssiduityModel Value
    {
        get => (AssiduityModel) GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    #region IViewFor

    public object ViewModel
    {
        // The control is its own view model, so assignments to this property are ignored.
        get => this;
        set { }
    }

    #endregion
}
