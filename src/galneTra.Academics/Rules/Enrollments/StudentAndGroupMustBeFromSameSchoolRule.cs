/*
 * Checks a new enrollment against the database: the student and the group must belong to the same
 * school, and the student's school must belong to the campaign's organization. It runs three small
 * projected queries in turn (student, then group, then campaign), each through the injected
 * enrollment repository, and stops early with success when any one of them finds nothing.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels.Resources;

namespace galneTra.Academics.Rules.Enrollments
{
    [Display(Name = nameof(StudentAndGroupMustBeFromSameSchoolRule), Description = nameof(R.Ensures_the_student_and_group_belong_to_the_same_school_and_organization), ResourceType = typeof(R))]
    public class StudentAndGroupMustBeFromSameSchoolRule : BaseRule<Enrollment>
    {
        private readonly IRepository<Enrollment> _repository;

        public StudentAndGroupMustBeFromSameSchoolRule(IRepository<Enrollment> repository) => _repository = repository;

        /// <summary>
        /// The rule number is the class name, the same text used as the Display name above.
        /// </summary>
        public override string Number => nameof(StudentAndGroupMustBeFromSameSchoolRule);

        public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
        {
            // Only runs when entryId is null; a null entity or any entryId value passes without a
            // query.
            if (entity is null || entryId.HasValue)
                return Error.Ok;

            // Projects only the two ids, and FirstOrDefaultAsync yields null when no student has
            // that id.
            var studentInfo = await _repository
                .Of<Student>(true)
                .Where(s => s.Id == entity.StudentId)
                .Select(s => new { s.SchoolId, s.School.OrganizationId })
                .FirstOrDefaultAsync(token);

            // A missing student, group or campaign passes this rule rather than failing it.
            if (studentInfo == null)
                return Error.Ok;

            // A group has no school of its own here; it is read through the group's track.
            var groupInfo = await _repository
                .Of<Group>(true)
                .Where(g => g.Id == entity.GroupId)
                .Select(g => new { SchoolId = g.Track.SchoolId })
                .FirstOrDefaultAsync(token);

            if (groupInfo == null)
                return Error.Ok;

            var academicInfo = await _repository
                .Of<Campaign>(true)
                .Where(c => c.Id == entity.CampaignId)
                .Select(c => new { OrganizationId = c.OrganizationId })
                .FirstOrDefaultAsync(token);

            if (academicInfo == null)
                return Error.Ok;

            // For example, student school 3 and group school 3 still fail if the student's
            // organization is 7 and the campaign's is 9.
            if (studentInfo.SchoolId != groupInfo.SchoolId || studentInfo.OrganizationId != academicInfo.OrganizationId)
                return new Error(R.The_student_and_group_or_academic_specified_are_not_from_the_same_school);

            return Error.Ok;
        }
    }
}
