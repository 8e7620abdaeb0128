/*
 * Hosts a WPF attendance view whose state lives in a GroupAttendanceViewModel, which is created
 * when Client is set and picked up from DataContext by the constructor's handler. Setting
 * CampaignId fills the term selector with that campaign's terms, and picking a term sets the view
 * model's date range to that term, clamped so neither end is later than now. GroupId, StartOn and
 * EndsOn forward straight to ViewModel, so Client must be set before they are used.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.App.Sdk.Evaluations;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.Academics.WPF.Shared.Logging;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups;

public partial class GroupAttendance : UserControl, IViewFor<GroupAttendanceViewModel>, IRefresh
{
    public GroupAttendance()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        // Any DataContext that is not a GroupAttendanceViewModel turns ViewModel to null.
        DataContextChanged += (_,_) => ViewModel = DataContext as GroupAttendanceViewModel;
    }

    private async void _LIST_SELECTOR_OnOnSelectionChanged(object sender, EventArgs e)
    {
        if (_terms.SelectedValue is null)
            return;

        // The selector's keys are the boxed term Ids set in CampaignId, so the selected value is
        // turned back into an Id through its string form.
        var term = await App.Get<TermClient>().ByIdAsync(new Id(_terms.SelectedValue.ToString()));

        if (term is not null)
        {
            // Each bound is capped at the current time, so a term that ends next month gives
            // EndsOn equal to now.
            ViewModel.StartOn = term.StartOn.LocalDateTime() > DateTime.Now ? DateTime.Now :term
                .StartOn.LocalDateTime();
            ViewModel.EndsOn = term.EndsOn.LocalDateTime() > DateTime.Now ? DateTime.Now : term
                .EndsOn.LocalDateTime();

            return;
        }
        // If the term lookup returns nothing, the range falls back to the last three months up to
        // now.
        ViewModel.StartOn = DateTime.Now.AddMonths(-3);
        ViewModel.EndsOn = DateTime.Now;
        return;
        
    }

    public Id GroupId
    {
        get => ViewModel.GroupId;
        set => ViewModel.GroupId = value;
    }
    
    public DateTime StartOn
    {
        get => ViewModel.StartOn;
        set => ViewModel.StartOn = value;
    }

    public DateTime EndsOn
    {
        get => ViewModel.EndsOn;
        set => ViewModel.EndsOn = value;
    }

    public Id CampaignId
    {
        // The term list is fetched asynchronously, and ItemsSource is assigned inside the
        // dispatcher's async delegate.
        set => Dispatcher.InvokeAsync(async () =>
        {
            _terms.ItemsSource = (await App
                .Get<CampaignClient>()
                .Terms(value)
                .ToListAsync())
                .ToObservableDictionary(t => (object)t.Id,
                    t => t.Name);
        });
    }

    public AssiduityClient Client
    {
        // Replacing DataContext sets ViewModel through the handler registered in the constructor.
        set => DataContext = new GroupAttendanceViewModel(value);
    }

    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    #region View Model

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (GroupAttendanceViewModel?) value;
    }

    public GroupAttendanceViewModel? ViewModel
    {
        get => (GroupAttendanceViewModel?) GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register("ViewModel", typeof(GroupAttendanceViewModel), typeof(GroupAttendance),
            new PropertyMetadata(null));

    #endregion
}
