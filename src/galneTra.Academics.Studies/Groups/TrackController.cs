/*
 * HTTP endpoints for study tracks, built on a generic ApiController base that supplies the
 * repository, mapping and the add, update, delete and number-check helpers. Add, Update and Delete
 * hand those helpers a callback that returns Ok or an error result. The read endpoints query the
 * repository directly and map entities to view models. EligibleTracks also consults the admissions
 * service for each track.
 */
using galneTra.Academics.Admissions;
using galneTra.Data.Generator.Fakes;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Admissions;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.ViewModels.Admissions.EntranceRules;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.Branches.Tracks.Forms;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Humanizer;
using System.Linq;
using System.Runtime.CompilerServices;

namespace galneTra.Academics.Studies.Groups;

public class TrackController(Factory factory, StudyFaker studyFaker, AdmissionsService admissions) : ApiController<Track, TrackModel, GroupController>(factory)
{
    private readonly AdmissionsService _admissions = admissions;
    private readonly StudyFaker _studyFaker = studyFaker;

    public Task<IActionResult> Add(CreateTrackForm form, CancellationToken token)
    {
        return AddAsync(form, async entry => { return Ok(); });
    }

    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<UpdateTrackForm> patchDocument, CancellationToken token)
    {
        return UpdateAsync(id, patchDocument, async (entry, _) =>
        {
            // A name clash counts only when the other track has the same school, the same name and
            // the same cycle. The track itself is excluded by Id, so saving a track under its
            // current name is allowed.
            var result = await _repository.AnyAsync(e => e.SchoolId == entry.SchoolId && e.Id != entry.Id && e.Name == entry.Name && e.Cycle == entry.Cycle, token);
            if (result) return Error(Lang.Track_with_same_name_and_cycle_exist);
            return Ok();
        });
    }

    public Task<IActionResult> Delete(Id id, CancellationToken token)
    {
        return DeleteAsync(id, async (track, repository) =>
        {
            // Only groups with no DeletedOn value block deletion, so a track whose groups are all
            // soft-deleted can still be removed.
            var result = await track.Groups.AnyAsync(e => e.DeletedOn == null, token);
            if (result) return Error(Lang.Cancel_all_group_assignment);
            return Ok();
        });
    }

    public Task<TrackModel?> Get(Id id, CancellationToken token)
    {
        return GetAsync<TrackModel>(id);
    }

    public async Task<int> Count(Id schoolId, CancellationToken token)
    {
        return await _repository.GroupsCountAsync(schoolId, token);
    }

    public async Task<int> GroupsCount(Id id, CancellationToken token)
    {
        var tracks = _repository.Where(e => e.Id == id);
        // An unknown id yields 0 from FirstOrDefaultAsync. Groups.Count includes groups regardless
        // of DeletedOn.
        var result = await tracks.Select(e => e.Groups.Count).FirstOrDefaultAsync(token);
        return result;
    }

    public async IAsyncEnumerable<TrackModel> EligibleTracks(Id studentId, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        // FirstAsync throws when the student does not exist, so nothing is yielded for an unknown
        // student.
        var student = await _repository.Of<Student>(enableGlobalQuery: true).FirstAsync(studentId, token);
        // The query keeps tracks that are not deleted and have at least one active group, newest
        // first. The foreach then reads these rows synchronously.
        var tracks = _repository.Where(t => t.Groups.Any(e => e.DeletedOn == null) && t.DeletedOn == null).OrderByDescending(e => e.CreatedOn);
        foreach (var e in tracks)
        {
            if (token.IsCancellationRequested) yield break;
            // Tracks the admissions service reports the student as graduated from are skipped
            // rather than returned.
            if (_admissions.IsGraduated(student, e)) continue;
            yield return Map<TrackModel>(e);
        }
        yield break;
    }

    public async Task<List<string>> Cycles(Id schoolId, CancellationToken token)
    {
        var literal = await _repository.AllCyclesAsync(schoolId, token);
        return literal;
    }

    public async Task<List<string>> Diplomas(Id schoolId, CancellationToken token)
    {
        var literal = await _repository.AllDiplomasAsync(schoolId, token);
        return literal;
    }

    public async IAsyncEnumerable<EntranceRuleModel> TrackRules(Id schoolId, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        // Rules are streamed newest first and mapped one at a time. Enumeration stops as soon as
        // cancellation is requested.
        var rules = _repository.Of<EntranceRule>().Where(e => e.Group.Track.SchoolId == schoolId).OrderByDescending(e => e.CreatedOn).AsEnumerable();
        foreach (var rule in rules)
        {
            if (token.IsCancellationRequested) yield break;
            var result = Map<EntranceRuleModel>(rule);
            yield return result;
        }
    }


    public async Task<Dictionary<string, int>> Levels(Id id, CancellationToken token)
    {
        var levels = new Dictionary<string, int>();
        var level = 1;
        // The track is fetched again on every pass. For a missing track, Duration is null, the
        // comparison is false and an empty dictionary is returned. For Duration 3, the loop adds
        // entries for levels 1, 2 and 3.
        while (level <= (await _repository.FirstOrDefaultAsync(id, token))?.Duration)
        {
            // Each key is the ordinal in feminine form, titleized, followed by a space and
            // Lang.Grade.
            levels.Add(level.Ordinalize(GrammaticalGender.Feminine).Titleize() + " " + Lang.Grade, level);
            level++;
        }
        return levels;
    }

    // Number Exist
    public Task<IActionResult> NumberExist(Id number, CancellationToken token)
    {
        return NumberExistAsync(number);
    }
}
