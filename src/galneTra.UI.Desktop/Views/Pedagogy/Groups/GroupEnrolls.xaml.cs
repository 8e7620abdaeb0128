/*
 * Code-behind for a class-enrolment list that wraps a GroupEnrollViewModel. The view model arrives
 * through DataContext, and the GroupId and CampaignId properties pass straight through to it.
 * Toolbar buttons and per-row context menus call the enrollment, group, student and billing-plan
 * clients, then show forms, run the shared printing helpers or export the list. After a change on
 * the server, handlers call Refresh so the view model reloads its items. Without a view model, the
 * IDs read as empty and every action that needs them returns early.
 */
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Platform.ViewModels.Admissions.Enrollments.ViewModels;
using galneTra.Platform.ViewModels.Branches.Campuses.ViewModels;
using galneTra.Platform.ViewModels.Branches.Campuses.ViewModels.Enums;
using galneTra.Platform.ViewModels.Branches.Schedulings.ViewModels;
using galneTra.Platform.WPF.Export;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.ViewModels.Enums;
using galneTra.UI.Desktop.Views.Data;
using galneTra.UI.Desktop.Views.Pedagogy.Bulletins;
using galneTra.UI.Desktop.Views.Pedagogy.Schedulings;
using MaterialForms;
using Microsoft.AspNetCore.JsonPatch;
using MScheduling = galneTra.Platform.ViewModels.Branches.Campuses.ViewModels.Enums.Scheduling;

namespace galneTra.UI.Desktop.Views.Pedagogy.Groups;

