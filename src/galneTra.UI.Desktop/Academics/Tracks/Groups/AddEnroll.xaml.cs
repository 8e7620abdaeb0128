/*
 * Enrollment dialog that enrolls one or more students into a group for a given campaign. The
 * constructor wires the student picker right away, then loads data asynchronously: it checks that
 * the campaign exists and that its registration window covers the current time, loads the group,
 * and closes with an error if any check fails. If all checks pass, it fills the form with the next
 * enrollment number, the group's payment plans (with a placeholder at the top) and the group's
 * courses. Ticked course checkboxes collect ids in `_courses`, and `Executed` reads these, the
 * form and `_group` to create one enrollment per selected student after a confirmation prompt.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Studies;
using Humanizer;
using galneTra.Academics.Reporting;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups;

/// <summary>
/// Interaction logic for AddEnroll.xaml
/// </summary>
[INotifyPropertyChanged]
public partial class AddEnroll
{
    /// <summary>
    /// Ids of the courses whose checkboxes are ticked, added on check and removed on uncheck by
    /// `AddItem_OnClick`.
    /// </summary>
    private readonly List<Id> _courses = [];
    /// <summary>
    /// Stays null until the async load in the constructor assigns it; `Executed` reads its `Name`.
    /// </summary>
    private GroupModel _group = null!;

    /// <summary>
    /// Shared with the student picker as its selection, so picker changes raise `CollectionChanged`
    /// here.
    /// </summary>
    [ObservableProperty] private ObservableCollection<SearchModel> _selectedStudents = [];

    public AddEnroll(Id groupId, Id campaignId)
    {
        InitializeComponent();
        WpfLogger.TrackPageView<AddEnroll>(this);
        Title = Lang.Enrollment;
        Description = R.Enrollment_Description;

        // Queued on the dispatcher, so the constructor returns and the picker setup below runs
        // before any of these loads finish.
        Dispatcher.InvokeAsync(async () =>
        {
            try
            {
                var campaign = await App
                    .Get<CampaignClient>()
                    .ByIdAsync(campaignId)
                    .NoThrow();

                // A campaign equal to default closes the dialog before the error is shown, so
                // nothing else loads.
                if (campaign == default)
                {
                    App.CloseForm(this);
                    await App.ShowError(R.AddEnroll_Academic_campaign_not_found);
                    return;
                }

                // A null StartOn falls back to now, which does not compare as later than now, so a
                // campaign with no start date counts as already open.
                if ((campaign.StartOn ?? DateTime.Now) > DateTime.Now)
                {
                    App.CloseForm(this);
                    await App.ShowError(string.Format(R.AddEnroll_The_period_of_registration_for__0__begins_on__1__,
                        campaign.Name, campaign.StartOn.ToShortDate()));
                    return;
                }

                // Likewise, a null EndsOn counts as never ended.
                if ((campaign.EndsOn ?? DateTime.Now) < DateTime.Now)
                {
                    App.CloseForm(this);
                    await App.ShowError(string.Format(
                        R.AddEnroll_The_period_of_registration_for__0__have_ended,
                        campaign.Name));

                    return;
                }

                var group = await App.Get<GroupClient>()
                    .ByIdAsync(groupId)
                    .NoThrow();

                _group = group;

                if (_group == default)
                {
                    App.CloseForm(this);
                    await App.ShowError(R.Group + " " + Lang.Not_Found.ToLower());
                    return;
                }

                // Prefilled for the single-student case; with several students each enrollment is
                // sent with no number.
                var nextNumber = await App.Get<EnrollmentClient>().NextNumberAsync();

                _form.DataContext = new EnrollmentCreateForm
                {
                    GroupId = groupId,
                    CampaignId = campaignId,
                    Number = nextNumber
                };

                App.Run(_invoice, () => App.Get<GroupPaymentPlanClient>()
                        .Query(filter => filter.CampaignId = campaignId,
                            filter => filter.GroupId = groupId), null, null, null,
                    plans =>
                    {
                        // This cast relies on `App.Run` having filled the list with an
                        // ObservableCollection.
                        var source = (ObservableCollection<GroupPaymentPlanModel>)_invoice.ItemsSource;
                        // The placeholder plan goes at index 0 and is selected, so the list opens
                        // on it rather than on a real plan.
                        source.Insert(0,
                            new GroupPaymentPlanModel { PaymentPlan = new PaymentPlanModel { Name = R.AddEnroll_None } });

                        _invoice.SelectedIndex = 0;
                    }, null);

                App.Run(_items, () => App.Get<CourseClient>().Query(true, false, true,
                        filter => filter.GroupId = groupId), null, null, null,
                    _ =>
                    {
                        // The course row is sized to fit only when at least one course was loaded.
                        if (_items.Items.Count > 0) _row_1.Height = GridLength.Auto;
                    }, null);
            }
            catch (Exception exception)
            {
                await App.ShowError(exception, true);
            }
        });


        _students.SelectedItems = SelectedStudents;
        _students.Source = App.Get<StudentClient>();
        _students.Filter = v =>
        {
            // Each search returns at most 3 students from the current account's organization.
            v.WithTake(3).WithOrganization(App.Settings.Workspace.Account.OrganizationId);
            // The ids already chosen are passed with every query, so the filter is rebuilt from
            // the live selection each time.
            v.Ids = SelectedStudents.Select(static e => e.Id).ToArray();
            v.Set(true, "not_enrolled");
        };

        SelectedStudents.CollectionChanged += (_, _) =>
        {
            // With more than one student the number field is hidden (its space is kept), matching
            // `Executed`, which then sends no number.
            _number.Visibility = _selectedStudents.Count > 1 ? Visibility.Hidden : Visibility.Visible;
        };
    }

    protected override void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        WpfLogger.TrackClick<AddEnroll>(this, nameof(Executed));
        var form = (EnrollmentCreateForm)_form.DataContext;

        // The UI culture is set before Humanizer runs, so `ToQuantity` writes the count in words
        // (for example 2 gives "two students") in the resource language.
        System.Globalization.CultureInfo.CurrentUICulture = R.Culture;
        App.Ask(
            $"{R.AddEnroll_Are_you_sure_to_enroll_} {R.Student.ToLower().ToQuantity(SelectedStudents.Count, ShowQuantityAs.Words)} {Lang.To.ToLower()} {_group.Name} {R._QuestionMarq}",
            null,
            R.Enroll.ToUpper(),
            async () =>
            {
                // Saved so the button label can be restored in `finally`, whatever the outcome.
                var existingExecuteText = ExecuteText;
                try
                {
                    UxState = UxState.Form;
                    ExecuteText = R.Saving___;

                    // Built once, and the same collection is given to every student's enrollment
                    // form.
                    var selectedCourses = _courses.Select(course =>
                        new CourseCreateForm
                        {
                            Id = course
                        }).ToObservableCollection();

                    // Students are added one at a time; if one call throws, the enrollments
                    // already added stay, the error is shown and the dialog stays open.
                    foreach (var student in SelectedStudents)
                    {
                        var enrollmentForm = new EnrollmentCreateForm
                        {
                            StudentId = student.Id,
                            GroupId = form.GroupId,
                            CampaignId = form.CampaignId,
                            PlanId = form.PlanId,
                            Courses = selectedCourses,
                            Number = SelectedStudents.Count > 1 ? null : form.Number
                        };

                        await App.Get<EnrollmentClient>().AddAsync(enrollmentForm);
                        App.ShowSuccess(string.Format(R.__0__is_enrolled_to__1__successfully_, student.Title,
                            _group.Name));
                    }

                    // Reached only after every student's enrollment call has returned.
                    Close(this);
                }
                catch (Exception e)
                {
                    await App.ShowError(e, true);
                }
                finally
                {
                    UxState = UxState.Default;
                    ExecuteText = existingExecuteText;
                }
            },
            null,
            null);
    }

    #region UI Events

    private void AddItem_OnClick(object sender, RoutedEventArgs e)
    {
        // Only checkbox senders are handled; the checkbox's DataContext must be a CourseModel.
        if (sender is not CheckBox checkbox) return;
        var course = ((CourseModel)checkbox.DataContext).Id;
        // A null (indeterminate) state is treated like unchecked and removes the id.
        if (checkbox.IsChecked == true)
            _courses.Add(course);
        else
            _courses.Remove(course);
    }

    #endregion
}
