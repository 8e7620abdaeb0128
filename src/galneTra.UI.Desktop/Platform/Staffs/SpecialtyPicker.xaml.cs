/*
 * Shows the specialties available to one staff member as a checkable tree and saves each checkbox
 * change to the server straight away. The constructor loads the tree through Refresh, which
 * IRefresh callers can also run again later.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;

namespace galneTra.UI.Desktop.Platform.Staffs;

/// <summary>
/// Interaction logic for SpecialtyPicker.xaml
/// </summary>
[ObservableObject]
public partial class SpecialtyPicker : IRefresh
{
    [ObservableProperty] private Id _staffId;

    public SpecialtyPicker(Id staffId)
    {
        // Assigned before Refresh runs, because the load reads StaffId.
        _staffId = staffId;
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        Refresh();
    }

    private async void Discipline_OnChecked(object sender, RoutedEventArgs eventArgs)
    {
        WpfLogger.TrackClick(this);
        // If the sender's DataContext is not a GrandChild, nothing is sent.
        var discipline = (sender as FrameworkElement)?.DataContext as GrandChild;
        if (discipline is null) return;
        // A null IsChecked counts as unchecked, so false is sent.
        await App.Get<DisciplineClient>()
            .Specialty(StaffId, discipline.Id, (sender as CheckBox)?.IsChecked ?? false)
            .ShowResult();
    }

    /// <summary>
    /// Fetches the staff member's specialty tree into _main_three.
    /// </summary>
    public void Refresh() => App.Run(
        _main_three,
        () => App.Get<DisciplineClient>().SpecialtyTree(StaffId, true),
        null,
        _ => _state.UxState = UxState.Loading,
        onCompleted: _ =>
        {
            _state.UxState = UxState.Ready;
            // Opens the first item only after the load completes, once the tree has been filled.
            _main_three.OpenFirstItem();
        });
}
