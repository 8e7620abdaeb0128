/*
 * Serves sections of an organization through add, patch-update, delete, get and query actions.
 * Each write action hands its checks to a base helper as a callback that returns Error to refuse
 * the change or Ok to let it go on. Add and Update keep section names unique within one
 * organization, and Update also refuses an empty name. Delete is refused while any live campaign
 * still uses the section. Query can list the sections of one organization or of all of them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.ViewModels;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.EntityFrameworkCore;
using AcademicsResources = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.Academics.Campaigns
{
    public class SectionController(Platform.Standard.Constructs.Types.Factory factory)
        : ApiController<Section, SectionModel, SectionController>(factory)
    {
        public Task<IActionResult> Add(SectionCreateForm form, CancellationToken token)
        {
            return AddAsync(form, async entry =>
            {
                // The name only has to be unique inside the entry's organization, so two
                // organizations can each have a section with the same name.
                var exist = await _repository.Of<Section>().AnyAsync(e => e.OrganizationId == entry.OrganizationId
                                                                          && e.Name == entry.Name, token);
                if (exist)
                    return Error(Platform.Standard.Lang.SectionsService_Section_with_same_name_exist_);
                return Ok;
            });
        }

        public Task<IActionResult> Update(Id id,
            [FromBody] JsonPatchDocument<SectionModel> patchDocument,
            CancellationToken token)
        {
            return UpdateAsync((long)id, patchDocument,
                async (entry, _) =>
                {
                    // The error message is built from the section kind's display name, not from a
                    // fixed word.
                    if (entry.Name.IsEmpty())
                        return Error(string.Format(AcademicsResources.Update__0__name_can_not_be_empty_,
                            typeof(Section).Kind().GetName()));

                    // The e.Id != entry.Id test leaves the section itself out of the search, so
                    // saving it under its own name is not a duplicate. It is refused only if
                    // another section in the same organization already has that name.
                    var exist = await _repository.Of<Section>().AnyAsync(e => e.Id != entry.Id
                                                                              && e.OrganizationId == entry.OrganizationId
                                                                              && e.Name == entry.Name, token);
                    if (exist)
                        return Error(
                            ViewModels.Resources.R.SectionsService_Section_with_same_name_exist_);
                    return await OkAsync();
                });
        }

        public Task<IActionResult> Delete(Id id, CancellationToken token)
        {
            return DeleteAsync((long?)id, async entry =>
            {
                // Only campaigns without a DeletedOn stamp block deletion; soft-deleted ones are
                // ignored. The delete loads the entry alone, so its campaigns are loaded here.
                await _repository.Db().Entry(entry).Collection(e => e.Campaigns).LoadAsync(token);
                if (entry.Campaigns.Any(a => !a.DeletedOn.HasValue))
                    return Error(Platform.Standard.Lang.Depending_academics_should_be_deleted_before_deleting_the_section);
                return await OkAsync();
            });
        }

        public Task<SectionModel> Get(Id id, CancellationToken token) => GetAsync<SectionModel>((long)id);

        public async IAsyncEnumerable<SectionModel> Query([FromQuery] QueryFilter queryFilter,
            [EnumeratorCancellation] CancellationToken token)
        {
            // When no organization is given, the filter lets every section through; with
            // organization 7, only sections whose OrganizationId is 7 are returned.
            long? organizationId = queryFilter.OrganizationId?.Value;
            // Each section is loaded with its campaigns and their terms, and the results are
            // sorted by name in the query itself.
            await foreach (var model in Query<SectionModel>(
                               queryFilter, e => organizationId == null || e.OrganizationId == organizationId,
                               q => q.Include(v => v.Campaigns
                                   ).ThenInclude(v => v.Terms).OrderBy(v => v.Name)).ConfigureAwait(false))
                yield return model;
        }
    }
}
