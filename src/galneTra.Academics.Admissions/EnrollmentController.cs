/*
 * Serves the enrollment endpoints for students: creating, updating and deleting enrollments and
 * reading them by student, group, number, level or campaign. Adding an accepted enrollment that
 * has a plan subscribes the student's account book to that plan's campaign and gives the book its
 * own copy of each top-level plan invoice. Deleting cancels that subscription, and so does the
 * update callback. The read endpoints load a student with lazy loading and then filter, order and
 * group the enrollments in memory. Breakdown instead groups in the database and builds a tree:
 * campaign, then tracks, then levels.
 */
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Admissions;
using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Resources;
using Messages = galneTra.Academics.ViewModels.Resources.R;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Dashboards;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using Humanizer;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.Admissions;

/// <summary>Manages student enrollments and their state transitions.</summary>
public sealed partial class EnrollmentController : ApiController<Enrollment, EnrollmentModel, EnrollmentCreateForm, EnrollmentUpdateForm, EnrollmentController>
{
	/// <summary>
	/// Account book service used to subscribe a student's book to a payment plan, cancel that
	/// subscription and estimate level transitions.
	/// </summary>
	private readonly IAccountBookService _accountBooks;
	/// <summary>
	/// Admissions service that supplies the streamed results for Query and Eligible.
	/// </summary>
	private readonly AdmissionsService _admissions;

	/// <summary>Initializes a new instance.</summary>
	public EnrollmentController(AdmissionsService admissions, IAccountBookService accountBooks, Factory factory) : base(factory)
	{
		// Both services are stored for the controller's lifetime; the base class receives the
		// factory.
		_admissions = admissions;
		_accountBooks = accountBooks;
	}

	/// <summary>Links the entry to the group's own courses for the disciplines the form names.</summary>
	private async Task<IActionResult> CreateEntryAsync(Enrollment entry, EnrollmentCreateForm form, CancellationToken token)
	{
		// Only the group's own courses are linked: a discipline in the form with no course in the
		// entry's group is dropped, and a discipline listed twice still yields each matching
		// course once, because the query returns each course row a single time.
		var disciplineIds = form.Courses.Select(e => (long)e.DisciplineId).ToList();
		var courses = await _repository.Of<Course>().Where(e => e.GroupId == entry.GroupId && disciplineIds.Contains(e.DisciplineId)).ToListAsync(token);
		// The entry's course set is replaced with the query result, not merged into it.
		entry.Courses = new(courses);
		return Ok;
	}

	/// <summary>Adds a new enrollment and ensures the student's account book is subscribed to the campaign.</summary>
	public Task<IActionResult> Add(EnrollmentCreateForm form, CancellationToken token)
		=> AddAsync(form,
			entry => CreateEntryAsync(entry, form, token),
			async entry =>
			{
				// Only an accepted enrollment with a plan touches finance. Pending or plan-less
				// enrollments are added with no subscription and no invoices.
				if (entry.Status == EnrollmentStatus.Accepted && entry.PlanId.HasValue)
				{
					// The plan's campaign start and end bound the subscription. FirstAsync
					// requires the group plan row to exist.
					var plan = await _repository.Of<GroupPaymentPlan>(true).Where(e => e.Id == entry.PlanId).Select(e => new { PlanId = e.PaymentPlan.Id, CampaignStart = e.PaymentPlan.Campaign.StartOn, CampaignEnd = e.PaymentPlan.Campaign.EndsOn }).FirstAsync(token);
					var student = await _repository.Of<Student>(true).Where(s => s.Id == entry.StudentId).Select(s => new { s.Id, s.AccountBookId }).FirstAsync(token);
					// Throw is applied to the subscription result before any invoice copies are
					// made.
					await _accountBooks.Subscribe(student.AccountBookId, plan.PlanId, plan.CampaignStart, plan.CampaignEnd, token).Throw();
					// The student's own copy of each invoice of the plan, on the student's book: the student's dues are
					// read there and the payments land there.
					foreach (var invoice in await _repository.Of<galneTra.Platform.Models.Finance.Payments.Invoice>(true).Where(e => e.PaymentPlanId == plan.PlanId && e.ParentId == null && !e.Children.Any(v => v.AccountBookId == student.AccountBookId)).ToListAsync(token))
						await _repository.Of<galneTra.Platform.Models.Finance.Payments.Invoice>(true).AddAsync(new galneTra.Platform.Models.Finance.Payments.Invoice { Name = invoice.Name, Description = invoice.Description, Footer = invoice.Footer, DueOn = invoice.DueOn, PaymentPlanId = invoice.PaymentPlanId, ParentId = invoice.Id, AccountBookId = student.AccountBookId.GetValueOrDefault(), Amount = new() { Value = invoice.Amount!.Value, Currency = invoice.Amount.Currency, Country = invoice.Amount.Country } }, token).Throw();
				}

				// Reached for every enrollment, including those that skipped the finance block.
				return Ok;
			});

