/*
 * Reads admissions data for three purposes: filtered, paged enrollment listings, eligibility
 * decisions for a student joining a group in a campaign, and requirement rows built from
 * entrance-rule submissions. The object-level Eligible check runs a fixed chain of checks, and the
 * first decisive one returns. That chain covers school and organization match, deletion, group
 * capacity, same-level duplicates, an existing admission, completion of the preceding group, and
 * finally the group's admission flags. The student's enrollment list is built once and passed to
 * every helper, so all checks judge the same snapshot. Results are IActionResult values: an Error
 * refuses, and a passing result carries a message. The streaming Eligible overload runs this chain
 * for every student of the group's school and yields only those that pass.
 */
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Admissions;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Threading;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using SearchModel = galneTra.Platform.Standard.Models.Shared.SearchModel;

namespace galneTra.Academics.Admissions;

public class AdmissionsService : BaseAPI<Admission, AdmissionsService>
{
    public AdmissionsService(Factory factory) : base(factory) { }

    /// <summary>
    /// Enrollments matching the filter's school, campaign, track, group and student, newest first;
    /// with <paramref name="applicantsOnly"/> only those still Waiting.
    /// </summary>
    public async IAsyncEnumerable<EnrollmentModel> AdmitApplicants(QueryFilter queryFilter, bool applicantsOnly, [EnumeratorCancellation] CancellationToken token)
    {
        // Each filter value is copied into a local, and a null value switches its condition off in
        // the query below, so an empty filter matches every enrollment.
        long? schoolId = queryFilter.SchoolId, campaignId = queryFilter.CampaignId, trackId = queryFilter.TrackId, groupId = queryFilter.GroupId, studentId = queryFilter.StudentId;

        // Ordering comes before Skip and Take so that pages follow creation time; for example Skip
        // 20 with Take 10 yields the 21st to 30th newest matching enrollments.
        var query = _repository.Of<Enrollment>(true)
            .Where(e => (schoolId == null || e.Student.SchoolId == schoolId)
                     && (campaignId == null || e.CampaignId == campaignId)
                     && (trackId == null || e.Group.TrackId == trackId)
                     && (groupId == null || e.GroupId == groupId)
                     && (studentId == null || e.StudentId == studentId)
                     && (!applicantsOnly || e.Status == EnrollmentStatus.Waiting))
            .OrderByDescending(e => e.CreatedOn)
            .Skip(queryFilter.Skip)
            .Take(queryFilter.Take)
            .AsAsyncEnumerable();

        // Rows are streamed and mapped one by one as they arrive, and the caller's token is
        // attached so cancelling stops the read.
        await foreach (var enrollment in query.WithCancellation(token))
            yield return Map<EnrollmentModel>(enrollment);
    }

    /// <summary>Students of the group's school that <see cref="Eligible(Student, Group, Campaign, bool)"/> lets into the group for the campaign.</summary>
    public async IAsyncEnumerable<SearchModel> Eligible(Id groupId, Id campaignId, [EnumeratorCancellation] CancellationToken token)
    {
        // A missing group or campaign ends the sequence with no items instead of failing.
        var group = await _repository.Of<Group>(true).WithLazyLoading(true).FirstAsync(groupId, token);
        var campaign = await _repository.Of<Campaign>(true).FirstAsync(campaignId, token);
        if (group is null || campaign is null) yield break;

        var schoolId = group.Track.SchoolId;
        // The school comes from the group's track, and only students of that school with no
        // deletion time are considered; they are fully loaded before the loop so each can then be
        // checked in turn.
        var students = await _repository.Of<Student>(true).WithLazyLoading(true).Where(e => e.SchoolId == schoolId && e.DeletedOn == null).ToListAsync(token);

        foreach (var student in students)
        {
#pragma warning disable CS0618 // the eligibility checks are kept there
            // The warning is suppressed because this overload deliberately relies on the obsolete
            // per-student check.
            var result = await Eligible(student, group, campaign);
#pragma warning restore CS0618
            // Only passing students are yielded, and the check's message becomes the description
            // when the result is an ObjectResult, otherwise the description is null.
            if (result.IsOk())
                yield return new SearchModel { Id = student.Id, Title = student.FullName, SubTitle = student.Number, Description = (result as ObjectResult)?.Value as string };
        }
    }

