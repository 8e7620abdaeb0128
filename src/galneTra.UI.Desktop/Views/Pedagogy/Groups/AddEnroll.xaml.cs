/*
 * Sets up an enrollment form for one group and campaign. It checks the campaign's enrollment
 * window and then fills three lists (eligible students, billing plans and the group's courses)
 * through App.Run. The callback that loads the students creates the CreateEnrollmentForm held in
 * _form.DataContext, and Executed reads that object back, so saving depends on that callback
 * having run. Course checkboxes keep _courses up to date. Those ids are copied into the form only
 * after the user confirms, just before Save.
 */
using galneTra.App.Sdk;
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Studies.Courses;
using galneTra.UI.Desktop.Components.Base;
using MahApps.Metro.IconPacks;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Pedagogy.Groups
{
    public partial class AddEnroll : FormBase<AddEnroll>
    {
        public AddEnroll(Id groupId, Id campaignId)
        {
            _groupId = groupId;
            InitializeComponent();
            Tracky.TrackPageView(this);
            // Loading runs on the dispatcher so the constructor can return at once. Any exception
            // thrown here is caught below and shown instead of escaping.
            Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    Title = Platform.Geo.Standard.Lang.Enrollment;
                    var campaign = await App.Get<CampaignClient>().ByIdAsync(campaignId);
                    // Each failed check closes the form first, shows its message and then returns,
                    // so no lists are loaded.
                    if (campaign is null)
                    {
                        App.CloseForm(this);
                        await App.ShowError(Platform.Geo.Standard.Lang.AddEnroll_Academic_campaign_not_found);
                        return;
                    }
                    // A campaign whose EnrollmentStart is tomorrow stops here, and its start date
                    // appears in the message. A campaign whose EnrollmentEnd has already passed
                    // stops at the next check.
                    if (campaign.EnrollmentStart > DateTime.Now)
                    {
                        App.CloseForm(this);
                        await App.ShowError(string.Format(Platform.Geo.Standard.Lang.AddEnroll_The_period_of_registration_for__0__begins_on__1__, campaign.Name, campaign.EnrollmentStart.ToShortDate()));
                        return;
                    }
                    if (campaign.EnrollmentEnd < DateTime.Now)
                    {
                        App.CloseForm(this);
                        await App.ShowError(string.Format(Platform.Geo.Standard.Lang.AddEnroll_The_period_of_registration_for__0__have_ended, campaign.Name));
                        return;
                    }
                    // This callback builds the form model. It preselects the first eligible
                    // student, or Id.Empty if there is none, reserves the next enrollment number
                    // and sets PlanId to Id.Empty.
                    App.Run(_student, () => App.Get<EnrollmentClient>().Eligible(groupId, campaignId), notFoundAction: async () =>
                    {
                        // With no eligible students, the form is closed and an error is shown.
                        if (_student.Items.Count == 0)
                        {
                            SubTitle = Platform.Geo.Standard.Lang.No_qualified_student_found;
                            App.CloseForm(this);
                            await App.ShowError(Platform.Geo.Standard.Lang.No_qualified_student_found);
                        }
                        _form.DataContext = new CreateEnrollmentForm
                        {
                            StudentId = _student.Items.Cast<Platform.Models.Shared.SearchModel>().FirstOrDefault()?.Id ?? Id.Empty,
                            Number = await App.Get<EnrollmentClient>().NextNumberAsync(),
                            GroupId = groupId,
                            CampaignId = campaignId,
                            PlanId = Id.Empty
                        };
                    });
                    // The extra collection carries a "None" plan whose Id is Id.Empty, which
                    // matches the PlanId default set above.
                    App.Run(_invoice, () => App.Get<BillingPlanClient>().Query(q => q.CampaignId = campaignId,
                        q => q.GroupId = groupId),
                        new ObservableCollection<BillingPlanModel>() { new() { Name = Platform.Geo.Standard.Lang.AddEnroll_None, Id = Id.Empty } });
                    App.Run(_items, () => App.Get<CourseClient>().Query(groupId, true, false, true),
                        notFoundAction: () =>
                        {
                            // The course row is only made visible when the group has at least one
                            // course.
                            if (_items.Items.Count > 0)
                            { _row_1.Height = GridLength.Auto; }
                        });
                }
                catch (Exception e)
                {
                    await App.ShowError(e, true);
                }
            });
        }
        private readonly Id _groupId;
        /// <summary>
        /// Holds the ids of the checked courses in the order they were checked. It changes only
        /// through AddItem_OnClick.
        /// </summary>
        private readonly List<Id> _courses = [];
        protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Tracky.TrackClick(this);
            // This cast relies on the student-loading callback having already set the DataContext.
            var context = (CreateEnrollmentForm)_form.DataContext;
            // The current selection replaces the preselected student, and Id.Empty is used when
            // nothing is selected.
            context.StudentId = (_student.SelectedItem as Platform.Standard.Models.Model)?.Id ?? Id.Empty;
            // The confirmation names the selected student and the group, whose name is fetched
            // again by _groupId.
            var askMessage = Platform.Geo.Standard.Lang.AddEnroll_Are_you_sure_to_enroll_ + " " +
                           ((Platform.Models.Shared.SearchModel)_student.SelectedItem)?.Title + " " +
                           Platform.Geo.Standard.Lang.AddEnroll__to_ + " " +
                           (await App.Get<GroupClient>()
                           .ByIdAsync(_groupId))!
                           .Name + " " + Platform.Geo.Standard.Lang._QuestionMarq;
            App.Ask(askMessage, null, Platform.Geo.Standard.Lang.Enroll.ToUpper(),
                async void () =>
                {
                    try
                    {
                        // The chosen courses are added to context.Courses only after the user
                        // confirms.
                        context.Courses.Clear();
                        foreach (var item in _courses)
                        {
                            context.Courses.Add(new() { Id = item });
                        }
                        await Save<EnrollmentClient, Platform.ViewModels.Admissions.Enrollments.EnrollmentModel, CreateEnrollmentForm, Platform.ViewModels.Admissions.Enrollments.Forms.UpdateEnrollmentForm>(_form);
                    }
                    catch (Exception ex)
                    {
                        await App.ShowError(ex, true);
                    }
                });
        }
        private void AddItem_OnClick(object sender, RoutedEventArgs e)
        {
            Tracky.TrackClick(this);
            // Only checkbox senders are handled. Each one's DataContext must be a CourseModel.
            if (sender is not CheckBox checkBox) return;
            var id = ((Platform.ViewModels.Studies.Courses.CourseModel)checkBox.DataContext).Id;
            // Checking adds the course id and unchecking removes one matching entry.
            if (checkBox.IsChecked == true) _courses.Add(id);
            else _courses.Remove(id);
        }
    }
}
