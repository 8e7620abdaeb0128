/*
 * Builds a student's detail page from several cards and defers all of their setup until the main
 * dock is first shown. The dock handler then attaches a visibility handler to each card, which
 * hands the card its client and the captured student's Id once the user can actually see it. Most
 * of these handlers stop reacting after their first user-visible showing, using a local flag. A
 * background lookup finds the student's first enrollment, its group and that group's track to
 * build the header title. Two date-selection handlers copy a summary card's date range into its
 * matching detail view.
 */
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Admissions;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Extensions;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Academics.Students;

public partial class StudentView : Page, IRefresh
{
    public StudentView(StudentModel student)
    {
        InitializeComponent();

        WpfLogger.TrackPageView<StudentView>(this);

        // Captured by the dock handler; together with the attendance ViewModel check it keeps the
        // card handlers from being attached a second time when the dock is hidden and shown again.
        var isDockWired = false;
        this._main_dock.IsVisibleChanged += (_, args) =>
        {
            // The handlers are hooked on the first showing only, so a later visibility change of
            // the dock does not add them again.
            if (args.NewValue is true
             && !isDockWired && _attendance_card.ViewModel is null)
            {
                isDockWired = true;
                // This handler has no flag: it runs on every visibility change until the card has
                // a ViewModel, assigning the client each time, but gives it the student Id only
                // while the user can see it.
                this._attendance_card.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (this._attendance_card.ViewModel is null)
                    {
                        this._attendance_card.Client = App.Get<AssiduityClient>();

                        if (eventArgs.NewValue is true
                            && this._attendance_card.IsUserVisible(this))
                        {
                            this._attendance_card.OwnerId = student.Id;
                        }
                    }
                };

                // The flag becomes true only on a user-visible showing, and the rest of the
                // handler still runs on that same call, so the load happens once; later calls
                // return at once, and earlier hidden calls skip the Id.
                bool isMarksLoaded = false;
                this._marks_card.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (isMarksLoaded)
                    {
                        return;
                    }

                    if (eventArgs.NewValue is true
                        && this._marks_card.IsUserVisible(this))
                    {
                        isMarksLoaded = true;
                    }

                    // The client is set only while the card has no ViewModel, and it is set before
                    // the Id so that the card has a client when the student Id is assigned.
                    if (this._marks_card.ViewModel is null)
                    {
                        this._marks_card.Client = App.Get<MarkClient>();

                        if (eventArgs.NewValue is true
                            && this._marks_card.IsUserVisible(this))
                        {
                            this._marks_card.StudentId = student.Id;
                        }
                    }
                };

                bool isScheduleLoaded = false;
                this._schedule_view.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (isScheduleLoaded)
                    {
                        return;
                    }

                    if (eventArgs.NewValue is true
                        && this._schedule_view.IsUserVisible(this))
                    {
                        isScheduleLoaded = true;
                    }

                    if (this._schedule_view.ViewModel is null)
                    {
                        // The schedule is made read-only and bound to a student owner before the
                        // owner Id is given to it.
                        this._schedule_view.IsReadOnly = true;
                        this._schedule_view.For(galneTra.Academics.ViewModels.Scheduling.Enums.ScheduleOwner.Student, null);
                    }

                    if (eventArgs.NewValue is true
                        && this._schedule_view.IsUserVisible(this))
                    {
                        this._schedule_view.OwnerId = student.Id;
                    }
                };

                bool isDisciplinesLoaded = false;
                this._disciplines.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (isDisciplinesLoaded)
                    {
                        return;
                    }

                    if (eventArgs.NewValue is true
                        && this._disciplines.IsUserVisible(this))
                    {
                        isDisciplinesLoaded = true;
                    }

                    if (this._disciplines.ViewModel is null)
                    {
                        // Unlike the marks card, the Id assignment below does not depend on the
                        // ViewModel check, so it runs whenever the card is user-visible and the
                        // flag is still unset.
                        this._disciplines.Client = App.Get<DisciplineClient>();
                    }

