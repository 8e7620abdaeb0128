/*
 * Seeds one school with a full set of linked sample records and reports progress under a single
 * notification operation. A single Create method does all the work, in a fixed order where each
 * step reads back what earlier steps stored: first people (accounts with portraits, students,
 * staff), then study structure (campaigns, grading and education systems, tracks, groups,
 * activities, buildings, disciplines, schedules), then economics (transactions, job positions,
 * bills), then per-campaign lessons and classes, and finally enrollments with payments, attendance
 * tickets and marks. Progress is reported against a step total computed up front and extended once
 * the group count is known. Any exception is
 * caught and returned as an error result rather than thrown.
 */
using galneTra.Data.Generator.Fakes;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Data.Standard;

namespace galneTra.Data.Generator;

public partial class DataGenerator
	: BaseAPI<School, DataGenerator>,
		IDataGenerator
{
	public async Task<IActionResult> Create (long schoolId, long bankAccountId, int studentsCount = 70, int staffsCount = 25, int tracksCount = 3, int academicsCount = 3, long?accountId = default, CancellationToken token = default)
	{
		try
		{
			var utcNow = DateTimeOffset.UtcNow;
			// Total used as the progress denominator; with the defaults it is 1 + 70 + 25 + 3 + 3
			// = 102.
			var maxSteps = 1 + studentsCount + staffsCount + tracksCount + academicsCount;
			// When no account is passed, the current account owns the notification and is later
			// passed to the enrollment faker.
			accountId ??= _account.Id;
			// Lazy loading is enabled because later steps walk school.Activities and school.Staffs
			// without explicit includes.
			var school = await _repository
				.WithLazyLoading()
				.FirstOrDefaultAsync(schoolId, token)
				.ConfigureAwait(false);
			// The id of this notification keys every Report call below, so all progress lands on
			// one operation.
			var operationId = (await _notifications.Created(school, new[] { accountId.Value }, token).ConfigureAwait(false)).Get<long>();
			var faculty = await _repository
				.Of<Staff>()
				.FirstOrDefaultAsync(e => e.AccountId == accountId && e.SchoolId == schoolId, token)
				.ConfigureAwait(false);
			// Students are reported starting at step 1; staff start at 1 + studentsCount, which is
			// 71 with the defaults.
			_notifications.Report(operationId, string.Format(Lang.Adding__0__students____, studentsCount), maxSteps, 1, token);
			await Enumerable.Range(0, studentsCount).RunAsync( async (_) => {
				var repository = _repository
					.Of<Account>(false)
					.WithLazyLoading();
				var user = _accountFaker.Generate();
				await repository
					.Of<Account>()
					.AddAsync(user, token)
					.ConfigureAwait(false);
				// Picks one of the resources portrait1 to portrait22, since Bogus Random.Int
				// includes both bounds; a missing resource casts to null and ends up in the
				// exception below.
				var portrait = (Image) Lang.ResourceManager.GetObject($"portrait{_faker.Random.Int(1, 22)}", CultureInfo.InvariantCulture);
				var portraitBytes = portrait?.AsByteArray();
				if (portraitBytes == null) {
					// Thrown inside the try, so it surfaces as the error result from the catch.
					throw new ArgumentException();
				}

				await using var fileStream = new MemoryStream(portraitBytes);
				var portraitFile = await _files
					.Save(school.Id, user.Id, fileStream, "file.png", string.Empty, token)
					.ConfigureAwait(false);
				// The account must already be added so its Id exists before the photo file is
				// saved under it and linked back.
				await repository
					.Update(user.Id)
					.Set(e => e.PhotoId, portraitFile.Id)
					.SaveAsync(token)
					.Throw()
					.ConfigureAwait(false);
				// The student record is tied to the new account and the school through the faker's
				// constructor arguments.
				await repository
					.Of<Student>()
					.AddAsync(new StudentFaker(user.Id, school.Id).Generate(), token)
					.ConfigureAwait(false);

			}, 1, token: token)
				.Throw()
				.ConfigureAwait(false);
			_notifications.Report(operationId, string.Format(Lang.Adding__0__teachers____, staffsCount), maxSteps, 1 + studentsCount, token);
			// Staff follow the same steps as students (account, portrait file, photo link,
			// profile), but run in a plain loop on the shared repository.
			for (var i = 0; i < staffsCount; i++)
			{
				var user = _accountFaker.Generate();
				await _repository
					.Of<Account>()
					.AddAsync(user, token)
					.ConfigureAwait(false);
				var portrait = (Image) Lang.ResourceManager.GetObject($"portrait{_faker.Random.Int(1, 22)}", CultureInfo.InvariantCulture);
				var portraitBytes = portrait?.AsByteArray();
				if (portraitBytes == null) {
					throw new ArgumentException();
				}
				await using var fileStream = new MemoryStream(portraitBytes);
				var portraitFile = await _files
					.Save(school.Id, user.Id, fileStream, "file.png", string.Empty, token)
					.ConfigureAwait(false);
				await _repository
					.Of<Account>()
					.Update(user.Id)
					.Set(e => e.PhotoId, portraitFile.Id)
					.SaveAsync(token)
					.Throw()
					.ConfigureAwait(false);
				await _repository
					.Of<Staff>()
					.AddAsync(new StaffFaker(user.Id, school.Id).Generate(), token)
					.ConfigureAwait(false);
			}
			// Persists the people created so far before the study structure is built on top of
			// them.
			await _repository
				.SaveAsync(token)
				.ConfigureAwait(false);

			_notifications.Report(operationId, Lang.Adding_Academics_years____, maxSteps, 1 + studentsCount + staffsCount, token);
			await _repository
				.Of<Campaign>()
				.AddAsync(_studyFaker.Academics(schoolId, academicsCount, token), token)
				.ConfigureAwait(false);
			// Campaigns are read back from the store so that later steps use their stored ids:
			// transactions, job positions, the per-campaign loop and enrollments.
			var campaigns = await _repository
				.Of<Campaign>()
				.Where(e => e.SchoolId == schoolId)
				.ToListAsync(token)
				.ConfigureAwait(false);
			_notifications.Report(operationId, Lang.Adding_tracks____, maxSteps, 1 + studentsCount + staffsCount + academicsCount, token);
			await _repository
				.Of<GradingSystem>()
				.AddAsync(_studyFaker.GradingSystems(), token)
				.ConfigureAwait(false);
			// Education systems are built from the grading systems just stored, so the grading
			// systems have to be added first.
			await _repository
				.Of<EducationSystem>(false)
				.AddAsync(_studyFaker.EducationSystems(await _repository
					.Of<GradingSystem>()
					.ToListAsync(token)
					.ConfigureAwait(false)), token)
				.ConfigureAwait(false);
			_repository.Clear();
			// Tracks are generated against every stored education system, which is why education
			// systems come before tracks.
			await _repository
				.Of<Track>()
				.AddAsync(_studyFaker.Tracks(schoolId, tracksCount, await _repository
					.Of<EducationSystem>()
					.ToListAsync(token)
					.ConfigureAwait(false)), token)
				.ConfigureAwait(false);
			_notifications.Report(operationId, Lang.Adding_groups____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount, token);
			var tracks = await _repository.Of<Track>()
				.Include(e => e.EducationSystem)
				.Where(e => e.SchoolId == schoolId)
				.ToListAsync(token)
				.ConfigureAwait(false);
			foreach (var track in tracks) {
				await _repository
					.Of<Group>()
					.AddAsync(_studyFaker.Groups(track), token)
					.ConfigureAwait(false);
			}
			// The include chain down to GradingSystem is needed because mark scores further down
			// read GradingSystem.Max from each group.
			var groups = await _repository
				.Of<Group>()
				.Include(e=>e.Track)
				.ThenInclude(e=>e.EducationSystem)
				.ThenInclude(e=>e.GradingSystem)
				.Where(e=>e.Track.SchoolId == schoolId)
				.ToListAsync(token)
				.ConfigureAwait(false);
			maxSteps += groups.Count + 14;
			_notifications.Report(operationId, Lang.Adding_activities____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count, token);
			await _repository
				.Of<Activity>()
				.AddAsync(_studyFaker.RandomActivities(schoolId), token)
				.ConfigureAwait(false);
			_notifications.Report(operationId, Lang.Adding_rooms____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 1, token);
			// Buildings receive the activities already stored, so activities have to be added
			// before rooms.
			await _repository
				.Of<Building>()
				.AddAsync(_studyFaker.RandomBuildings(school, await _repository.Of<Activity>().Where(e => e.SchoolId == schoolId).ToListAsync(token).ConfigureAwait(false), token), token)
				.ConfigureAwait(false);
			_notifications.Report(operationId, Lang.Adding_disciplines____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 2, token);
			foreach (var group in await _repository
				.Of<Group>()
				.Where(e => e.Track.SchoolId == schoolId)
				.ToListAsync(token)
				.ConfigureAwait(false)) {
				await _repository
					.Of<Discipline>()
					.AddAsync(_studyFaker.Disciplines(group, Randomizer.Random(2, 6), token), token)
					.ConfigureAwait(false);
			}
			await _repository.SaveAsync(token).ConfigureAwait(false);
			_notifications.Report(operationId, Lang.Adding_specialties____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 3, token);
			// Each discipline reached through one of the school's courses gets one random staff
			// member of the school; because there is no Distinct, a discipline used by several
			// courses gets one per course.
			_repository
				.Of<Course>()
				.Where(e => e.Group.Track.SchoolId == schoolId)
				.Select(e => e.Discipline)
				.ToList()
				.ForEach(e => {
					e.Staffs.Add(_repository
						.Of<Staff>()
						.Where(v => v.SchoolId == schoolId)
						.Random());
				});
			_notifications.Report(operationId, Lang.Adding_schedules____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 4, token);
			// Schedules are generated per group over a window from one month ago to one month
			// ahead, using the disciplines of that group's courses and the school's activities and
			// rooms.
			await _repository
				.Of<Schedule>()
				.AddAsync(_repository.Of<Track>()
					.Where(e => e.SchoolId == schoolId)
					.SelectMany(t => t.Groups)
					.ToList()
					.SelectMany(group => _studyFaker.RandomSchedules(
						group.Courses.ToList().Select(e=>e.Discipline).ToList(),
						_repository.Of<Activity>().Where(e=>e.SchoolId == schoolId).ToList(),
						_repository.Of<Room>().Where(e=>e.Building.SchoolId == schoolId).ToList(),
						DateTimeOffset.UtcNow.AddMonths(-1),
						DateTimeOffset.UtcNow.AddMonths(+1)))
					.ToList(), token)
				.ConfigureAwait(false);
			_notifications.Report(operationId, Lang.Adding_transactions____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 5, token);
			// One batch of transactions per campaign, all against the given bank account.
			foreach (var campaign in campaigns) {
				await _repository
					.Of<Payment>()
					.AddAsync(_economatFaker.GetTransactions(campaign, bankAccountId), token)
					.ConfigureAwait(false);
			}
			_notifications.Report(operationId, Lang.Adding_jobs____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 6, token);
			var teachers = await _repository.Of<Staff>()
				.Where(e => e.SchoolId == schoolId)
				.ToListAsync(token)
				.ConfigureAwait(false);
			// Each staff member gets job positions for a random subset of campaigns, whose size is
			// drawn starting at 1 and bounded by the school's campaign count.
			foreach (var teacher in teachers) {
				await _repository
					.Of<JobPosition>()
					.AddAsync(_economatFaker.GetJobPositions(
						teacher,
						campaigns
							.AsEnumerable()
							.Random(Randomizer.Random(1, _repository.Of<Campaign>().Set().Count(e=>e.SchoolId == schoolId)))
							.ToList()), token)
					.ConfigureAwait(false);
			}
			// Bills, lessons and classes are generated once per campaign, so their volume grows
			// with academicsCount.
			foreach (var campaign in campaigns)
			{
				_notifications.Report(operationId, Lang.Adding_bills____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 7, token);
				foreach (var group in await _repository
					.Of<Group>()
					.Where(e => e.Track.SchoolId == schoolId)
					.ToListAsync(token)
					.ConfigureAwait(false))
				{
					foreach (var item in _studyFaker.Invoices(group, campaign, Randomizer.Random(1, 3), token)!)
					{
						await _repository
							.Of<BillingPlan>()
							.AddAsync(item, token)
							.ConfigureAwait(false);
					}
				}
				_notifications.Report(operationId, Lang.Adding_lessons____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 8, token);
				foreach (var discipline in await _repository
					.Of<Discipline>()
					.Where(e => e.Courses.Any(c => c.Group.Track.SchoolId == schoolId))
					.ToListAsync(token)
					.ConfigureAwait(false))
				{
					await _repository
						.Of<Lesson>()
						.AddAsync(_studyFaker.RandomLessons(discipline, campaign, Randomizer.Random(1, 3), token), token)
						.ConfigureAwait(false);
				}
				_notifications.Report(operationId, Lang.Adding_classes____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 9, token);
				// Disciplines here are reached through the school's activities via lazy loading,
				// not through groups as in the lesson step.
				foreach (var discipline in school.Activities.SelectMany(e => e.Disciplines).ToList())
				{
					await _repository
						.Of<Class>()
						.AddAsync(_studyFaker.RandomClasses(discipline, campaign, await _repository
							.Of<Activity>()
							.Where(e => e.SchoolId == schoolId)
							.ToListAsync(token)
							.ConfigureAwait(false), Randomizer.Random(1, 3)), token)
						.ConfigureAwait(false);
				}
			}
			// Persists everything from the campaign loop before enrollments query groups, plans
			// and campaigns.
			await _repository
				.SaveAsync(token)
				.ConfigureAwait(false);
			_notifications.Report(operationId, Lang.Generating_enrolls____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 10, token);
			tracks = await _repository
				.Of<Track>()
				.Where(e => e.SchoolId == schoolId)
				.ToListAsync(token)
				.ConfigureAwait(false);
			// Students are ordered by Id, the first ten are left out of enrollments, and the rest
			// are split with Div; the result is indexed by each track's position in tracks.
			var tracksStudents = (await _repository
				.Of<Student>()
				.Where(e => e.SchoolId == schoolId)
				.OrderBy(e => e.Id)
				.ToListAsync(token)
				.ConfigureAwait(false))
				.Skip(10)
				.Div(tracks.Count)
				.ToList();
			foreach (var track in tracks) {
				_notifications.Report(operationId, Lang.Generating_enrollments_to_ + track.Name, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 11, token);
				var enrollments = _studyFaker.Enrolls(
					track,
					groups
						.Where(e => e.TrackId == track.Id)
						.ToList(),
					tracksStudents[tracks.IndexOf(track)].ToList(),
					campaigns,
					accountId.Value)
					.ToList();
				// A separate Enrollment repository is created for each track and disposed at the
				// end of that iteration; payments for the track go through it as well.
				using var repository = _repository.Of<Enrollment>(false);
				await repository
					.AddAsync(enrollments, token)
					.ConfigureAwait(false);
				_notifications.Report(operationId, Lang.Generating_payments_for_ + track.Name, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 12, token);
				// Enrollments are reloaded with group, track and plan items so that MakePayments
				// has the billing plan it needs.
				var payments = await _repository
					.Of<Enrollment>().Include(e => e.Group)
					.Include(e => e.Group.Track)
					.Include(e => e.Plan)
					.ThenInclude(e => e.Plan)
					.ThenInclude(e => e.Items)
					.Where(e => e.Group.TrackId == track.Id)
					.ToListAsync(token)
					.ConfigureAwait(false);
				foreach (var payment in payments) {
					await repository
						.Of<Payment>()
						.AddAsync(_economatFaker.MakePayments(payment, bankAccountId), token)
						.ConfigureAwait(false);
				}
			}

			// Attendance tickets and marks are gathered in memory for every group and added in two
			// batches at the end.
			var tickets = new List<Assiduity>();
			var marks = new List<Mark>();
			foreach (var group in groups) {
				// Only schedules whose activity is graded produce tickets and marks.
				foreach (var schedule in group.Courses.SelectMany(e => e.Discipline.Schedules.Where(schedule=>schedule.Activity.IsGraded)).ToList()) {
					// Only enrollments whose campaign ends after the time captured at the start
					// count as current.
					var enrolls = await _repository
						.Of<Enrollment>()
						.Where(e => e.GroupId == group.Id && e.Campaign.EndsOn > utcNow)
						.ToListAsync(token)
						.ConfigureAwait(false);
					foreach (var enrollment in enrolls.Select(e => e.Student).ToList()) {
						var state = Randomizer.Random(0,1) != 0;
						// A present student gets a tardiness of 1 to 30 minutes; an absent one
						// gets zero.
						tickets.Add(new Assiduity()
						{
							AccountId = enrollment.Account.Id,
							ScheduleId = schedule.Id,
							StaffId = school?.Staffs.First().Id ?? Id.Empty,
							EventDate = schedule.RRule.StartOn,
							IsPresent = state,
							Tardiness = state ? TimeSpan.FromMinutes(Randomizer.Random(1, 30)) : TimeSpan.Zero
						});
						marks.Add(new Mark() {
							StudentId = enrollment.Id,
							StaffId = school?.Staffs.First().Id ?? Id.Empty,
							ScheduleId = schedule.Id,
							Score = Randomizer.Random((int)(group.Track.EducationSystem.GradingSystem.Max / 2), (int)group.Track.EducationSystem.GradingSystem.Max),
							Coefficient = schedule.Discipline.Courses.FirstOrDefault(e => e.GroupId == group.Id)?.Coefficient ?? 1
						});
					}
				}
			}
			_notifications.Report(operationId, Lang.Saving_attendance_tickets____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 13, token);
			await _repository
				.Of<Assiduity>()
				.AddAsync(tickets, token)
				.ConfigureAwait(false);
			_notifications.Report(operationId, Lang.Saving_marks____, maxSteps, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 14, token);
			await _repository
				.Of<Mark>()
				.AddAsync(marks, token)
				.ConfigureAwait(false);

			_notifications.Report(operationId, Lang.Done, maxSteps, maxSteps, token);
			return Ok();
		}
		catch (Exception ex)
		{
			// Anything saved by the earlier SaveAsync calls is not undone here.
			return Error(ex);
		}
	}
}