	/// <summary>Deletes an enrollment and cancels the student's payment plan subscription.</summary>
	public Task<IActionResult> Delete(Id id, CancellationToken token)
		=> DeleteAsync(id, _ => OkAsync(), async entry =>
		{
			// With no entry there is nothing to cancel.
			if (entry is null) return Ok;

			// Student and plan are looked up with FirstOrDefault, so a missing student or an
			// enrollment without a plan skips the cancellation instead of failing the delete.
			var student = await _repository.Of<Student>(true).Where(s => s.Id == entry.StudentId).Select(s => new { s.Id, s.AccountBookId }).FirstOrDefaultAsync(token);
			var plan = await _repository.Of<GroupPaymentPlan>(true).Where(e => e.Id == entry.PlanId).Select(e => new { e.PaymentPlanId }).FirstOrDefaultAsync(token);

			if (student is not null && plan is not null)
				await _accountBooks.Cancel(student.AccountBookId, plan.PaymentPlanId, token).Throw();

			return Ok;
		});

	/// <summary>Gets an enrollment.</summary>
	public Task<EnrollmentModel> Get(Id id, CancellationToken token)
		=> GetAsync<EnrollmentModel>((long)id);

	/// <summary>Updates an enrollment.</summary>
	public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<EnrollmentUpdateForm> patchDocument, CancellationToken token)
		=> UpdateAsync(id, patchDocument, async (entry, form) =>
		{
			// With no entry there is nothing to cancel.
			if (entry is null) return Ok;

			// Same lookup as in Delete: the plan subscription on the student's book is cancelled
			// only when both the student and the group plan are found.
			var student = await _repository.Of<Student>(true).Where(s => s.Id == entry.StudentId).Select(s => new { s.Id, s.AccountBookId }).FirstOrDefaultAsync(token);
			var plan = await _repository.Of<GroupPaymentPlan>(true).Where(e => e.Id == entry.PlanId).Select(e => new { e.PaymentPlanId }).FirstOrDefaultAsync(token);

			if (student is not null && plan is not null)
				await _accountBooks.Cancel(student.AccountBookId, plan.PaymentPlanId, token).Throw();

			return Ok;
		});

	/// <summary>
	/// Returns the next enrollment number from the base controller.
	/// </summary>
	public Task<IActionResult> NextNumber(CancellationToken token)
		=> NextNumberAsync();

	/// <summary>The enrollment of that number (none when no enrollment has it).</summary>
	public async Task<EnrollmentModel?> ByNumber(string number, CancellationToken token)
		=> await ByNumberAsync(number) is Enrollment enrollment ? await Get(enrollment.Id, token) : null;

	/// <summary>Queries enrollments matching the given filter.</summary>
	public async IAsyncEnumerable<EnrollmentModel> Query([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
	{
		// Streams the admissions service results one by one, passing false as its second argument.
		await foreach (var result in _admissions.AdmitApplicants(queryFilter, false, token).WithCancellation(token))
			yield return result;
	}

	/// <summary>Gets the current active enrollment for a student.</summary>
	public async Task<IActionResult> By(Id studentId, CancellationToken token)
	{
		// The student is loaded with lazy loading on, so the Enrollments and Group navigations
		// used below are fetched as they are touched.
		var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(studentId, token);
		if (student is null) return Ok;

		// The current enrollment is the accepted one whose group has the highest level. For
		// example, accepted enrollments at levels 2 and 3 give the level 3 one.
		var current = student.Enrollments
			.Where(e => e.Status == EnrollmentStatus.Accepted)
			.MaxBy(e => e.Group.Level);

		return OkAt(Map<EnrollmentModel>(current));
	}

	/// <summary>Gets the enrollment for a student in a specific group.</summary>
	[HttpGet("by/{studentId}/{groupId}")]
	public async Task<IActionResult> By(Id studentId, Id groupId, CancellationToken token)
	{
		var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(studentId, token);

		// Takes the first enrollment in that group, or maps null when the student or such an
		// enrollment is missing.
		return OkAt(Map<EnrollmentModel>(student?.Enrollments.FirstOrDefault(e => e.GroupId == groupId)));
	}

	/// <summary>Gets the current enrollment level for a student.</summary>
	public async Task<IActionResult> Level(Id studentId, DateTimeOffset? asOfDate, CancellationToken token)
	{
		// The current enrollment is the one with the highest group level, whatever its status.
		// FirstAsync requires the student to exist.
		var student = await _repository.Of<Student>(true)
			.Where(s => s.Id == (long)studentId)
			.Select(s => new { s.Id, s.AccountBookId, CurrentEnrollment = s.Enrollments.OrderByDescending(e => e.Group.Level).Select(e => new { e.Group.Level, e.GroupId }).FirstOrDefault() })
			.FirstAsync(token);

		// A student with no enrollments gets an empty object, not a LevelModel.
		if (student.CurrentEnrollment is null) return OkAt(new { });

		// The study system is read through the first course of the current group, and that
		// course's ID is returned. FirstAsync needs at least one course in the group.
		var course = await _repository.Of<Course>(true)
			.Where(e => e.GroupId == student.CurrentEnrollment.GroupId)
			.Select(e => new { CourseId = e.Id, e.Group.Track.EducationSystem.StudySystem })
			.FirstAsync(token);

		// Example: current level 3 gives a suggested level of 4. In a per-class system, the target
		// level comes from the account book estimate as of asOfDate and the source is "stages".
		// Otherwise the target stays 4 and the source is "levels".
		var isStages = course.StudySystem == StudySystem.PerClass;
		var nextLevel = student.CurrentEnrollment.Level + 1;
		var targetLevel = nextLevel;
		if (isStages)
			targetLevel = await _accountBooks.EstimateLevelTransition(student.AccountBookId, nextLevel, asOfDate, token);

		return OkAt(new LevelModel(student.CurrentEnrollment.Level, nextLevel, targetLevel, course.CourseId, isStages ? "stages" : "levels", asOfDate));
	}

	// A record, not an anonymous type: the JSON settings leave out get-only properties.
	record LevelModel(int CurrentLevel, int SuggestedLevel, int TargetLevel, long CourseId, string Source, DateTimeOffset? AsOfDate);

	/// <summary>Queries all level enrollments for a student.</summary>
	public async IAsyncEnumerable<EnrollmentModel> Levels(Id studentId, [FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
	{
		// A missing student ends the stream with no items instead of failing.
		var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(studentId, token);
		if (student is null) yield break;

		// Enrollments with status Waiting are left out, and the rest are returned with the highest
		// level first.
		var levelEnrollments = student.Enrollments
			.Where(e => e.Status != EnrollmentStatus.Waiting)
			.OrderByDescending(e => e.Group.Level);

		foreach (var enrollment in levelEnrollments)
			yield return Map<EnrollmentModel>(enrollment);
	}

	/// <summary>Queries the academic achievement history for a student.</summary>
	public async IAsyncEnumerable<AchievementModel> History(Id studentId, [FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
	{
		// One timestamp is taken for the whole call, so every track compares campaign end dates
		// against the same moment.
		var utcNow = DateTimeOffset.UtcNow;
		AchievementModel? result = null;

		var student = await _repository.Of<Student>(true).WithLazyLoading(true).FirstAsync(studentId, token);

		// One achievement entry is produced per distinct track the student has a non-Waiting
		// enrollment in.
		var entries = student.Enrollments
			.Where(e => e.Status != EnrollmentStatus.Waiting)
			.Select(e => e.Group.Track)
			.Distinct();

		foreach (var track in entries)
		{
			// A new model is built for each track and yielded before the next track is processed.
			result = new AchievementModel { Track = track.Name };

			// Per-class tracks show the level of an accepted enrollment whose campaign ends after
			// now, for example "2nd" followed by the grade text. When none exists, the
			// interpolated part is empty and only a space and the grade text remain. Other tracks
			// show how many accepted enrollments on the track have campaigns that have already
			// ended.
			result.Description = track.EducationSystem.StudySystem is StudySystem.PerClass
				? $"{student.Enrollments.FirstOrDefault(e => e.Status == EnrollmentStatus.Accepted && e.Group.TrackId == track.Id && e.Campaign!.EndsOn != null && e.Campaign.EndsOn.Value > utcNow)?.Group.Level.Ordinalize(GrammaticalGender.Feminine).Titleize()} {Messages.Grade}"
				: string.Format(Messages._0__modules_Completed, student.Enrollments.Count(e => e.Status == EnrollmentStatus.Accepted && e.Group.TrackId == track.Id && e.Campaign!.EndsOn != null && e.Campaign.EndsOn.Value < utcNow));

			// Lists the accepted enrollments of this track, highest level first.
			result.Groups = student.Enrollments
					.Where(e => e.Status == EnrollmentStatus.Accepted && e.Group.TrackId == track.Id)
					.OrderByDescending(e => e.Group.Level)
					.Select(enroll =>
					{
						var model = new SearchModel { Title = enroll.Group.Name, SubTitle = enroll.Campaign!.Name };
						model.Description = enroll.Campaign?.Section?.Name;
						// Graduated gives Red. Otherwise an ended campaign gives Green, and a
						// future or missing end date gives Blue, because a comparison with null is
						// false.
						model.Color = enroll.Status != EnrollmentStatus.Graduated
									? enroll.Campaign?.EndsOn < utcNow ? "Green" : "Blue"
									: "Red";
						return model;
					})
					.ToObservableCollection();

			yield return result;
		}
	}

	/// <summary>Queries students eligible for enrollment in a group for a campaign.</summary>
	[HttpGet("eligible/{groupId}/{campaignId}")]
	public IAsyncEnumerable<SearchModel> Eligible(Id groupId, [FromRoute] Id campaignId, [EnumeratorCancellation] CancellationToken token)
		=> _admissions.Eligible(groupId, campaignId, token);

	/// <summary>Gets the enrollment breakdown for a campaign grouped by track and level.</summary>
	[Produces<TreeNode>]
	public async Task<IActionResult> Breakdown(Id campaignId, CancellationToken token)
	{
		// The campaign name is read from any enrollment in that campaign. With no enrollments it
		// is null, the data list is empty, and the root node has value 0 and no children.
		var campaign = await _repository.Of<Enrollment>(true).Where(e => e.CampaignId == (long)campaignId).Select(e => e.Campaign.Name).FirstOrDefaultAsync(token);
		var campaignIndex = (long)campaignId;

		// Each row is one group together with its study system, track and level, and the number of
		// enrollments it has in this campaign.
		var data = await _repository.Of<Enrollment>(true)
			.Where(e => e.CampaignId == campaignIndex)
			.GroupBy(e => new { e.Group.Track.EducationSystem.StudySystem, Track = new { e.Group.Track.Id, e.Group.Track.Name }, e.Group.Level, Group = new { e.Group.Id, e.Group.Name } })
			.Select(g => new { g.Key.StudySystem, g.Key.Track, g.Key.Level, Group = new { g.Key.Group.Id, g.Key.Group.Name, EnrollmentCount = g.Count() } })
			.OrderBy(t => t.Track.Id)
			.ThenBy(t => t.Level)
			.ThenBy(t => t.Group.EnrollmentCount)
			.ToListAsync(token);

		// Builds one node per track, with one child per level.
		var tree = data.GroupBy(t => t.Track).Select(grouping =>
		{
			var levels = grouping.GroupBy(x => x.Level).Select(levelGroup =>
			{
				// Per-class levels are titled by the ordinal level, such as "1st" followed by the
				// grade text. Other levels use the grade text followed by the track name.
				var title = levelGroup.First().StudySystem == StudySystem.PerClass
					? $"{levelGroup.Key.Ordinalize()} {Messages.Grade}"
					: $"{Messages.Grade} {grouping.Key.Name}";
				// The level key combines campaign, track and level. Its value sums the group
				// counts, so groups of 12 and 8 at one level give 20.
				return new TreeNode
				{
					Key = new[] { (long)campaignId, grouping.Key.Id, levelGroup.Key },
					Name = title,
					Title = title,
					SubTitle = campaign,
					Value = levelGroup.Sum(t => t.Group.EnrollmentCount),
					Type = TreeNode.TOwner.Semester
				};
			});

			// The track value is the sum of its level values, and its children are ordered by
			// ascending count.
			return new TreeNode
			{
				Key = grouping.Key.Id,
				Name = grouping.Key.Name,
				Title = grouping.Key.Name,
				SubTitle = $"{levels.Sum(c => c.Value)} {Messages.Student.ToLowerInvariant().Pluralize()}",
				Value = levels.Sum(t => t.Value),
				Children = [.. levels.OrderBy(l => l.Value)],
				Type = TreeNode.TOwner.Track
			};
		});

		// Tracks are ordered by ascending enrollment total, under one campaign node holding the total.
		var tracks = tree.OrderBy(t => t.Value).ThenBy(t => t.Value).ToList();
		// The root node's value is the total of all track values, and it carries the campaign name
		// with no subtitle.
		return OkAt(new TreeNode { Key = campaignIndex, Name = campaign, Title = campaign, Value = tracks.Sum(t => t.Value), Children = [.. tracks] });
	}
}
