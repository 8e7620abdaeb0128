using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Shared.Rules;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.Academics.Rules.Enrollments
{
	[Display(Name = nameof(StudentNotEnrolledToOtherTrackRule), Description = nameof(R.Prevents_student_from_enrolling_to_multiple_tracks_simultaneously), ResourceType = typeof(R))]
	public class StudentNotEnrolledToOtherTrackRule : DbRule<Enrollment>
	{
		public StudentNotEnrolledToOtherTrackRule(IRepository<Enrollment> repository) : base(repository)
		{
		}

		public override string Number => nameof(StudentNotEnrolledToOtherTrackRule);

		public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
		{
			// Only new enrollments are checked; when entryId is set, or the entity is null, the
			// rule passes without querying.
			if (entity == null || entryId != null)
				return Error.Ok;

			#region Check the group of the enrollment to get the track and the group info

			// A missing student or group lets the rule pass; this rule does not report them.
			var student = await _repository.Of<Student>()
				.Where(s => s.Id == entity.StudentId)
				.Select(e => new { e.Id, Name = e.Account.FirstName + " " + e.Account.LastName })
				.FirstOrDefaultAsync(token);

			// Student not found
			if (student == null)
				return Error.Ok;

			var group = await _repository.Of<Group>()
				.Where(g => g.Id == entity.GroupId)
				.Select(e => new { e.Id, e.Name, e.TrackId, StudySystem = (StudySystem?)e.Track.EducationSystem.StudySystem })
				.FirstOrDefaultAsync(token);

			// group not found
			if (group == null)
				return Error.Ok;

			// This one timestamp is shared by every "campaign ended" test below, so all tracks are
			// judged at the same instant.
			var utcNow = DateTimeOffset.UtcNow;

			#endregion

			#region Check if the student has multiple enrollments in different tracks

			// Get student current enrollments with the tracks
			var studentExistingTracks = await _repository
				.Where(e => e.StudentId == entity.StudentId && e.Group.Track.EducationSystem.StudySystem == group.StudySystem && e.Group.Track.EducationSystem.StudySystem != StudySystem.PerModule && e.Group.TrackId != group.TrackId && e.Status == EnrollmentStatus.Accepted)
				.Select(e => new { e.Group.TrackId, e.Group.Track.EducationSystem.StudySystem })
				.ToListAsync(token);

			// no enrollment in other track
			if (!studentExistingTracks.Any())
				return Error.Ok;

			// One student can hold several enrollments in the same track, so track ids are
			// deduplicated before loading track info.
			var distinctTrackIds = studentExistingTracks.Select(e => e.TrackId).Distinct().ToList();

			// Get track info for the other enrollment tracks
			var trackInfos = await _repository.Of<Track>()
					.Where(t => distinctTrackIds.Contains(t.Id))
					.Select(t => new { TrackId = t.Id, StudySystem = (StudySystem?)t.EducationSystem.StudySystem })
					.ToListAsync(token);

			// no track info found
			if (!trackInfos.Any())
				return Error.Ok;

			// Check if the student has completed each other track
			foreach (var trackInfo in trackInfos)
			{
				// The first track found not completed ends the loop with an error, so the message
				// names only the new group.
				bool add;

				// In a Levels track, completion means an active enrollment in the group with the
				// highest Level whose campaign has already ended. A track with no groups never
				// counts as completed.
				if (trackInfo.StudySystem == StudySystem.PerClass)
				{
					// Get the highest level group in the other track
					var highestLevelGroupId = await _repository.Of<Group>()
						.Where(g => g.TrackId == trackInfo.TrackId)
						.OrderByDescending(g => g.Level)
						.Select(g => (long?)g.Id)
						.FirstOrDefaultAsync(token);

					// the student must have finished the last level of the other track
					add = highestLevelGroupId != null &&
							await _repository
								.AnyAsync(e => e.StudentId == entity.StudentId && e.Group.TrackId == trackInfo.TrackId
									&& e.Campaign.EndsOn < utcNow && e.Status == EnrollmentStatus.Accepted
									&& e.GroupId == highestLevelGroupId.Value, token);
				}
				else
				{
					// the student must have finished all the required groups of the other track
					var count = await _repository.Of<Group>()
						.Where(g => g.TrackId == trackInfo.TrackId && (int)g.Requirement != (int)Requirement.Optional)
						.CountAsync(token);

					var enrolments = await _repository
						.Where(e => e.StudentId == entity.StudentId && e.Group.TrackId == trackInfo.TrackId && (int)e.Group.Requirement != (int)Requirement.Optional && e.Status == EnrollmentStatus.Accepted && e.Campaign.EndsOn < utcNow)
						.Select(e => e.GroupId).Distinct().CountAsync(token);

					// A track counts as completed when the distinct groups with Requirement other
					// than Optional in which the student's active enrollment has ended are at least
					// as many as the track's such groups. For example, with 3 such groups, 3 ended
					// pass and 2 fail.
					add = enrolments >= count;
				}

				// conflict occured
				if (!add)
					return new Error(string.Format(R.Student__0__cannot_enroll_in__1___Already_enrolled_in_another_track, student.Name, group.Name));
			}

			#endregion

			return Error.Ok;
		}
	}
}
