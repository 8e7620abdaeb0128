/*
 * Builds a student page whose tabs load their data lazily. Once the page's dock first becomes
 * visible, it attaches a visibility handler to each tab's card or view. Each handler supplies a
 * client or settings and then hands the student's Id to its view when that view is actually shown
 * to the user. Boolean flags, each captured by its own closure, stop most handlers after that
 * first showing. A background query finds the student's first enrollment, its group and that
 * group's track to build the title. Two date-selection handlers copy a summary card's owner and
 * range into the detail view beside it.
 */
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;

using System;
using System.Linq;
using System.Windows;

namespace galneTra.UI.Desktop.Views.Students
{
    public partial class StudentView : IRefresh
    {
        public StudentView(StudentModel student)
        {
            InitializeComponent();
            this.TrackPageView();

            // Tab handlers are attached here rather than in the constructor body; the guard skips
            // hide events and any showing after the first one.
            var isDockWired = false;
            this._main_dock.IsVisibleChanged += (_, __) =>
            {
                if (__.NewValue is not true || isDockWired || _attendance_card.ViewModel is not null)
                    return;
                isDockWired = true;
                // Attendance has no loaded flag, so this runs on every visibility change of the
                // card. The client is supplied only while there is no view model, and the owner is
                // set each time the card is shown to the user.
                this._attendance_card.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (_attendance_card.ViewModel is null)
                    {
                        _attendance_card.Client = App.Get<AssiduityClient>();
                    }
                    if (eventArgs.NewValue is true && _attendance_card.IsUserVisible(this))
                    {
                        this._attendance_card.OwnerId = student.Id;
                    }
                };

                // The flag turns true on the first user-visible showing, but the rest of that same
                // call still runs, so the Id is assigned then and every later event returns at
                // once.
                var isMarksLoaded = false;
                this._marks_card.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (isMarksLoaded)
                        return;
                    if (eventArgs.NewValue is true && _marks_card.IsUserVisible(this))
                    {
                        isMarksLoaded = true;
                    }
                    if (_marks_card.ViewModel is null)
                    {
                        _marks_card.Client = App.Get<MarkClient>();
                        // The default window covers the three months before the first call that
                        // finds no view model, ending at that moment.
                        _marks_card.StartOn = DateTime.Now.AddMonths(-3);
                        _marks_card.EndsOn = DateTime.Now;
                    }
                    if (eventArgs.NewValue is true && _marks_card.IsUserVisible(this))
                    {
                        this._marks_card.StudentId = student.Id;
                    }
                };


                var isScheduleLoaded = false;
                this._schedule_view.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (isScheduleLoaded)
                        return;
                    if (eventArgs.NewValue is true && _schedule_view.IsUserVisible(this))
                    {
                        isScheduleLoaded = true;
                    }
                    if (_schedule_view.ViewModel is null)
                    {
                        // The timetable is made read-only and bound to student owners before any
                        // Id arrives; OwnerId is set only once it is shown.
                        _schedule_view.IsReadOnly = true;
                        _schedule_view.For(ScheduleOwner.Student, null);
                    }
                    if (eventArgs.NewValue is true && _schedule_view.IsUserVisible(this))
                    {
                        this._schedule_view.OwnerId = student.Id;
                    }
                };

                var isDisciplinesLoaded = false;
                this._disciplines.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (isDisciplinesLoaded)
                        return;
                    if (eventArgs.NewValue is true && _disciplines.IsUserVisible(this))
                    {
                        isDisciplinesLoaded = true;
                    }
                    if (_disciplines.ViewModel is null)
                    {
                        _disciplines.Client = App.Get<DisciplineClient>();
                    }
                    if (eventArgs.NewValue is true && _disciplines.IsUserVisible(this))
                    {
                        this._disciplines.StudentId = student.Id;
                    }
                };

                var isAccountingLoaded = false;
                this._accounting_card.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (isAccountingLoaded)
                        return;
                    if (eventArgs.NewValue is true && _accounting_card.IsUserVisible(this))
                    {
                        isAccountingLoaded = true;
                    }
                    // Unlike the other tabs, both ids are assigned on every call until the flag is
                    // set, whether or not the card is visible; a change subscription is added once,
                    // when the flag is set. A payment change then refreshes the summary card above
                    // the list.
                    this._accounting_card.StudentId = student.Id;
                    this._installs.StudentId = student.Id;
                    if (isAccountingLoaded)
                        this._installs.OnChange += (_, _) => this._accounting_card.Refresh();
                };

                var isEnrollsLoaded = false;
                // The handler is an async lambda, and it awaits a refresh for the student on each
                // call until the first user-visible showing sets the flag.
                this._enrolls.IsVisibleChanged += async (a, eventArgs) =>
                {
                    if (isEnrollsLoaded)
                        return;
                    if (eventArgs.NewValue is true && _enrolls.IsUserVisible(this))
                    {
                        isEnrollsLoaded = true;
                    }
                    await this._enrolls.Refresh(student.Id);
                };


                var isDocsLoaded = false;
                this._files.IsVisibleChanged += async (a, eventArgs) =>
                {
                    if (isDocsLoaded)
                        return;
                    if (eventArgs.NewValue is true && _files.IsUserVisible(this))
                    {
                        isDocsLoaded = true;
                    }
                    this._files.StudentId = student.Id;
                };



                // The title query runs alongside the tab wiring. Take = 1 asks for at most one
                // enrollment, so the first one returned alone decides the group, and the track is
                // looked up only when a group is found.
                App.Run(
                    async () =>
                    {
                        var enrollments = await App.Get<EnrollmentClient>()
                            .All(student.Id, filter => filter.Take = 1)
                            .ToListAsync();
                        var enrollment = enrollments.FirstOrDefault();
                        GroupModel group = null;
                        TrackModel track = null;
                        if (enrollment is not null)
                        {
                            group = await App.Get<GroupClient>().ByIdAsync(enrollment.GroupId);
                        }
                        if (group is not null)
                        {
                            track = await App.Get<TrackClient>().ByIdAsync(group.TrackId);
                        }
                        return (group, track);
                    },
                    result => this._title_text.Text = result.Item1 is null ? student.Account.FullName :
                    $"{student.Account.FullName} {result.Item1.Name} - {result.Item2?.Name}"
                    );
            };
        }

        /// <summary>
        /// Refresh is empty, so a page-level refresh request changes nothing; each tab loads
        /// through its own setters.
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// The sender must be an Id; the marks list takes the student from it and the date range
        /// from the marks card.
        /// </summary>
        void _TRANSCRIPT_CARD_OnDateSelectionChanged(object sender, EventArgs e)
        {
            this._marks.StudentId = (Id)sender;
            this._marks.StartOn = _marks_card.StartOn;
            this._marks.EndsOn = _marks_card.EndsOn;
        }

        /// <summary>
        /// The attendance detail view takes its owner from the event argument and its range from
        /// the attendance card.
        /// </summary>
        void _Attendance_DETAILS_OnDateSelectionChanged(object sender, Id id)
        {
            this._assiduity_view.OwnerId = id;
            this._assiduity_view.StartOn = _attendance_card.StartOn;
            this._assiduity_view.EndsOn = _attendance_card.EndsOn;
        }
    }
}
