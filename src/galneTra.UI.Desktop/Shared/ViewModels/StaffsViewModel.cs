/*
 * Holds the staff list for the current workspace and lets the view narrow it by department. After
 * the base list loads, OnStaffsLoaded copies it into _items, applies the current department filter
 * to build the shadowing Items collection, and adds new department names to Departments before
 * raising OnLoaded. Changing SelectedDepartment later rebuilds Items from that copy, so filtering
 * never needs a new query.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using ReactiveUI;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class StaffsViewModel : ReactiveListView<StaffModel, StaffModel, StaffClient>
{
    /// <summary>
    /// The last loaded list; both the department setter and OnStaffsLoaded filter from it rather
    /// than from the current Items.
    /// </summary>
    private List<StaffModel>? _items;
    private string? _searchText;
    private NamedValue<string>? _selectedDepartment;
    private ObservableCollection<StaffModel>? _filteredItems;
    private bool _isEmailConfigured;
    public EventHandler? OnLoaded { get; set; }
    public string? SearchText { get => _searchText; set => this.RaiseAndSetIfChanged(ref _searchText, value); }
    /// <summary>
    /// Leaves Items alone until a non-empty copy exists; a null Value restores the full list,
    /// otherwise only staff whose job position department equals the value are kept, so staff
    /// without a job position drop out.
    /// </summary>
    public NamedValue<string>? SelectedDepartment { get => _selectedDepartment; set { this.RaiseAndSetIfChanged(ref _selectedDepartment, value); if (_items is null || _items.Count == 0) return; if (value?.Value == null) Items = new ObservableCollection<StaffModel>(_items); else Items = new ObservableCollection<StaffModel>(_items.Where(e => e.JobPosition?.Department == value.Value)); } }
    public ObservableCollection<NamedValue<string>> Departments { get; set; } = [];
    /// <summary>
    /// Hides the base Items: returns the filtered collection once one has been set, otherwise falls
    /// back to base.Items.
    /// </summary>
    public new ObservableCollection<StaffModel> Items { get => _filteredItems ?? base.Items; set => this.RaiseAndSetIfChanged(ref _filteredItems, value); }
    public bool IsEmailConfigured { get => _isEmailConfigured; set => this.RaiseAndSetIfChanged(ref _isEmailConfigured, value); }
    private IAsyncEnumerable<StaffModel> QueryStaffs() => App.GetOrDefault<StaffClient>().All(e => e.OrganizationId = App.Settings.Workspace.Id, e => e.Search = SearchText);
    /// <summary>
    /// With no workspace, sets UxState to NoneMatched and returns false; the tuple only lets that
    /// assignment run inside the expression.
    /// </summary>
    private bool CanQuery(string searchText) => App.Settings.Workspace.Id != default ? true : (UxState = UxState.NoneMatched, false).Item2;
    private void OnStaffsLoaded()
    {
        _items = base.Items.ToList();
        Items = SelectedDepartment?.Value == null ? base.Items : new ObservableCollection<StaffModel>(_items.Where(e => e.JobPosition?.Department == SelectedDepartment.Value));
        // Departments are distinct, non-empty and ordered descending, and one is appended only if
        // its value is not already listed, so repeated loads add no duplicates.
        foreach (var department in _items.Select(e => e.JobPosition!.Department).Distinct().Where(e => !e.IsEmpty()).OrderDescending().Select(e => new NamedValue<string>(e!, e!)).Where(department => Departments.All(e => e.Value != department.Value))) Departments.Add(department);
        OnLoaded?.Invoke(this, EventArgs.Empty);
    }
}