    /// <summary>
    /// The order of checks matters: capacity is tested before the admission record, so even an
    /// admitted student is refused by a full group.
    /// </summary>
    [Obsolete("This method is obsolete. Use Business Rules instead for enrollment eligibility validation.")]
    public async Task<IActionResult> Eligible
    (
        Student student,
        Group group,
        Campaign campaign,
        bool includeThisGroup = true
    )
    {
        // Both the group's school (via its track) and the campaign's organization must match the
        // student's, or the student is refused.
        if (student.SchoolId != group.Track.SchoolId || student.School.OrganizationId != campaign.OrganizationId)
        {
            return new Error(ViewModels.Resources.R.The_student_and_group_or_academic_specified_are_not_from_the_same_school);
        }

        if (student.DeletedOn is not null)
        {
            // A student without an account still gets a message, since string.Format renders a
            // null argument as empty text.
            return new Error(string.Format(ViewModels.Resources.R._0__is_deleted, student.Account?.FullName));
        }

        #region Capacity and enrollment checks

        // Materialised once so every helper below filters the same in-memory list rather than
        // re-reading the navigation collection.
        List<Enrollment> studentEnrollments = student.Enrollments.ToList();

        if (IsCapacityReached(group, studentEnrollments, DateTimeOffset.UtcNow))
        {
            return new Error(string.Format(
                ViewModels.Resources.R.The_Capacity_of__0__is_limited_to__1__students,
                group.Name,
                group.Capacity
            ));
        }

        // Any conflicting enrollment at the same track and level ends the chain, returning the
        // helper's own error message unchanged.
        IActionResult isEnrolledAlreadyForCurrentGrade = IsCurrentlyEnrolledToGroupWithSameLevelAndTrack(
            student,
            group,
            studentEnrollments,
            includeThisGroup
        );

        if (!isEnrolledAlreadyForCurrentGrade.IsOk())
        {
            return isEnrolledAlreadyForCurrentGrade;
        }

        // An admission record for this exact group and campaign passes the student and skips the
        // prerequisite checks that follow.
        if (IsAdmitted(student, group, campaign))
        {
            return new OkObjectResult(string.Format(
                ViewModels.Resources.R.Is_admitted_to__0_,
                group.Name
            ));
        }

        // When the preceding group is complete or none exists, the student can still be refused
        // for an unfinished track in another section or in another track; otherwise the completion
        // result itself is returned.
        IActionResult previewGroupCheck = IsPreviewGroupComplete(group, studentEnrollments);
        if (previewGroupCheck.IsOk())
        {
            if (IsOnParallelSection(student, group, studentEnrollments))
            {
                return new Error(ViewModels.Resources.R.Is_currently_enrolled_on_a_different_section);
            }
            return !IsCurrentlyEnrolledToOtherTrack(student, group, studentEnrollments)
                ? previewGroupCheck
                : new Error(ViewModels.Resources.R.Is_enrolled_to_a_different_track);
        }

        // Reached only when the preceding group is not complete: an open group that needs no
        // admission passes every student, reporting a first enrollment when the student has no
        // active accepted enrollment.
        if (group.IsOpenForAdmission)
        {
            if (!group.IsAdmissionRequired &&
                !studentEnrollments.Any(e => !e.DeletedOn.HasValue && e.Status == EnrollmentStatus.Accepted))
            {
                return OkAt(ViewModels.Resources.R.First_Enrollment);
            }

            if (!group.IsAdmissionRequired)
            {
                return OkAt(string.Format(
                    ViewModels.Resources.R._0__does_not_require_admission,
                    group.Name
                ));
            }
        }
        else if (!studentEnrollments.Any(e => !e.DeletedOn.HasValue && e.Status == EnrollmentStatus.Accepted))
        {
            // A closed group lets through only students with no active accepted enrollment
            // anywhere, treating them as first enrollments.
            return OkAt(ViewModels.Resources.R.First_Enrollment);
        }

        // Every remaining case is refused, with the group's name as the whole message.
        return new Error(group.Name);

        #endregion
    }

    /// <summary>
    /// Looks for accepted, non-deleted enrollments in groups of a different section, and counts
    /// them as a conflict only while the student has not graduated from that group's track.
    /// </summary>
    private bool IsOnParallelSection(Student student, Group group, List<Enrollment> studentEnrollments)
    {
        List<Group> enrolledGroups = studentEnrollments
            .Where(e => e.Group.SectionId != group.SectionId && e.Status == EnrollmentStatus.Accepted && !e.DeletedOn.HasValue)
            .Select(e => e.Group)
            .Distinct()
            .ToList();

        return enrolledGroups.Count > 0 && enrolledGroups.Any(e => !IsGraduated(student, e.Track, studentEnrollments));
    }

    private bool IsCapacityReached(Group group, List<Enrollment> studentEnrollments, DateTimeOffset date)
    {
        // A capacity of zero means no limit, so the count is skipped.
        if (group.Capacity == 0)
        {
            return false;
        }

        // Counts the group's enrollments that are active, not deleted, and whose campaign has not
        // ended, so with capacity 3 a group holding 3 such enrollments refuses the next student.
        return group.Enrollments.Count(e => e.Campaign.EndsOn >= date && e.Status == EnrollmentStatus.Accepted && !e.DeletedOn.HasValue) >= group.Capacity;
    }

