/*
 * Exposes API actions for disciplines and the courses that tie each discipline to a group, along
 * with staff specialties in disciplines. Writes go through the inherited AddAsync, UpdateAsync and
 * DeleteAsync helpers; each passes a callback that checks write access against the organization of
 * the school that owns the group, then adjusts the courses. Read actions stream models one at a
 * time, and several build track → group → discipline trees. TracksOf is shared by SpecialtyTree
 * and ByTracks so both load the same organization-wide track set.
 */
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Academics.ViewModels.Studies.Disciplines.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.JsonPatch.Operations;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace galneTra.Academics.Studies;

public class DisciplineController(Platform.Standard.Constructs.Types.Factory factory) :
	ApiController<Discipline, DisciplineModel, DisciplineController>(factory)
{
	public Task<IActionResult> Add(DisciplineCreateForm form, CancellationToken token)
	{
		#region Call
		// The callback turns a create form with no course into an error; otherwise every course is
		// attached to the form's group and to the new discipline.
		return AddAsync(form, async entry =>
		{
			if (entry.Courses.FirstOrDefault() is not Course record)
				return Error(R.No_course_found);
			Group group = await _repository.Of<Group>(true).Include(e => e.Track)
				.ThenInclude(e => e.School).Include(e => e.Courses).FirstAsync(form.GroupId, token);
			await EnsureCanWrite(group.Track?.School?.OrganizationId);
			// A blank number falls back to the discipline name.
			if (entry.Number.IsEmpty()) entry.Number = entry.Name;
			foreach (Course course in entry.Courses.ToList())
			{
				course.GroupId = group.Id;
				course.DisciplineId = entry.Id;
				// Weights below 1 are raised to 1: a weight of 0 or -2 becomes 1, while 3 stays 3.
				course.Weight = course.Weight < 1 ? 1 : course.Weight;
			}
			return Ok;
		});
		#endregion
	}
	public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<DisciplineUpdateForm> patchDocument,
		CancellationToken token)
	{
		#region Call
		return UpdateAsync(id, patchDocument, async (entry, form) =>
		{
			// Only patch operations whose path ends in "Courses" (in any letter case) and that
			// carry a value are used to rebuild the course list.
			Operation[] operations = [.. patchDocument.Operations
				.Where(e => e.path.EndsWith(nameof(Discipline.Courses), StringComparison.OrdinalIgnoreCase))
				.Where(e => e.value != null)];
			// Each operation value holds a JSON array of course forms, and the arrays are
			// flattened into one list; a value whose string form is null reads as an empty array.
			CourseCreateForm[] coursesForms = operations.SelectMany(e =>
				JsonSerializer.Deserialize<CourseCreateForm[]>(
					e.value?.ToString() ?? "[]", _factory.New<Settings>().JsonSetting)!).ToArray();
			// The collection is cleared and refilled only with the courses named in the patch, so
			// any course left out is dropped from the discipline.
			entry.Courses.Clear();
			foreach (CourseCreateForm courseForm in coursesForms)
			{
				Course course = await _repository.Of<Course>(true).Include(e => e.Group)
					.ThenInclude(e => e.Track).ThenInclude(e => e.School)
					.FirstAsync(courseForm.Id, token);
				await EnsureCanWrite(course.Group?.Track?.School?.OrganizationId);
				// Once any mark with a positive score exists for a schedule of this discipline,
				// weight and requirement are frozen for every course in the patch, but the course
				// is still re-added.
				if (await _repository.Of<Mark>(true).AnyAsync(e =>
					e.Schedule.DisciplineId == entry.Id && e.Score > 0, token) == false)
				{
					course.Weight = courseForm.Weight;
					course.Requirement = courseForm.Requirement;
				}
				entry.Courses.Add(course);
			}
			return Ok;
		});
		#endregion
	}
	public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync(id, async entry =>
	{
		// The ids are captured first, and the collection is then replaced with courses loaded
		// fresh from the repository under those ids.
		List<long> coursesIds = entry.Courses.Select(e => e.Id).ToList();
		entry.Courses = (await _repository.Of<Course>(true).Where(e => coursesIds.Contains(e.Id))
			.ToHashSetAsync(token)).ToObservableHashSet();
		foreach (Course course in entry.Courses)
		{
			Group group = await _repository.Of<Group>(true).Include(e => e.Track)
				.ThenInclude(e => e.School).FirstAsync(course.GroupId, token);
			// Write access is checked for the organization of every course's group, so one foreign
			// group is enough to block the delete.
			await EnsureCanWrite(group.Track!.School!.OrganizationId);
		}
		return Ok;
	});
	public Task<DisciplineModel> Get(Id id, CancellationToken token) =>
		GetAsync<DisciplineModel>(id, e => e.Include(v => v.Courses));
	[HttpPatch]
	public async Task<IActionResult> Specialty(Id staffId, Id disciplineId,
		bool? specialty, CancellationToken token)
	{
		Discipline discipline = await _repository.Of<Discipline>(true).WithTracking()
			.Include(d => d.Specialists).FirstAsync(disciplineId, token);
		await EnsureCanWrite(discipline);
		Staff staff = await _repository.Of<Staff>(true).FirstAsync(staffId, token);
		// Membership is tested by staff id; a null specialist list counts as not containing the
		// staff member.
		bool contains = (discipline.Specialists?.Any(s => s.Id == staffId)).GetValueOrDefault();
		// True adds a missing specialist and false removes a present one; null, or a request that
		// matches the current state, changes nothing, yet the update is still saved.
		if (specialty == true && contains == false)
		{
			discipline.Specialists ??= [];
			discipline.Specialists.Add(staff);
		}
		else if (specialty == false && contains == true)
		{
			discipline.Specialists.Remove(staff);
		}
		return await _repository.UpdateAsync(discipline, token);
	}
	public async IAsyncEnumerable<CourseModel> ByStudent(Id studentId,
		[EnumeratorCancellation] CancellationToken token)
	{
		WithLazyLoading();
		DateTimeOffset utcNow = DateTimeOffset.UtcNow;
		CourseModel? result = null;
		Student student = await _repository.Of<Student>(true).WithLazyLoading().Include(e => e.Marks).ThenInclude(e => e.Schedule).FirstAsync(e => e.Id == studentId, token);
		// Only enrollments whose campaign has not ended yet are kept, with the latest-ending
		// campaign first.
		List<Enrollment> enrollments = student
			.Enrollments
			.Where(e => e.Campaign.EndsOn >= utcNow)
			.OrderByDescending(e => e.Campaign.EndsOn)
			.ToList();
		foreach (Enrollment enroll in enrollments)
		{
			// Within an enrollment, courses are listed from the highest weight down.
			IOrderedQueryable<Course> courses = _repository.Of<Course>(true).Where(e => e.GroupId == enroll.GroupId)
				.OrderByDescending(e => e.Weight);
			foreach (Course course in courses)
			{
				// The marks counted for a course are the student's undeleted marks in the course's
				// discipline, scheduled between the campaign's start and end.
				IQueryable<Mark> marks = student.Marks.Where(e => e.Schedule?.DisciplineId ==
					course?.DisciplineId && e.Schedule?.RRule.StartOn >= enroll.Campaign?.StartOn
						&& e.Schedule?.RRule.StartOn <= enroll.Campaign?.EndsOn && e.DeletedOn == null).AsQueryable();
				// Number shows the mark count, such as "3 exams" for three marks. Description
				// shows the average: scores 12 and 16 give 14, shown as "14 /20" when the grading
				// system has no maximum.
				result = new CourseModel()
				{
					DisciplineId = (Id)(course.Discipline?.Id ?? (long)Id.Empty),
					Id = (Id)course.Id,
					Name = course.Discipline?.Name,
					Number = marks.Any() ? marks.Count().ToString("## 'exams'") : string.Empty,
					Requirement = course.Requirement,
					Weight = course.Weight,
					WeightString = $"{(course.Group?.Track?.EducationSystem
						.StudySystem == StudySystem.PerClass ? R.Coeff_ : R.Credit__)}{course.Weight}",
					Description = marks.Any() ? string.Format(R.Average__0_, (marks.Sum(e =>
						e.Score) / marks.Count()).ToString($"0.## '/{course.Group?.Track?.EducationSystem
							.GradingSystem.Max ?? 20}'")) : R.No_exam,
				};
				yield return Map<CourseModel>(result);
			}
		}
		await Task.CompletedTask;
	}
	public async IAsyncEnumerable<HierarchicalModel> ByGroups([FromQuery] QueryFilter queryFilter,
		[EnumeratorCancellation] CancellationToken token)
	{
		WithLazyLoading();
		HierarchicalModel? result = null;
		Student student = await _repository.Of<Student>(true).FirstAsync(queryFilter.StudentId!, token);
		result = null;
		await EnsureCanRead(student.School?.OrganizationId);
		result = null;
		// The tracks of the student's school are ordered by education level, then study system,
		// then name, and arrive with their groups' courses, disciplines and enrollments.
		List<Track> tracks = await _repository.Of<Track>(true).Include(e => e.EducationSystem)
			.Include(e => e.Groups).ThenInclude(e => e.Courses).ThenInclude(e => e.Discipline)
			.Include(e => e.Groups).ThenInclude(e => e.Enrollments)
				.Where(e => e.SchoolId == student.SchoolId).OrderBy(e => e.EducationSystem.Level).ThenBy(e =>
					e.EducationSystem.StudySystem).ThenBy(e => e.Name)
				.ToListAsync(token);
		foreach (Track track in tracks)
		{
			// Groups are kept when no student id is given or when the student is enrolled in them,
			// then ordered by level and name.
			foreach (Group group in track.Groups.Where(e => (long?)queryFilter.StudentId == null ||
				e.Enrollments.Any(v => v.StudentId == (long?)queryFilter.StudentId))
					.OrderBy(e => e.Level).ThenBy(e => e.Name))
			{
				result = new()
				{
					Id = (Id)group.Id,
					Title = group.Name,
					SubTitle = track.Name,
					Children = group.Courses.Select(e => e.Discipline).Select(discipline => new
						Child()
						{
							Id = (Id)discipline!.Id,
							IconId = group.Id,
							Title = discipline.Name,
							SubTitle = discipline.Number,
							Name = group.Name,
						}).ToObservableCollection()
				};
				// A group with no courses yields nothing; the children of any other group are
				// sorted by discipline title.
				if (result.Children.Count == 0)
					continue;
				result.Children = [.. result.Children.OrderBy(e => e.Title)];
				if (result.Children.Count == 0)
					continue;
				yield return result;
			}
		}
		await Task.CompletedTask;
	}
	/// <summary>The disciplines a group has courses for.</summary>
	public async IAsyncEnumerable<DisciplineModel> Query([FromQuery] QueryFilter queryFilter,
		[EnumeratorCancellation] CancellationToken token)
	{
		// A missing group id is compared as null in the course filter.
		long? groupId = queryFilter.GroupId?.Value;
		foreach (Discipline discipline in await _repository.Of<Course>(true).Where(e => e.GroupId == groupId)
			         .Select(e => e.Discipline!).OrderBy(e => e.Name).ToListAsync(token))
			yield return Map<DisciplineModel>(discipline);
	}

	/// <summary>The disciplines the group has courses for that the other group has none for yet.</summary>
	public async IAsyncEnumerable<DisciplineModel> NonCourses(Id groupId, Id forGroupId,
		[EnumeratorCancellation] CancellationToken token)
	{
		// Example: with group 5 and forGroup 7, a discipline taught in group 5 is returned only if
		// none of its courses belong to group 7.
		long group = groupId, forGroup = forGroupId;
		foreach (Discipline discipline in await _repository.Of<Course>(true)
			         .Where(e => e.GroupId == group && !e.Discipline!.Courses.Any(c => c.GroupId == forGroup))
			         .Select(e => e.Discipline!).OrderBy(e => e.Name).ToListAsync(token))
			yield return Map<DisciplineModel>(discipline);
	}

	/// <summary>The staff members who have the discipline as a specialty.</summary>
	public async IAsyncEnumerable<galneTra.Platform.ViewModels.Hr.Staffs.StaffModel> Staffs(Id? disciplineId,
		[EnumeratorCancellation] CancellationToken token)
	{
		long? id = disciplineId?.Value;
		foreach (Staff staff in await _repository.Of<Discipline>(true).Where(e => e.Id == id).SelectMany(e => e.Specialists)
			         .Include(e => e.Account).ToListAsync(token))
			yield return Map<galneTra.Platform.ViewModels.Hr.Staffs.StaffModel>(staff);
	}

	/// <summary>The staff member's specialties.</summary>
	public async IAsyncEnumerable<galneTra.Academics.ViewModels.Hr.SpecialtyModel> Specialties(Id staffId,
		[EnumeratorCancellation] CancellationToken token)
	{
		// Id and DisciplineId are both filled from the discipline id.
		long id = staffId;
		foreach (Discipline discipline in await _repository.Of<Discipline>(true).Where(e => e.Specialists.Any(s => s.Id == id))
			         .OrderBy(e => e.Name).ToListAsync(token))
			yield return new galneTra.Academics.ViewModels.Hr.SpecialtyModel
			{
				Id = (Id)discipline.Id, DisciplineId = (Id)discipline.Id, FullName = discipline.Name, Description = discipline.Description
			};
	}

	/// <summary>
	/// The tracks of the staff member's organization, their groups and the groups' disciplines, the staff member's
	/// specialties selected; without showAll, only the specialties.
	/// </summary>
	public async IAsyncEnumerable<HierarchicalModel> SpecialtyTree(Id staffId, [FromQuery] bool showAll,
		[EnumeratorCancellation] CancellationToken token)
	{
		Staff staff = await _repository.Of<Staff>(true).FirstAsync(staffId, token);
		// The ids of the staff member's specialties serve twice: to filter disciplines when
		// showAll is false, and to set Selected on each one.
		long[] specialties = await _repository.Of<Discipline>(true).Where(e => e.Specialists.Any(s => s.Id == staff.Id))
			.Select(e => e.Id).ToArrayAsync(token);
		foreach (Track track in await TracksOf(staff.OrganizationId, token))
		{
			// Groups left with no disciplines after filtering are dropped, and a track is returned
			// only when at least one of its groups remains.
			var groups = track.Groups.OrderBy(e => e.Name).Select(group => new Child
			{
				Id = (Id)group.Id,
				Title = group.Name,
				GrandChild = group.Courses.Select(e => e.Discipline!).Where(e => showAll || specialties.Contains(e.Id))
					.Select(e => new GrandChild { Id = (Id)e.Id, Title = e.Name, SubTitle = e.Number, Selected = specialties.Contains(e.Id) })
					.ToObservableCollection()
			}).Where(e => e.GrandChild!.Count > 0).ToObservableCollection();
			if (groups.Count > 0)
				yield return new HierarchicalModel { Id = (Id)track.Id, Title = track.Name, Children = groups };
		}
	}

	/// <summary>The tracks of the staff member's organization with their groups.</summary>
	public async IAsyncEnumerable<galneTra.Academics.ViewModels.Branches.Tracks.TrackGroupsModel> ByTracks(
		[FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
	{
		Staff staff = await _repository.Of<Staff>(true).FirstAsync(queryFilter.StaffId!, token);
		foreach (Track track in await TracksOf(staff.OrganizationId, token))
			yield return new galneTra.Academics.ViewModels.Branches.Tracks.TrackGroupsModel
			{
				Id = (Id)track.Id,
				Name = track.Name,
				EducationSystem = Map<galneTra.Academics.ViewModels.Branches.EducationSystems.EducationSystemModel>(track.EducationSystem),
				Groups = track.Groups.OrderBy(e => e.Name).Select(Map<galneTra.Academics.ViewModels.Branches.Groups.GroupModel>).ToObservableCollection()
			};
	}

	/// <summary>
	/// Returns the tracks whose school belongs to the given organization, ordered by name, with
	/// each group's courses and disciplines loaded so callers can walk the tree in memory.
	/// </summary>
	private Task<List<Track>> TracksOf(long organizationId, CancellationToken token) => _repository.Of<Track>(true)
		.Include(e => e.Groups).ThenInclude(e => e.Courses).ThenInclude(e => e.Discipline)
		.Where(e => _repository.Of<School>(true).Any(s => s.Id == e.SchoolId && s.OrganizationId == organizationId))
		.OrderBy(e => e.Name).ToListAsync(token);

	public async IAsyncEnumerable<string?> StudyLanguages(
		[EnumeratorCancellation] CancellationToken token)
	{
		// Distinct non-blank study languages stored on disciplines come first, followed by four
		// fixed language names from resources.
		foreach (string? discipline in _repository.Of<Discipline>(true)
			.Where(e => !string.IsNullOrWhiteSpace(e.StudyLanguage)).Select(
				m => m.StudyLanguage).Distinct())
			yield return discipline;
		yield return R.English;
		yield return R.French;
		yield return R.Chinese;
		yield return R.Fula;
		await Task.CompletedTask;
	}
}
