/*
 * Exposes section endpoints that hand each request to the ApiController base helpers, passing
 * callbacks that check the incoming entry and return Error to refuse or Ok to accept. Add and
 * Update refuse a name already used by another section. Delete refuses while any linked campaign
 * is still live, and Query streams sections with their campaigns and terms.
 */
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Sections.Forms;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;
using static galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Academics.Studies.Campaigns
{
	public class SectionController(Factory factory) : ApiController<Section, SectionModel, SectionController>(factory)
	{
		public Task<IActionResult> Add(SectionCreateForm form, CancellationToken token)
			=> AddAsync(form, async entry =>
			{
				bool sectionExist = await _repository.Of<Section>(true)
											.AnyAsync(e => e.Name == entry.Name, token);

				if (sectionExist) return Error(SectionsService_Section_with_same_name_exist_);

				return Ok;
			});

		public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<SectionModel> patchDocument, CancellationToken token)
			 => UpdateAsync(id, patchDocument, async (entry, _) =>
			 {
				 if (entry.Name.IsEmpty()) return Error("Section name can not be empty");

				 bool sectionExist = await _repository.Of<Section>(true)
											.AnyAsync(e => e.Id != entry.Id && e.Name == entry.Name, token);

				 if (sectionExist) return Error(SectionsService_Section_with_same_name_exist_);

				 // Only Name is copied onto the stored section, so other patched fields are not
				 // written by this callback.
				 Section section = await _repository.Of<Section>(true)
									 .FirstAsync(entry.Id, token);

				 section.Name = entry.Name;

				 return await OkAsync();
			 });

		public Task<IActionResult> Delete(Id id, CancellationToken token)
			 => DeleteAsync(id, async entry =>
			 {
				 // A campaign counts as live when DeletedOn has no value, so campaigns already
				 // marked deleted do not block deletion.
				 bool exist = entry.Campaigns.Any(a => !a.DeletedOn.HasValue);

				 if (exist)
					 return Error(Depending_academics_should_be_deleted_before_deleting_the_section);

				 return await OkAsync();
			 });

		public Task<SectionModel> Get(Id id, CancellationToken token)
			=> GetAsync<SectionModel>(id);

		public async IAsyncEnumerable<SectionModel> Query(Id schoolId, [FromQuery] QueryFilter queryFilter, 
															[EnumeratorCancellation] CancellationToken token)
		{
			// Campaigns and their terms are included so each returned model can carry them, and
			// results stream in name order.
			await foreach (var e in Query<SectionModel>(queryFilter, null,
				q => q.Include(e => e.Campaigns).ThenInclude(v => v.Terms)
					 .OrderBy(v => v.Name)).WithCancellation(token))
				yield return e;
		}
	}
}
