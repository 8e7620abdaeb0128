/*
 * Adds an informational message when a new enrollment's student holds an admission to the chosen
 * group for the same campaign. ValidateAsync returns an OkObjectResult with the group's name on a
 * match and Error.Ok otherwise. Neither branch builds a new Error.
 */
using galneTra.Academics.Models.Admissions;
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
    [Display(Name = nameof(StudentIsAdmittedToGroupRule),
        Description = "Checks_if_student_has_been_admitted_to_group_for_campaign",
        ResourceType = typeof(ViewModels.Resources.R))]
    public class StudentIsAdmittedToGroupRule : BaseRule<Enrollment>
    {
        private readonly IRepository<Enrollment> _repository;

        public StudentIsAdmittedToGroupRule(IRepository<Enrollment> repository)
        {
            _repository = repository;
        }

        public override string Number => nameof(StudentIsAdmittedToGroupRule);

        public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
        {
            // This rule runs only when entryId is absent, meaning new enrollments, unlike the
            // update-only check on higher-grade enrollments.
            if (entity == null || entryId.HasValue)
                return Error.Ok;

            // Student, group and campaign must all match, so an admission to the same group under
            // another campaign does not count.
            var isAdmitted = await _repository.Of<Admission>(true)
                .AnyAsync(a => a.StudentId == entity.StudentId
                               && a.GroupId == entity.GroupId
                               && a.CampaignId == entity.CampaignId, token);

            if (isAdmitted)
            {
                // The group name is looked up only after a match. If no group has that id, the
                // message gets an empty name.
                var groupName = await _repository.Of<Group>(true)
                    .Where(g => g.Id == entity.GroupId)
                    .Select(g => g.Name)
                    .FirstOrDefaultAsync(token);

                return new OkObjectResult(string.Format(ViewModels.Resources.R.Is_admitted_to__0_, groupName ?? string.Empty));
            }

            // A student without an admission is not rejected here; the rule simply gives no
            // message.
            return Error.Ok;
        }
    }
}
