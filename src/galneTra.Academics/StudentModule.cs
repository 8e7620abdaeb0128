/*
 * Lists the spaces an account can enter as a student, one per student record of that account, each
 * labelled with its school's organization.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Standard.Modularity;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics;

[Display(Name = nameof(R.StudentModule), ResourceType = typeof(R))]
[AppModule(DependsOn = [typeof(AcademicsModule)])]
public class StudentModule : AppModule<StudentModule>
{
    public override async Task<SpaceDefinition[]> Organizations(long? organizationId, long? accountId, DbContext dbContext, CancellationToken token)
    {
        var queryResults = await dbContext.Set<Student>()
       .Where(e => e.AccountId == accountId)
       .Select(e => new
       {
           Name = e.School.Organization.Name,
           Description = e.School.Organization.Description,
           Id = e.Id,
           OrganizationId = e.School.OrganizationId
       })
       .ToArrayAsync(token);

        // Each space carries the organization's name, description and id, the Student entity kind
        // and the student record id, so an account enrolled in two schools gets two spaces.
        return queryResults
            .Select(e => new SpaceDefinition(e.Name, e.Description, e.OrganizationId, EntityKind.Of<Student>(), e.Id))
            .ToArray();
    }
}