    /// <summary>
    /// Gathers enrollments that clash with the target group, with rules that depend on the target
    /// track's study system; any match refuses, and the first match chooses the message.
    /// </summary>
    private IActionResult IsCurrentlyEnrolledToGroupWithSameLevelAndTrack(Student student, Group group,
        List<Enrollment> studentEnrollments,
        bool includeThisGroup = true)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;

        // Get enrollments based on study system and flags
        List<Enrollment> enrollments;

        // For per-class tracks with this group included, a per-class enrollment clashes if its
        // campaign is still running, if it is this group, or if it shares this track and level,
        // whatever its status or deletion.
        if (group.Track.EducationSystem.StudySystem == StudySystem.PerClass)
        {
            if (includeThisGroup)
            {
                enrollments = studentEnrollments
                    .Where(e => e.Group.Track.EducationSystem.StudySystem == StudySystem.PerClass &&
                                (e.Campaign.EndsOn > now || e.GroupId == group.Id ||
                                 (e.Group.TrackId == group.TrackId && e.Group.Level == group.Level)))
                    .ToList();
            }
            else
            {
                // With this group excluded, only non-deleted, non-per-module enrollments in other
                // groups count, and they clash if their campaign is still running or they share
                // this track and level.
                enrollments = studentEnrollments
                    .Where(e => e.Group.Track.EducationSystem.StudySystem != StudySystem.PerModule && e.GroupId != group.Id &&
                                e.DeletedOn == null &&
                                (e.Campaign.EndsOn > now ||
                                 (e.Group.TrackId == group.TrackId && e.Group.Level == group.Level && e.DeletedOn == null)))
                    .ToList();
            }
        }
        else
        {
            // For other study systems, a clash is this same group (unless its track is per-module)
            // or any group at the same track and level; for example an enrollment in a sibling
            // group at level 2 of the same track clashes with a level 2 target.
            if (includeThisGroup)
            {
                enrollments = studentEnrollments
                    .Where(e => (e.Group.Track.EducationSystem.StudySystem != StudySystem.PerModule && e.GroupId == group.Id) ||
                                (e.Group.TrackId == group.TrackId && e.Group.Level == group.Level))
                    .ToList();
            }
            else
            {
                // Same rule as above, but with this exact group taken out, so only sibling groups
                // at the same track and level remain.
                enrollments = studentEnrollments
                    .Where(e => ((e.Group.Track.EducationSystem.StudySystem != StudySystem.PerModule && e.GroupId == group.Id) ||
                                 (e.Group.TrackId == group.TrackId && e.Group.Level == group.Level)) &&
                                e.GroupId != group.Id)
                    .ToList();
            }
        }

        if (!enrollments.Any())
        {
            return Ok;
        }

        Enrollment enrollment = enrollments.First();
        // An enrollment in this very group reports its current status, while one in another group
        // reports the same-level conflict.
        string message = enrollment.GroupId == group.Id
            ? string.Format(ViewModels.Resources.R._0__enrollment_to__1__is_currently__2_,
                student.Account.FullName, group.FullName, enrollment.Status.Humanize())
            : string.Format(ViewModels.Resources.R._0__is_enrolled___1___to__2__with_same_level_as__3_,
                student.Account.FullName, enrollment.Status.Humanize(), group.FullName, group.FullName);