                    if (eventArgs.NewValue is true
                        && this._disciplines.IsUserVisible(this))
                    {
                        this._disciplines.StudentId = student.Id;
                    }
                };

                bool isAccountingLoaded = false;
                this._accounting_card.IsVisibleChanged += (a, eventArgs) =>
                {
                    if (isAccountingLoaded)
                    {
                        return;
                    }

                    if (eventArgs.NewValue is true
                        && this._accounting_card.IsUserVisible(this))
                    {
                        isAccountingLoaded = true;
                    }

                    // Assigned on every call until the flag is set, visible or not; the
                    // installments view below gets the same student Id.
                    this._accounting_card.StudentId = student.Id;

                    this._installs.StudentId = student.Id;
                    // The change handler is added once, when the card is first seen, so one change
                    // to the installments refreshes the accounting card once.
                    if (isAccountingLoaded)
                        this._installs.OnChange += (_, _) => this._accounting_card.Refresh();
                };

                bool isEnrollsLoaded = false;
                // The handler is async, so a Refresh that is still running does not block the flag
                // check on later events; each call before the first user-visible showing refreshes
                // again.
                this._enrolls.IsVisibleChanged += async (a, eventArgs) =>
                {
                    if (isEnrollsLoaded)
                    {
                        return;
                    }

                    if (eventArgs.NewValue is true
                        && this._enrolls.IsUserVisible(this))
                    {
                        isEnrollsLoaded = true;
                    }

                    await this._enrolls.Refresh(student.Id);
                };

                bool isDocsLoaded = false;
                this._files.IsVisibleChanged += async (a, eventArgs) =>
                {
                    if (isDocsLoaded)
                    {
                        return;
                    }

                    if (eventArgs.NewValue is true
                        && this._files.IsUserVisible(this))
                    {
                        isDocsLoaded = true;
                    }

                    // Like the accounting card, the Id is assigned on each call until the flag is
                    // set, whether or not the view is visible.
                    this._files.StudentId = student.Id;
                };

                // The second lambda receives the tuple returned by the first and sets the page
                // title from it.
                App.Run(async () =>
                {
                    EnrollmentClient enrollmentClient = App.Get<EnrollmentClient>();

                    // The first callback filters by the student's Id and the second limits the
                    // query to one result, so at most one enrollment comes back.
                    var enrollments = await enrollmentClient
                         .All(e => { e.StudentId = student.Id; }, e => e.Take = 1)
                         .ToListAsync();

                    var enrollment = enrollments.FirstOrDefault();

                    GroupModel? group = null;
                    TrackModel? track = null;

                    // With no enrollment, group and track stay null and the title is the student's
                    // full name alone.
                    if (enrollment is not null)
                    {
                        group = await App.Get<GroupClient>().ByIdAsync(enrollment.GroupId);

                        if (group is not null)
                        {
                            // The track is looked up only when the group was found; a missing
                            // group leaves both null.
                            track = await App.Get<TrackClient>().ByIdAsync(group.TrackId);
                        }
                    }

                    return (group, track);
                }, result =>
                {
                    // For example, a group "A1" on track "Science" gives "Full Name A1 - Science";
                    // if the track is null, the title ends with "A1 - ".
                    this._header.Title = result.group is null
                        ? student.Account.FullName
                        : $"{student.Account.FullName} {result.group.Name} - {result.track?.Name}";
                });
            }
        };
    }

    public void Refresh()
    {
    }

    private void _marks_card_OnDateSelectionChanged(object sender, EventArgs e)
    {
        // The sender is cast to Id, so this handler relies on the marks card raising the event
        // with an Id as its sender.
        this._marks.StudentId = (Id)sender;
        this._marks.StartOn = _marks_card.StartOn;
        this._marks.EndsOn = _marks_card.EndsOn;
    }

    private void _Attendance_DETAILS_OnDateSelectionChanged(
        object sender,
        Id id)
    {
        // Here the Id comes in as the event argument, and the date range is read from the
        // attendance card at the moment the event fires.
        _assiduity_view.OwnerId = id;
        _assiduity_view.StartOn = _attendance_card.StartOn;
        _assiduity_view.EndsOn = _attendance_card.EndsOn;
    }
}
