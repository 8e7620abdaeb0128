/*
 * Stops an update to an existing enrollment when the same student already has an Accepted
 * enrollment one grade higher on the same track. ValidateAsync runs three queries, each gated on
 * the previous one. First it reads the stored enrollment by entryId to get the student, the
 * group's track and level, and the student's name. Then it collects the ids of groups one level
 * up, and then it checks for a matching enrollment. It returns an Error naming the student when
 * one is found, and Error.Ok otherwise.
 */
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Academics.Models.Groups;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.Rules.Enrollments
{
    [Display(Name = nameof(StudentCanNotUpdateEnrollmentWhenEnrolledToNextGradeRule),
        Description = "Prevents_updating_enrollment_status_when_student_is_enrolled_to_higher_grade",
        ResourceType = typeof(ViewModels.Resources.R))]
    public class StudentCanNotUpdateEnrollmentWhenEnrolledToNextGradeRule : BaseRule<Enrollment>
    {
        private readonly IRepository<Enrollment> _repository;

        public StudentCanNotUpdateEnrollmentWhenEnrolledToNextGradeRule(IRepository<Enrollment> repository)
        {
            _repository = repository;
        }

        public override string Number => nameof(StudentCanNotUpdateEnrollmentWhenEnrolledToNextGradeRule);

        public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
        {
            // Only updates are checked. A null entity, or no entryId as for a new enrollment,
            // passes at once.
            if (entity == null || !entryId.HasValue)
                return Error.Ok;

            // Student, track, level and name come from the record stored under entryId, not from
            // the incoming entity.
            var currentEnrollment = await _repository
                .Where(e => e.Id == entryId.Value)
                .Select(e => new
                {
                    StudentId = e.StudentId,
                    GroupTrackId = e.Group.TrackId,
                    GroupLevel = e.Group.Level,
                    StudentFirstName = e.Student.Account.FirstName,
                    StudentLastName = e.Student.Account.LastName
                })
                .FirstOrDefaultAsync(token);

            // An entryId with no stored record passes rather than failing.
            if (currentEnrollment == null)
                return Error.Ok;

            // The next grade is the same track with a level exactly one higher, so a level-3 group
            // on track 7 leads to the level-4 groups on track 7.
            var nextGroups = await _repository.Of<Group>(true)
                .Where(g => g.TrackId == currentEnrollment.GroupTrackId && g.Level == currentEnrollment.GroupLevel + 1)
                .Select(g => g.Id)
                .ToListAsync(token);

            // With no next-level group there is nothing to be enrolled in, so the third query is
            // skipped.
            if (!nextGroups.Any())
                return Error.Ok;

            // Status Accepted counts as an active enrollment here; enrollments in any other status do not
            // block.
            var hasStudentInNextGroup = await _repository.AnyAsync(e =>
                e.StudentId == currentEnrollment.StudentId &&
                nextGroups.Contains(e.GroupId) &&
                (int)e.Status == (int)EnrollmentStatus.Accepted, token);

            // The message names the student as first name, a space, then last name.
            if (hasStudentInNextGroup)
                return new Error(string.Format(ViewModels.Resources.R._0__is_enrolled_to_another_group_,
                    $"{currentEnrollment.StudentFirstName} {currentEnrollment.StudentLastName}"));

            return Error.Ok;
        }
    }
}