/// <summary>
/// Interaction logic for GroupEnrolls.xaml
/// </summary>
public partial class GroupEnrolls : IViewFor<GroupEnrollViewModel>, IRefresh
{
    /// <summary>
    /// Holds the view model as a dependency property so bindings in the markup can observe it.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register("ViewModel", typeof(GroupEnrollViewModel), typeof(GroupEnrolls),
            new PropertyMetadata(null));

    public GroupEnrolls()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        // Setting DataContext, for example in LoadServices, is the only place the typed ViewModel
        // is assigned. A DataContext of another type sets it to null.
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as GroupEnrollViewModel;

        };
    }

    public event EventHandler? SelectionChanged;
    public event EventHandler? OnCampaignAdd;

    /// <summary>
    /// Picks a branch by comparing the view model's localized ActionText. "Add a campaign" opens
    /// the campaign form with an empty Id, "Import from Excel" opens the importer, and any other
    /// text falls through to adding a single enrollment.
    /// </summary>
    private async void GroupEnroll_OnAction()
    {
        if (ViewModel?.ActionText.Equals(Lang.Add_A_Campaign) ?? false)
        {
            var firstCampaign = Lang.Add_your_first_campaign;
            var groupId = default(Id);
            // OnCampaignAdd is raised from the form's callback, so listeners hear of it only after
            // the form reports back.
            await App.ShowForm(new AddCampaign(groupId, firstCampaign),
                () => { OnCampaignAdd?.Invoke(this, EventArgs.Empty); });
        }
        else
        {
            if (GroupId.IsEmpty) return;
            if (CampaignId.IsEmpty) return;

            if (ViewModel?.ActionText == Lang.Import_From_Excel)
                using (var importer = new ImportStudents(CampaignId, GroupId))
                {
                    await App.ShowForm(importer, _ => { Refresh(); }, false);
                }
            else Add_Enroll_OnClick(this, null);
        }
    }

    /// <summary>
    /// Reads Id.Empty and ignores writes while no view model is attached, so callers must set it
    /// after LoadServices.
    /// </summary>
    public Id GroupId
    {
        get => ViewModel?.GroupId ?? Id.Empty;
        set
        {
            if (ViewModel != null) ViewModel.GroupId = value;
        }
    }

    public Id CampaignId
    {
        get => ViewModel?.CampaignId ?? Id.Empty;
        set
        {
            if (ViewModel != null) ViewModel.CampaignId = value;
        }
    }

    private void GroupEnroll_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        Refresh();
    }

    private void GroupEnroll_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var list = sender as ListBox;
        if (list?.SelectedValue == null) return;
        // The sender passed to listeners is the selected value as a string, not the list box.
        SelectionChanged?.Invoke(list.SelectedValue.ToString(), e);
    }

    private async void Add_Enroll_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // Both IDs are needed because the new enrollment is tied to one group in one campaign.
        if (GroupId.IsEmpty || CampaignId.IsEmpty) return;

        await App.ShowForm(new AddEnroll(GroupId, CampaignId), args =>
        {
            // A cancelled form leaves the list as it was. Only a completed one triggers a reload.
            if (args.IsCancelled) return;
            Refresh();
        });
    }

    private async void Print_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        // Rejected enrollments are left out and the rest are sorted by name. The row number comes
        // from this order, so the alphabetically first student gets 1.
        var enrollments = ViewModel?.Items.Where(e => e.Status != EnrollmentStatus.Rejected).OrderBy(e => e.FullName)
            .ToList() ?? [];

        // The group is read only to build the export title and subtitle.
        var group = await App.Get<GroupClient>().ByIdAsync(GroupId).NoThrow();
        if (group == null) return;
        await App.ShowForm(new ExportTo(exporter =>
        {
            exporter.Named(string.Format(Lang.Students_Enrolled_in__0_, group.FullName))
                .WithData(async e =>
                {
                    // The school record is loaded lazily, when the exporter asks for extra data.
                    var school = await App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId);
                    e.Add(school);
                })
                .Add<EnrollmentModel>(e => e.Titled(Lang.Enrollments).SubTitled(group.FullName).WithMax(enrollments.Count)
                    .From(() => enrollments.ToAsyncEnumerable()).Map(s =>
                    {
                        // With three students [Ana, Ben, Cy], Ben's IndexOf is 1, so his number
                        // column shows 2.
                        s.Property<int>(Lang.NumberSymbol, e => enrollments.IndexOf(e) + 1);
                        s.Property<string>(Lang.StudentNumber, e => e.Number);
                        s.Property<string>(Lang.FullName, e => e.FullName);
                    }));
        }), (Action?)null, false);
    }

    private async void Print_students_cards_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        // The group ID and filtered list are copied before the progress task starts, so changes to
        // the view model during printing do not affect the batch.
        var groupId = GroupId;
        IEnumerable<EnrollmentModel> items = ViewModel?.Items ?? new List<EnrollmentModel>();
        var enrollments = items.Where(c => c.Status != EnrollmentStatus.Rejected).ToList();
        App.ShowProgress(async controller =>
        {
            try
            {
                var group = await App.Get<GroupClient>().ByIdAsync(groupId);
                // Progress text is posted to the UI thread without awaiting, so each update is
                // queued while fetching continues.
                Dispatcher.InvokeAsync(() => controller.Message = string.Format(Lang.Gathering__0__data____,
                    group.FullName));
                var students = new List<StudentModel>();
                // Students are fetched one at a time in list order, and each fetch updates the
                // message with that student's name.
                foreach (var enrollment in enrollments)
                {
                    Dispatcher.InvokeAsync(() => controller.Message = string.Format(Lang.Gathering__0__data____,
                        enrollment.FullName));
                    var student = await App.Get<StudentClient>().ByIdAsync(enrollment.StudentId);
                    students.Add(student);
                }

                await Paperwork.PrintStudentCard(Lang.Print_ID_Card + " - " + group.FullName, students);

                App.ShowToast(Lang.Students_cards_have_been_generated_successfully_);
            }
            catch (Error error)
            {
                await App.ShowError(error);
            }
            catch (Exception e)
            {
                Loggy.Log(e);
                await App.ShowError(Lang
                    .We_couldn_t_print_student_ID_this_time__please_try_again_);
            }

            App.CloseForm(this);
        }, null, Lang.Printing_students_cards___, null, null, showCancel: false, totalItems: enrollments.Count);
    }

    private async void Cancel_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // A context-menu item's sender has the ContextMenu as its Parent. Its PlacementTarget is
        // the row that was right-clicked, and that row's DataContext is the enrollment.
        var vm = ((FrameworkElement)((ContextMenu)((FrameworkElement)(MenuItem)sender).Parent).PlacementTarget)
            .DataContext as EnrollmentModel;
        if (vm == null) return;
        // Deletes the enrollment on the server instead of changing its status, then reloads.
        await App.Get<EnrollmentClient>().DeleteByIdAsync(vm.Id);
        Refresh();
    }

    private async void Failed_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        var item = ((FrameworkElement)((ContextMenu)((FrameworkElement)(MenuItem)sender).Parent).PlacementTarget)
            .DataContext as EnrollmentModel;
        if (item == null) return;
        await App.ShowResult(() => App.GetOrDefault<EnrollmentClient>().PatchAsync(item.Id, update =>
        {
            // A JSON patch changes only Status to Left, leaving the record's other fields
            // untouched.
            update.Replace(v => v.Status, EnrollmentStatus.Left);
        }));
        Refresh();
    }

    private async void Accepted_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        var item = ((FrameworkElement)((ContextMenu)((FrameworkElement)(MenuItem)sender).Parent).PlacementTarget)
            .DataContext as EnrollmentModel;
        if (item == null) return;
        // Same patch pattern as the Left action, but it sets Status to Accepted. ShowResult
        // reports the outcome before the list reloads.
        await App.ShowResult(() => App.GetOrDefault<EnrollmentClient>().PatchAsync(item.Id, update =>
        {
            update.Replace(v => v.Status, EnrollmentStatus.Accepted);
        }));
        Refresh();
    }

    private async void Change_Billing_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        var item = ((FrameworkElement)((ContextMenu)((FrameworkElement)(MenuItem)sender).Parent).PlacementTarget)
            .DataContext as EnrollmentModel;
        if (item == null) return;

        // Fetches the billing plans defined for this enrollment's group and campaign. The query
        // callbacks fill in the filter values.
        var invoices = await App.GetOrDefault<BillingPlanClient>()
            .Query(e => e.GroupId = item.GroupId, e => e.CampaignId = item.CampaignId).ToListAsync();
        // Finds the enrollment's current plan so the dialog opens with its name pre-selected. If
        // there is no match, the dialog starts on "None".
        var invoice = invoices.FirstOrDefault(b => b.Id == item.PlanId);
        var items = new MaterialDialog { Title = string.Format(Lang.Change__0__Billing, item.FullName.Titleize()) };
        items.Form = new MaterialForm
        {
            new SelectionSchema
            {
                Name = Lang.Bill,
                IsEditable = false,
                IconKind = (PackIconKind)2263,
                Items = new ObservableCollection<object>(new List<string> { Lang.None }.Union(invoices.Select(b => b.Name))),
                Value = invoice?.Name ?? Lang.None
            }
        };
        await App.ShowForm(items, null, Lang.OK, async form =>
        {
            await App.ShowResult(async () =>
            {
                await App.GetOrDefault<EnrollmentClient>()
                    .PatchAsync(item.Id, update =>
                    {
                        // The chosen name is mapped back to the first plan with that name. "None"
                        // usually matches no plan, which gives a null Id and clears the
                        // enrollment's billing plan.
                        update.Replace(v => v.PlanId, invoices.FirstOrDefault(model => model.Name == form.GetValuesList()?.FirstOrDefault()?.ToString())?.Id);
                    });
            });
            Refresh();
        }, Lang.CANCEL);
    }

    private async void Print_Student_Card_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // Here the sender is a submenu item, so its Parent is the outer MenuItem, whose
        // DataContext holds the row's enrollment.
        var enrollment = ((FrameworkElement)(MenuItem)((MenuItem)sender).Parent).DataContext as EnrollmentModel;
        if (enrollment == null) return;

        // The full student record is loaded first because the card needs account details the
        // enrollment row does not hold.
        App.Run(async () => await App.Get<StudentClient>().ByIdAsync(enrollment.StudentId), async student =>
        {
            await Paperwork.PrintStudentCard(student.Account.FullName, [student]);
        });
    }

    private async void Print_Bulletins_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // Instead of the items shown on screen, this asks the server for the enrolled list of the
        // current group and campaign, and does not filter out rejected rows.
        var enrollments = await App.Get<GroupClient>().Enrolled(ViewModel?.GroupId, ViewModel?.CampaignId)
            .ToListAsync();

        await App.ShowForm(new AddBulletin(enrollments));
    }

    private async void Print_Bulletin_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        var enrollment = ((FrameworkElement)(MenuItem)((MenuItem)sender).Parent).DataContext as EnrollmentModel;
        if (enrollment == null) return;
        // Uses the same report-card form as the whole-class action, with a one-item list.
        await App.ShowForm(new AddBulletin([enrollment]));
    }

    private async void Attribute_CertificateOfCompletion_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        var enrollment = ((FrameworkElement)(MenuItem)((MenuItem)sender).Parent).DataContext as EnrollmentModel;
        if (enrollment == null) return;

        App.Run(async () => await App.Get<StudentClient>().ByIdAsync(enrollment.StudentId), async student =>
        {
            // The with-expression makes a copy of the record with the loaded student attached, so
            // the enrollment in the list is not changed.
            await Paperwork.PrintCertificateOfCompletion(enrollment with { Student = student });
        });
    }

    private async void Attribute_CertificateOfAttendance_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        var enrollment = ((FrameworkElement)(MenuItem)((MenuItem)sender).Parent).DataContext as EnrollmentModel;
        if (enrollment == null) return;

        App.Run(async () => await App.Get<StudentClient>().ByIdAsync(enrollment.StudentId), async student =>
        {
            await Paperwork.PrintCertificateOfAttendance(enrollment with { Student = student });
        });
    }

    private async void Attribute_CertificateOfAllFeesPaid_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        var enrollment = ((FrameworkElement)(MenuItem)((MenuItem)sender).Parent).DataContext as EnrollmentModel;
        if (enrollment == null) return;

        App.Run(async () => await App.Get<StudentClient>().ByIdAsync(enrollment.StudentId), async student =>
        {
            await Paperwork.PrintCertificateOfAllFeesPaid(enrollment with { Student = student });
        });
    }

    private async void Attribute_TuitionReminder_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        var enrollment = ((FrameworkElement)(MenuItem)((MenuItem)sender).Parent).DataContext as EnrollmentModel;
        if (enrollment == null) return;

        App.Run(async () => await App.Get<StudentClient>().ByIdAsync(enrollment.StudentId), async student =>
        {
            await Paperwork.PrintTuitionReminder(enrollment with { Student = student });
        });
    }

    private async void Attribute_CertificateOfDeregistration_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        var enrollment = ((FrameworkElement)(MenuItem)((MenuItem)sender).Parent).DataContext as EnrollmentModel;
        if (enrollment == null) return;

        App.Run(async () => await App.Get<StudentClient>().ByIdAsync(enrollment.StudentId), async student =>
        {
            await Paperwork.PrintCertificateOfDeregistration(enrollment with { Student = student });
        });
    }

    public void LoadServices()
    {
        // Assigning DataContext goes through the DataContextChanged handler, which is what sets
        // ViewModel.
        DataContext = new GroupEnrollViewModel(App.Get<GroupClient>(), App.Get<CampaignClient>());
    }

    public void Refresh()
    {
        // Does nothing when no view model is attached.
        ViewModel?.Refresh();
    }

    /// <summary>
    /// Non-generic interface access shares the dependency property. The cast throws if given an
    /// object of another type.
    /// </summary>
    object? IViewFor.ViewModel { get => ViewModel; set => ViewModel = (GroupEnrollViewModel?)value; }
    public GroupEnrollViewModel? ViewModel
    {
        get => (GroupEnrollViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
