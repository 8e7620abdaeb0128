using galneTra.Academics.Admissions;
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Studies.Fakes;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions.EntranceRules;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Branches.Tracks.Forms;
using galneTra.Academics.ViewModels.Schools.Enums;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using static galneTra.Academics.ViewModels.Resources.R;
using System.Runtime.CompilerServices;
using galneTra.Academics.Models.Groups;


namespace galneTra.Academics.Studies.Branches;
public class TrackController : ApiController<Track, TrackModel, TrackCreateForm, TrackUpdateForm, TrackController>
{
    private readonly AdmissionsService _admissions;
    private readonly StudyFaker _studyFaker;

    public TrackController(Factory factory,
                           StudyFaker studyFaker,
                           AdmissionsService admissions) : base(factory)
    {
        _studyFaker = studyFaker;
        _admissions = admissions;

    }

    /// <summary>
    /// Adds a track based on the specified form.
    /// </summary>
    /// <param name="form">The form containing the track details.</param>
    /// <param name="token">The cancellation token.</param>
    /// <returns>An <see cref="IActionResult"/> indicating the result of the operation.</returns>
    public Task<IActionResult> Add(TrackCreateForm form, CancellationToken token) => AddAsync(form,
        async entry =>
        {
            // Track names must be unique within a school; the same name may exist in other
            // schools.
            var exist = await _repository.AnyAsync(e => e.SchoolId == entry.SchoolId && e.Name == entry.Name,
                token);
            return exist
                ? Error(Track_with_same_name_and_cycle_exist)
                : Ok;
        }
        );

    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<TrackUpdateForm> patchDocument, CancellationToken token) => UpdateAsync(id, patchDocument, async (entry, v) =>
    {
        // The track being patched is excluded by its id, so saving it with its unchanged name is
        // not reported as a duplicate.
        var exist = await _repository.AnyAsync(e => e.SchoolId == entry.SchoolId && e.Id != entry.Id && e.Name == entry.Name, token);
        return exist
            ? Error(Track_with_same_name_and_cycle_exist)
            : Ok;
    });

    public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync(id, async entry =>
    {
        return Ok;
    });

    public Task<TrackModel> Get(Id id, CancellationToken token) => GetAsync<TrackModel>(id,
     e => e.Include(v => v.EducationSystem)
    );

    public Task<IActionResult> NextNumber(CancellationToken token) => NextNumberAsync();

    /// <summary>
    /// Queries the tracks based on the provided query filter.
    /// </summary>
    /// <param name="queryFilter">The query filter used to filter the results.</param>
    /// <param name="token">An optional cancellation token.</param>
    /// <returns>A collection of track models.</returns> 
    public async IAsyncEnumerable<TrackModel> Query([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        var query = from v in _repository.AsQueryable().Include(v => v.EducationSystem)
                    where queryFilter.SchoolId!.Value == v.SchoolId
                    select v;

        var result = query.Skip(queryFilter.Skip).Take(queryFilter.Take);
        foreach (var item in await result.ToListAsync(cancellationToken: token))
            yield return Map<TrackModel>(item);
    }

    public async Task<int> Count(Id schoolId, CancellationToken token)
    {
        return await _repository.AsQueryable()
            .Where(v => v.SchoolId == schoolId).CountAsync(token);
    }

    /// <summary>
    /// Gets eligible tracks for a student.
    /// </summary>
    public async IAsyncEnumerable<TrackModel> EligibleTracks(Id studentId, [EnumeratorCancellation] CancellationToken token)
    {
        var student = await _repository.Of<Student>().FirstOrDefaultAsync(studentId, token);
        var enrollments = await _repository.Of<Enrollment>().AsQueryable().Include(v => v.Group).Where(v => v.StudentId == student!.Id).ToListAsync(token);

        var tracks = await _repository.AsQueryable()
            .Where(v => v.SchoolId == student!.SchoolId)
            .ToListAsync(cancellationToken: token);

        // The student's career is the track of the latest education on the student's account.
        var careerName = NormalizeStr(await _repository.Of<Education>().Where(e => e.AccountId == student!.AccountId).OrderByDescending(e => e.EndsOn).Select(e => e.Track).FirstOrDefaultAsync(token));
        // A set makes the enrolled-track check a constant-time lookup for each track, and several
        // enrollments in one track collapse to one entry.
        var enrollmentTrackIds = new HashSet<Id>(enrollments.Select(e => (Id)e.Group.TrackId));

        var eligible = tracks.Where(t =>
        {
            // Tracks the student is already enrolled in are never offered again.
            if (enrollmentTrackIds.Contains(t.Id))
                return false;

            // A track is eligible only when its normalized name matches the normalized name of the
            // student's career, so a student without a career matches only tracks whose names
            // normalize the same way as a missing name.
            if (NormalizeStr(t.Name) != careerName)
                return false;

            return true;
        });

        foreach (var track in eligible)
        {
            yield return Map<TrackModel>(track);
        }
    }

    public async IAsyncEnumerable<EntranceRuleModel> TrackRules(Id schoolId, [EnumeratorCancellation] CancellationToken token)
    {
        var query = from v in _repository.Of<EntranceRule>().AsQueryable().Include(v => v.Group.Track)
                    where v.Group.Track.SchoolId == schoolId && v.Group.Track.EducationSystem!.Category == EducationCategory.HigherEducation
                    select v;
        // The rules are loaded in full before the first one is yielded.
        foreach (var item in await query.ToListAsync(cancellationToken: token))
            yield return Map<EntranceRuleModel>(item);
    }

    public async Task<int> GroupsCount(Id id, CancellationToken token)
    {
        // Counts the groups attached to this track, whatever their school.
        return await _repository.Of<Group>().CountAsync(v => v.TrackId == id, token);
    }

    public async IAsyncEnumerable<string> Diplomas(Id schoolId, [EnumeratorCancellation] CancellationToken token)
    {
        var category = EducationCategory.HigherEducation | EducationCategory.VocationalTraining;
        // The combined mask passes a track only when every flag of its own category lies inside
        // Higher Education or Vocational Training; by the rules of HasFlag, a category value of
        // zero also passes.
        // Categories are stored by name, so the flag test runs on the loaded tracks (in SQL it
        // would AND two names); a track without an education system has no diploma.
        var tracks = (await _repository.AsQueryable().Include(e => e.EducationSystem).Where(v => v.SchoolId == schoolId).ToListAsync(token))
            .Where(v => v.EducationSystem is not null && category.HasFlag(v.EducationSystem.Category)).ToList();
        string[] diplomaTitles = [.. tracks.Select(v =>
            {
                var eduSys = v.EducationSystem!;
                // A track counts as the education system's own course when its name equals the
                // name rebuilt from that system's acronym.
                var isOwnCourse = v.Name == eduSys.Name;
                // Vocational own-course tracks get only the system name plus a trailing space;
                // every other track gets "{system name} en {track name}", so a track "Y" under
                // system "X" gives "X en Y".
                return $"{(eduSys.Name!)} {(isOwnCourse && eduSys.Category == EducationCategory.VocationalTraining ? "" : $"en {v.Name}")}";
            })];

        foreach (var title in diplomaTitles)
            yield return title;
    }

    public async Task<Dictionary<string, int>> Levels(Id id, CancellationToken token)
    {
        var track = await _repository.FirstOrDefaultAsync(id, token);
        // The levels are those of the groups of the track's education system.
        var levels = await _repository.Of<Group>().AsQueryable().Where(v => v.Track.EducationSystemId == track!.EducationSystemId).Select(v => v.Level).Distinct()
            .ToDictionaryAsync(v => v.ToString(), v => v, token);
        // The result lists level names ordered by their level order.
        return levels.OrderBy(v => v.Value).Select((v, i) => new
        {
            v.Key,
            v.Value
        }).ToDictionary(v => v.Key, v => v.Value);
    }

    public Task<IActionResult> NumberExist(Id number, CancellationToken token) => NumberExistAsync(number!);

    // Trimmed, upper-cased and without accents, so names compare regardless of case and
    // diacritics; null stays null.
    private static string? NormalizeStr(string? value)
    {
        if (value is null)
            return null;
        var decomposed = value.Trim().Normalize(System.Text.NormalizationForm.FormD);
        var letters = decomposed.Where(c => System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark);
        return new string([.. letters]).Normalize(System.Text.NormalizationForm.FormC).ToUpperInvariant();
    }
}
