using galneTra.Academics.ViewModels.Studies.Enums;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities.Rules;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Rules.Enrollments;

/// <summary>
/// Checks admission requirements for enrolling to group
/// </summary>
[Display(Name = "EnrollmentAdmissionRequirementRule",
    Description = "Checks_admission_requirements_for_enrolling_to_group",
    ResourceType = typeof(R))]
public class EnrollmentAdmissionRequirementRule : BaseRule<Enrollment>
{
    private readonly IRepository<Enrollment> _repository;

    /// <summary>
    /// Instantiates a new enrollment rule
    /// </summary>
    /// <param name="repository">The repository</param>
    public EnrollmentAdmissionRequirementRule(IRepository<Enrollment> repository)
    {
        _repository = repository;
    }

    /// <summary>
    /// The rule number
    /// </summary>
    public override string Number => nameof(EnrollmentAdmissionRequirementRule);

    /// <summary>
    /// The rule is always disabled
    /// </summary>
    /// <param name="entity">The entity</param>
    /// <param name="token">The cancellation token</param>
    /// <returns>Always false</returns>
    public override Task<bool> IsEnabled(Enrollment entity, CancellationToken token)
        => Task.FromResult(false);

    /// <summary>
    /// Checks whether enrolling to the group requires an admission
    /// </summary>
    /// <param name="entity">The entity</param>
    /// <param name="entryId">The existing entry id, if any</param>
    /// <param name="token">The cancellation token</param>
    /// <returns>Ok if no admission is required, otherwise an error with the group name</returns>
    public override async Task<IActionResult> ValidateAsync(Enrollment entity, long? entryId, CancellationToken token)
    {
        // Updates to an existing enrollment and null input always pass; only new enrollments are
        // checked.
        if (entity == null || entryId is not null)
            return Error.Ok;

        var nextGroup = await _repository
            .Of<Group>()
            .Where(g => g.Id == entity.GroupId)
            .Select(g => new
            {
                g.Id,
                g.Name,
                g.IsOpenForAdmission,
                g.IsAdmissionRequired
            })
            .FirstOrDefaultAsync(token);

        // An unknown group id passes here, leaving the missing group for other checks to report.
        if (nextGroup == null)
            return Error.Ok;

        // Counts only non-deleted enrollments of this student whose status is Remove, and ignores
        // the group.
        var hasEnrollments = await _repository
            .AnyAsync(e =>
                e.StudentId == entity.StudentId &&
                e.DeletedOn == default &&
                e.Status == EnrollmentStatus.Withdrawn,
                token);

        // An open group without required admission returns Ok with a message. The message names
        // the group if the student has earlier enrollments, otherwise it marks a first enrollment.
        if (nextGroup.IsOpenForAdmission)
        {
            if (!nextGroup.IsAdmissionRequired)
            {
                return hasEnrollments
                    ? new OkObjectResult(string.Format(R._0__does_not_require_admission, nextGroup.Name))
                    : new OkObjectResult(R.First_Enrollment);
            }
        }
        else if (!hasEnrollments)
        {
            // A closed group also passes as a first enrollment when the student has no such
            // earlier enrollments.
            return new OkObjectResult(R.First_Enrollment);
        }

        // Every other case fails with the group name as the error text: an open group that
        // requires admission, or a closed group the student was enrolled in before.
        return new Error(nextGroup.Name);
    }
}
