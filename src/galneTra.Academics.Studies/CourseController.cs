/*
 * Exposes HTTP endpoints for courses, each tied to a group and a discipline. Add and Delete pass
 * the base class AddAsync and DeleteAsync a callback that loads the course's group with its track
 * and school, then checks write permission on the school's organization before returning Ok. Add
 * may also have SchedulesService fill the group's schedule for that discipline. Reads map stored
 * courses to CourseModel.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.Scheduling;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Studies;

public class CourseController : ApiController<Course, CourseModel, CourseController>
{
	/// <summary>
	/// Used only by Add, to schedule a newly added discipline.
	/// </summary>
	private readonly SchedulesService _schedules;

	public CourseController(SchedulesService schedules, Factory factory) : base(factory) =>
		_schedules = schedules;

	public Task<IActionResult> Add(CourseCreateForm form, CancellationToken token) =>
		AddAsync(form, async entry =>
		{
			// Track and School are loaded because EnsureCanWrite needs the school's
			// OrganizationId; FirstAsync throws when no group has this id.
			var group = await _repository.Of<Group>(true)
			.Include(e => e.Track)
			.ThenInclude(e => e.School)
			.FirstAsync(e => e.Id == entry.GroupId, token);

			await EnsureCanWrite(group.Track.School.OrganizationId);
			var discipline = await _repository.Of<Discipline>().FirstAsync(e => e.Id == entry.DisciplineId, token);

			// Scheduling runs only when no course with the form's discipline exists yet, in any
			// group; the fill uses that discipline and the group's curriculum.
			if (!_repository.Of<Course>().Any(e => e.DisciplineId == form.DisciplineId)) await _schedules.Schedule(group, e => e.FillAsync(discipline, e.Group.CurriculumId), token);

			return Ok;
		});

	public Task<CourseModel> Get(Id id, CancellationToken token) => GetAsync<CourseModel>(id);

	[HttpGet("{groupId}/{disciplineId}")]
	public async Task<CourseModel> Get(Id groupId, Id disciplineId, CancellationToken token) => Map<CourseModel>((await _repository.FirstAsync(e => e.GroupId == groupId && e.DisciplineId == disciplineId, token))!);

	/// <summary>
	/// Filters by group only when queryFilter.GroupId is set, loads discipline specialists and
	/// group track, and returns the heaviest Weight first.
	/// </summary>
	public IAsyncEnumerable<CourseModel> Query([FromQuery(Name = "exclude_compulsory")] bool excludeCompulsory, [FromQuery(Name = "exclude_optional")] bool excludeOptional, [FromQuery(Name = "exclude_additional")] bool excludeAdditional, [FromQuery] QueryFilter queryFilter, CancellationToken token) =>
		Query<CourseModel>(queryFilter, e => queryFilter.GroupId == null || e.GroupId == queryFilter.GroupId, e => e.Include(v => v.Discipline).ThenInclude(v => v.Specialists).Include(v => v.Group.Track).OrderByDescending(v => v.Weight));

	[HttpDelete("{groupId}/{disciplineId}")]
	public async Task<IActionResult> Delete(Id groupId, Id disciplineId, CancellationToken token)
	{
		// DeleteAsync takes a single Id, so the group and discipline pair is resolved first; a
		// missing pair makes FirstAsync throw before any permission check.
		var course = await _repository.Of<Course>().FirstAsync(e => e.GroupId == groupId && e.DisciplineId == disciplineId, token);

		return await DeleteAsync(course.Id, async _ =>
		{
			var group = await _repository.Of<Group>(true)
				.Include(e => e.Track)
				.ThenInclude(e => e.School)
				.FirstAsync(e => e.Id == course.GroupId, token);

			// Same permission check as Add, against the organization of the course's group.
			await EnsureCanWrite(group.Track.School.OrganizationId);

			return Ok;
		});
	}
}