        return new Error(message);
    }

    /// <summary>
    /// True when the student has an accepted enrollment in a different, non-per-module track of the
    /// same study system and has not graduated from at least one such track.
    /// </summary>
    private bool IsCurrentlyEnrolledToOtherTrack(Student student, Group group, List<Enrollment> studentEnrollments)
    {
        List<Track> enrolledTracks = studentEnrollments
            .Where(e => e.Group.Track.EducationSystem.StudySystem == group.Track.EducationSystem.StudySystem &&
                        e.Group.Track.EducationSystem.StudySystem != StudySystem.PerModule &&
                        e.Group.TrackId != group.TrackId &&
                        e.Status == EnrollmentStatus.Accepted)
            .Select(e => e.Group.Track)
            .Distinct()
            .ToList();

        return enrolledTracks.Count > 0 && enrolledTracks.Any(track => !IsGraduated(student, track, studentEnrollments));
    }

    /// <summary>
    /// Decides whether the student finished what precedes the target group, using an accepted
    /// enrollment whose campaign has already ended.
    /// </summary>
    private IActionResult IsPreviewGroupComplete(Group group, List<Enrollment> studentEnrollments)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;

        switch (group.Track.EducationSystem.StudySystem)
        {
            case StudySystem.PerClass:
                {
                    // The preceding class is any group of the track one level lower; for example a
                    // level 3 group needs an ended, accepted enrollment in some level 2 group.
                    List<long> previewClasses = group.Track.Groups
                        .Where(e => e.Level == group.Level - 1)
                        .Select(e => e.Id)
                        .ToList();

                    if (previewClasses.Count == 0)
                    {
                        // With no lower level the group is a first grade and passes directly.
                        return OkAt(ViewModels.Resources.R.First_Enrollment);
                    }

                    Enrollment? enrolled = studentEnrollments.FirstOrDefault(e =>
                        e.Campaign.EndsOn < now &&
                        e.Status == EnrollmentStatus.Accepted &&
                        previewClasses.Contains(e.GroupId));

                    return enrolled == null
                        ? new Error(string.Format(
                            ViewModels.Resources.R.Haven_t_Completed__0_,
                            $"{(group.Level - 1).Ordinalize(GrammaticalGender.Feminine).Titleize()} {ViewModels.Resources.R.Grade}"))
                        : OkAt(string.Format(ViewModels.Resources.R.Completed__0_, group?.Name));
                }
            case StudySystem.PerModule:
                {
                    // Per-module groups name their predecessor by PreviewGroupId, and a group with
                    // none, or one not in the track, passes without a message.
                    Group? previewGroup = group.Track.Groups.FirstOrDefault(e => e.Id == group.PreviewGroupId);
                    if (previewGroup == null)
                    {
                        return Ok;
                    }

                    bool completed = studentEnrollments.Any(e =>
                        e.GroupId == previewGroup.Id &&
                        e.Campaign.EndsOn < now &&
                        e.Status == EnrollmentStatus.Accepted);

                    return completed
                        ? OkAt(string.Format(ViewModels.Resources.R.Completed__0_, group.PreviewGroup?.Name))
                        : new Error(string.Format(ViewModels.Resources.R.Haven_t_Completed__0_, group.PreviewGroup?.Name));
                }
        }

        // Study systems other than these two raise an exception rather than returning a result.
        throw new ArgumentOutOfRangeException();
    }

    public bool IsEnrolledToNextGrade(Student student, Group group, List<Enrollment> studentEnrollments)
    {
        // Holds when the track has groups one level up and the student has an accepted enrollment
        // in any of them, regardless of campaign end or deletion.
        List<long> nextGroups = group.Track.Groups
            .Where(e => e.Level == group.Level + 1)
            .Select(e => e.Id)
            .ToList();

        return nextGroups.Any() && studentEnrollments.Any(e =>
            e.Status == EnrollmentStatus.Accepted && nextGroups.Contains(e.GroupId));
    }

    private bool IsAdmitted(Student student, Group group, Campaign campaign)
    {
        // Admission is matched on both group and campaign, so an admission to the same group in
        // another campaign does not count.
        return student.Admissions.Any(a => a.GroupId == group.Id && a.CampaignId == campaign.Id);
    }

    public bool IsGraduated(Student student, Track track, List<Enrollment> studentEnrollments)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;

        if (track.EducationSystem.StudySystem == StudySystem.PerClass)
        {
            // Per-class graduation needs an ended, accepted enrollment in the track's
            // highest-level group; with levels 1 to 6, only a level 6 group qualifies, and when
            // several groups share the top level only the first one listed counts.
            return studentEnrollments.Any(e =>
                e.Group.TrackId == track.Id &&
                e.Campaign.EndsOn < now &&
                e.Status == EnrollmentStatus.Accepted &&
                e.GroupId == e.Group.Track.Groups.OrderByDescending(v => v.Level).FirstOrDefault()?.Id);
        }
        else
        {
            // Elsewhere, the distinct non-optional groups finished are counted against the
            // non-optional groups; for example 4 of 4 required groups finished is graduation, and
            // a track with no required groups always counts as graduated.
            int enrolled = studentEnrollments.Where(e =>
                e.Group.TrackId == track.Id &&
                e.Group.Requirement != Platform.Standard.Models.Shared.Enums.Requirement.Optional &&
                e.Status == EnrollmentStatus.Accepted &&
                e.Campaign.EndsOn != null && e.Campaign.EndsOn < now).Select(e => e.GroupId).Distinct().Count();

            int required = track.Groups.Count(e => e.Requirement != Platform.Standard.Models.Shared.Enums.Requirement.Optional);

            return enrolled >= required;
        }
    }

    public AdmissionReqModel AdmissionReqModel(EntranceRule rule, Id admissionId)
    {
        // Only the first submission for this admission is used; with none, the requirement id is
        // null, the score 0 and the condition unmet.
        Submission? submission = rule.Submissions.FirstOrDefault(e => e.AdmissionId == admissionId);
        return new AdmissionReqModel
        {
            Name = rule.Name,
            AdmissionRequirementId = submission?.SubmissionId,
            EntranceId = rule.EntranceRuleId,
            AdmissionId = admissionId,
            DemandType = rule.DemandType,
            Score = submission?.Mark ?? 0,
            IsConditionMeet = submission?.IsConditionMeet ?? false
        };
    }
}
