/*
 * Code-behind for a WPF view that lists a group's enrollments for one campaign and acts on them.
 * The view model comes from the DataContext, and GroupId and CampaignId simply pass through to it.
 * Buttons and context menus open forms (add campaign, Excel import, add enrollment, export,
 * billing dialog). They also patch or delete enrollments through EnrollmentClient and print cards,
 * bulletins and certificates through Paperwork. After a server-side change the handlers call
 * Refresh, which reloads through the view model. LoadServices must run first; until then the ids
 * read as empty and the guarded actions return early.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Academics.WPF.Exports;
using galneTra.Academics.WPF.Exports.Export;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.UI.Desktop.Academics.Schools.Campaigns;
using galneTra.UI.Desktop.Academics.Students.Bulletins;
using galneTra.UI.Desktop.Platform.Data;
using galneTra.UI.Desktop.Platform.Documents;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using Humanizer;
using MaterialDesignThemes.Wpf;
using MaterialForms;
using Microsoft.AspNetCore.JsonPatch;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups;

public partial class GroupEnrolls : IRefresh, IViewFor<GroupEnrollViewModel>
{
    public GroupEnrolls()
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        DataContextChanged += (_, _) =>
        {
            // A DataContext of any other type sets ViewModel to null rather than throwing.
            ViewModel = DataContext as GroupEnrollViewModel;
        };
    }

    /// <summary>
    /// The action is chosen from the view model's LeftActionText: add a campaign, import from
    /// Excel, or otherwise add an enrollment.
    /// </summary>
    private async void OnLeftClick()
    {
        // This branch runs before the empty-id guard, so a campaign can be added while no campaign
        // is selected yet.
        if (ViewModel?.LeftActionText.Equals(R.Add_A_Campaign) ?? false)
        {
            var info = R.Add_your_first_campaign;
            await App.ShowForm(new AddCampaign(default, info), () =>
            {
                // Raised from the form callback so the hosting page can react to the new campaign.
                OnCampaignAdd?.Invoke(this, EventArgs.Empty);
            });

            return;
        }

        if (GroupId.IsEmpty || CampaignId.IsEmpty)
        {
            return;
        }

        if (ViewModel?.LeftActionText == R.Import_From_Excel)
        {
            // The importer is disposed only when the method ends, after the awaited form has
            // closed.
            using var importer = new ImportStudents(CampaignId, GroupId);
            await App.ShowForm(importer, _ =>
            {
                Refresh();
            }, false, false);
        }
        else
        {
            Add_Enroll_OnClick(this, null);
        }
    }

    /// <summary>
    /// Same flow as Add_Enroll_OnClick: open AddEnroll for the current group and campaign, and
    /// refresh only if the form was not cancelled.
    /// </summary>
    private async void OnRightClick()
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        if (GroupId.IsEmpty || CampaignId.IsEmpty)
        {
            return;
        }

        var form = new AddEnroll(GroupId, CampaignId);
        await App.ShowForm(form, args =>
        {
            if (args.IsCancelled)
            {
                return;
            }

            Refresh();
        });
    }

    public event EventHandler? SelectionChanged;

    public event EventHandler? OnCampaignAdd;

    /// <summary>
    /// With no view model the getter returns Id.Empty and the setter silently drops the value, so
    /// ids set before LoadServices are lost.
    /// </summary>
    public Id GroupId
    {
        get => ViewModel?.GroupId ?? Id.Empty;
        set
        {
            if (ViewModel != null)
            {
                ViewModel.GroupId = value;
            }
        }
    }

    public Id CampaignId
    {
        get => ViewModel?.CampaignId ?? Id.Empty;
        set
        {
            if (ViewModel != null)
            {
                ViewModel.CampaignId = value;
            }
        }
    }

    /// <summary>
    /// A double-click anywhere on the list reloads it.
    /// </summary>
    private void GroupEnroll_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        Refresh();
    }

    private void GroupEnroll_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (sender is not ListBox { SelectedValue: not null } list)
        {
            return;
        }

        // The event's sender is the selected value as a string, not the ListBox, so subscribers
        // must read it that way.
        SelectionChanged?.Invoke(list.SelectedValue.ToString(), e);
    }

    private async void Add_Enroll_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        if (GroupId.IsEmpty || CampaignId.IsEmpty)
        {
            return;
        }

        var form = new AddEnroll(GroupId, CampaignId);
        await App.ShowForm(form, args =>
        {
            if (args.IsCancelled)
            {
                return;
            }

            Refresh();
        });
    }

    private async void Print_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        // Waiting enrollments are excluded and the rest are sorted by name; with no view model the
        // list is empty and the export has no rows.
        var enrollments = ViewModel?.Items
            .Where(e => e.Status != EnrollmentStatus.Waiting)
            .OrderBy(e => e.FullName).ToList() ?? [];
        // NoThrow keeps the click from throwing when the group lookup fails; without a group
        // the click does nothing.
        var group = await App.Get<GroupClient>().ByIdAsync(GroupId).NoThrow();
        if (group == null)
        {
            return;
        }

        await App.ShowForm(new ExportTo(exporter =>
        {
            exporter.Named(string.Format(R.Students_Enrolled_in__0_, group.FullName))
                .WithData(async x => x.Add(await App.Get<SchoolClient>().ByIdAsync(App.Settings!.Workspace.SchoolId)))
                .Add<EnrollmentModel>(async v =>
                {
                    v.Titled(R.Enrollments).SubTitled(group.FullName)
                        .WithMax(enrollments.Count())
                        .From(() => enrollments.ToAsyncEnumerable())
                        .Map(s =>
                        {
                            // The number column is the row's position in the sorted list plus one,
                            // so the first student prints as 1; IndexOf searches the list for
                            // every row.
                            s
                                .Property(R.NumberSymbol, e => enrollments.IndexOf(e) + 1)
                                .Property(R.StudentNumber, e => e.Number)
                                .Property(Lang.FullName, e => e.FullName);
                        });
                });
        }), (Action?)null, false);
    }

    private async void Print_students_cards_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        // The id is read once before the await, so the lookup and the printed cards use the same
        // group.
        var groupId = GroupId;
        // Only Accepted enrollments get cards, unlike the list export, which keeps every status
        // except Waiting.
        var enrollments = ViewModel?.Items
            .Where(c => c.Status == EnrollmentStatus.Accepted).ToList() ?? [];
        var group = await App.Get<GroupClient>().ByIdAsync(groupId).NoThrow();
        if (group == null)
        {
            return;
        }
        // One call prints every card, titled with the label and the group name.
        await Paperwork.PrintStudentCard($"{R.Print_ID_Card} - {group.FullName}",
            enrollments.Select(e => e.StudentId).ToArray());
    }

    private async void Cancel_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        // Walks from the clicked MenuItem to its ContextMenu, then to the row element it was
        // opened on, whose DataContext is the enrollment. A different element type at any step
        // throws on the cast, and the null check covers only an empty DataContext.
        var item = (EnrollmentModel)((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
        if (item == null)
        {
            return;
        }

        // The delete result is shown to the user, and the list reloads whatever the outcome.
        await MessagingHandler.ShowResult(App.Get<EnrollmentClient>().DeleteByIdAsync(item.Id));

        Refresh();
    }

    private async void Failed_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        var item = (EnrollmentModel)((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
        if (item == null)
        {
            return;
        }

        // The JSON patch replaces only Status, leaving the other fields of the enrollment
        // unchanged.
        await MessagingHandler.ShowResult(App.ShowResult(() =>
        {
            var client = App.GetOrDefault<EnrollmentClient>();
            return client.PatchAsync(item.Id, update => { update.Replace(v => v.Status, EnrollmentStatus.Failed); });
        }));

        Refresh();
    }

    private async void Accepted_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        var item = (EnrollmentModel)((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
        if (item == null)
        {
            return;
        }

        // Same as Failed_OnClick except that the status written is Accepted.
        await MessagingHandler.ShowResult(App.ShowResult(() =>
        {
            var client = App.GetOrDefault<EnrollmentClient>();
            return client.PatchAsync(item.Id, update => { update.Replace(v => v.Status, EnrollmentStatus.Accepted); });
        }));

        Refresh();
    }

    private async void Change_Billing_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        var item = (EnrollmentModel)((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
        if (item == null)
        {
            return;
        }

        // Plans are queried by the enrollment's own group and campaign, not by the ids this
        // control holds.
        var paymentPlans = await App.GetOrDefault<GroupPaymentPlanClient>().Query(x =>
        {
            x.GroupId = item.GroupId;
            x.CampaignId = item.CampaignId;
        }).ToListAsync();

        // The current plan is matched by PlanId; no match leaves it null, and the selection then
        // defaults to None.
        var paymentPlan = paymentPlans.FirstOrDefault(b => b.Id == item.PlanId);
        var dialog = new MaterialDialog
        {
            Title = string.Format(R.Change__0__Billing, item.FullName.Titleize()),
            Form = new MaterialForm
            {
                new SelectionSchema
                {
                    // The choices are None followed by the plan names. Union drops repeated names,
                    // so two plans sharing a name appear once.
                    Name = R.Bill,
                    IsEditable = false,
                    IconKind = (PackIconKind)2287,
                    Items = new ObservableCollection<object>(new List<string> { Lang.None }
                        .Union(paymentPlans.Select(b => b.PaymentPlan.Name))),
                    Value = paymentPlan?.PaymentPlan.Name ?? Lang.None
                }
            }
        };

        await App.ShowForm(dialog, null, R.OK, async form =>
        {
            await App.ShowResult(() =>
            {
                var client = App.GetOrDefault<EnrollmentClient>();
                return client.PatchAsync(item.Id,
                    (Action<JsonPatchDocument<EnrollmentUpdateForm>>)(update =>
                    {
                        // The chosen name is mapped back to the first plan with that name.
                        // Choosing None finds no plan, so PlanId is written as null and the
                        // billing is cleared.
                        update.Replace(v => v.PlanId,
                            paymentPlans.FirstOrDefault(model => model.PaymentPlan.Name == form.GetValuesList()?.FirstOrDefault()?.ToString())?.Id);
                    }));
            });

            // The refresh happens only inside the OK callback, so cancelling the dialog changes
            // nothing.
            Refresh();
        }, R.CANCEL);
    }

    private async void Print_Student_Card_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        // Here the enrollment is the DataContext of the parent MenuItem of a submenu, not of a
        // ContextMenu target; any other context makes the click do nothing.
        if (((MenuItem)((MenuItem)sender).Parent).DataContext is not EnrollmentModel enrollment)
        {
            return;
        }

        // App.Run loads the full student first, because the card needs the account's full name.
        App.Run(() => App.Get<StudentClient>().ByIdAsync(enrollment.StudentId), async student => { await Paperwork.PrintStudentCard(student.Account.FullName, student.Id); });
    }

    private async void Print_Bulletins_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        // The enrolled students are queried from the server by the view model's ids, which are
        // null when there is no view model.
        var students = await App.Get<GroupClient>()
            .Enrolled(e =>
            {
                e.GroupId = ViewModel?.GroupId;
                e.CampaignId = ViewModel?.CampaignId;
            }).ToListAsync();
        await App.ShowForm(new AddBulletin(students));
    }

    private async void Print_Bulletin_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        if (((MenuItem)((MenuItem)sender).Parent).DataContext is not EnrollmentModel enrollment)
        {
            return;
        }

        // The single enrollment is wrapped in a one-item collection so the same bulletin form
        // serves one student or the whole group.
        await App.ShowForm(new AddBulletin([enrollment]));
    }

    private async void Attribute_CertificateOfCompletion_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        if (((MenuItem)((MenuItem)sender).Parent).DataContext is not EnrollmentModel enrollment)
        {
            return;
        }

        // The enrollment is converted to EnrollmentLevel, and the with-expression yields a copy
        // carrying the fetched student. The other certificate handlers below repeat this pattern
        // with a different Paperwork method.
        App.Run(() => App.Get<StudentClient>().ByIdAsync(enrollment.StudentId),
            async student =>
            {
                await Paperwork.PrintCertificateOfCompletion(((EnrollmentLevel)enrollment) with { Student = student });
            });
    }

    private async void Attribute_CertificateOfAttendance_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        if (((MenuItem)((MenuItem)sender).Parent).DataContext is not EnrollmentModel enrollment)
        {
            return;
        }

        App.Run(() => App.Get<StudentClient>().ByIdAsync(enrollment.StudentId),
            async student =>
            {
                await Paperwork.PrintCertificateOfAttendance(((EnrollmentLevel)enrollment) with { Student = student });
            });
    }

    private async void Attribute_CertificateOfAllFeesPaid_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        if (((MenuItem)((MenuItem)sender).Parent).DataContext is not EnrollmentModel enrollment)
        {
            return;
        }

        App.Run(() => App.Get<StudentClient>().ByIdAsync(enrollment.StudentId),
            async student =>
            {
                await Paperwork.PrintCertificateOfAllFeesPaid(((EnrollmentLevel)enrollment) with { Student = student });
            });
    }

    private async void Attribute_TuitionReminder_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        if (((MenuItem)((MenuItem)sender).Parent).DataContext is not EnrollmentModel enrollment)
        {
            return;
        }

        App.Run(() => App.Get<StudentClient>().ByIdAsync(enrollment.StudentId),
            async student =>
            {
                await Paperwork.PrintTuitionReminder(((EnrollmentLevel)enrollment) with { Student = student });
            });
    }

    private async void Attribute_CertificateOfDeregistration_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick<GroupEnrolls>(this);
        if (((MenuItem)((MenuItem)sender).Parent).DataContext is not EnrollmentModel enrollment)
        {
            return;
        }

        App.Run(() => App.Get<StudentClient>().ByIdAsync(enrollment.StudentId),
            async student =>
            {
                await Paperwork.PrintCertificateOfDeregistration(((EnrollmentLevel)enrollment) with { Student = student });
            });
    }

    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    public void LoadServices()
    {
        // Setting DataContext raises DataContextChanged, which is what assigns ViewModel; the
        // GroupClient and CampaignClient come from the app.
        DataContext = new GroupEnrollViewModel(App.Get<GroupClient>(), App.Get<CampaignClient>());
    }

    public void Refresh()
    {
        // Does nothing while no view model is loaded.
        ViewModel?.Refresh();
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // The cast throws if a value of another type is assigned through IViewFor; null passes
        // through.
        set => ViewModel = (GroupEnrollViewModel)value;
    }

    /// <summary>
    /// Backing store for ViewModel, so it can be bound in XAML; it defaults to null.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel),
            typeof(GroupEnrollViewModel),
            typeof(GroupEnrolls),
            new PropertyMetadata(null));

    public GroupEnrollViewModel? ViewModel
    {
        get => (GroupEnrollViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
