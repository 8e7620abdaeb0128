/*
 * Seeds the database with a linked set of fake academic and finance records around one school, and
 * can wipe them again. Create loads the school and its organization, then builds a developer
 * account, a staff member, students with guardians, tracks, groups, account books, charge lines,
 * disciplines, classes, activities and courses. Most of these steps depend on earlier ones: with
 * no organization there is no staff, and with no staff there are no campaigns, so every campaign
 * loop is skipped. DeleteData removes every row of a fixed list of entity types one type at a
 * time, then resets two known accounts. RandomActivities streams generated activities for the
 * disciplines of a school's organization.
 */
using AutoMapper;
using galneTra.Academics.Admissions.Fakes;
using galneTra.Academics.Finance.Fakes;
using galneTra.Academics.Hr.Fakes;
using galneTra.Academics.Keeping.Fakes;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Organizations;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Shared;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.Reporting.Fakes;
using galneTra.Academics.Schools.Fakes;
using galneTra.Academics.Scheduling.Fakes;
using galneTra.Academics.Services.Libraries;
using galneTra.Academics.Studies.Fakes;
using galneTra.Academics.ViewModels.Finance;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Classes;
using galneTra.Communication.Standard;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Constraints;
using galneTra.Data.Standard.Relational;
using galneTra.Platform.Definition;
using galneTra.Platform.Finance.Services.Accounting;
using galneTra.Platform.Library.Security.Identity;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Telemetry;
using galneTra.Resources.Reporting;
using galneTra.Resources.Settings.Keys;
using galneTra.Security.Authorization.Authz;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Linq.Expressions;
using static galneTra.Academics.Fakes.FakeConstants;

namespace galneTra.Academics.Fakes;

public partial class DbFaker(
	ILogger<DbFaker> logger,
	EconomatFaker economatFaker,
	StudyFaker studyFaker,
	INotificationService notifications,
	AuthzService authz,
	IFilesService files,
	IMapper mapper,
	IAccountBookService accountBooks,
	Repository<School> repository,
	Factory factory)
	: galneTra.Platform.Models.Shared.Definition.Fake(factory),
		IDbFaker
{
	/// <summary>
	/// The primary-constructor parameters are kept in readonly fields; factory is not, and Create
	/// uses the parameter directly, which the compiler captures for the life of the instance.
	/// </summary>
	private readonly IAccountBookService _accountBooks = accountBooks;
	private readonly AuthzService _authz = authz;
	private readonly EconomatFaker _economatFaker = economatFaker;
	private readonly IFilesService _files = files;
	private readonly ILogger<DbFaker> _logger = logger;
	private readonly IMapper _mapper = mapper;
	private readonly INotificationService _notifications = notifications;
	private readonly Repository<School> _repository = repository;
	private readonly StudyFaker _studyFaker = studyFaker;

	/// <summary>
	/// If no school has this id, organization and staff stay null, so only the accounts, students
	/// and guardians are seeded. The result is an OkResult on every path that does not throw.
	/// </summary>
	public override async Task<IActionResult> Create(long id, CancellationToken token = default)
	{
		// The normalized user name and email are upper-cased copies of the plain values, so
		// identity lookups by normalized value find this account.
		var account = new Account
		{
			FirstName = "Developer",
			LastName = "galneTra",
			DisplayName = $"{FirstName} {LastName}",
			Email = AccountEmail,
			UserName = AccountUsername,
			NormalizedUserName = AccountUsername.ToUpper(),
			NormalizedEmail = AccountEmail.ToUpper(),
			EmailConfirmed = true,
			GenderType = GenderType.Male,
		};

		var organization = default(Organization);

		// SingleOrDefaultAsync gives null when no school has this id and throws if more than one
		// matches.
		var school = await _repository
			.Of<School>(true)
			.Where(e => e.Id == id)
			.SingleOrDefaultAsync();

		// The organization is read only when the school exists and has an organization id. Its
		// grading system is included so that the navigation is populated for later steps.
		if (school?.OrganizationId is { } organizationId)
		{
			organization = await _repository
				.Of<Organization>(true)
				.Where(e => e.Id == organizationId)
				.Include(e => e.GradingSystem)
				.SingleOrDefaultAsync();

			// The developer account takes the organization's education system only when the
			// organization was actually found.
			if (organization is not null)
				account.EducationSystem = organization.EducationSystem;
		}

		// This notification context is passed to RandomStaff when the staff member is built.
		var context = await _notifications.Start();

		var staff = default(Staff);

		// Staff exists only when an organization was loaded. A null staff later blocks group
		// creation, campaign loading and the staff account book.
		if (organization is not null)
			staff = RandomStaff(account, organization, default!, context);

		var accounts = new List<Account>();
		var students = new List<Student>();
		var guardians = new List<Account>();
		var employees = new List<Staff>();
		var campaigns = new List<Campaign>();
		var groups = new List<Group>();
		var tracks = new List<Track>();
		var studentGroups = new List<IEnumerable<Student>>();
		var assiduites = new List<Assiduity>();
		var marks = new List<Mark>();

		accounts.Add(account);

		if (staff is not null)
			employees.Add(staff);

		// Each of the ten passes makes one student account, one guardian account and a student
		// linking them. Only the student account goes into accounts; guardian accounts are kept in
		// their own list.
		for (var i = 0; i < 10; i++)
		{
			var studentAccount = RandomAccount();

			accounts.Add(studentAccount);

			var guardian = RandomAccount(1);

			guardians.Add(guardian);

			var student = RandomStudent(studentAccount, guardian);

			students.Add(student);
		}

		// Only the developer account and the ten student accounts are bulk-created here. Guardians
		// are stored later through the guardian factory.
		await _repository.CreateBulkAsync(accounts, token: token);

		var educationSystems = await _repository
			.Of<EducationSystem>(false)
			.ToListAsync();

		// For each stored education system, a grading system and a track are generated for the
		// school's organization. The return values are not kept here.
		if (school?.OrganizationId is { } schoolOrganizationId)
		{
			foreach (var educationSystem in educationSystems)
			{
				RandomGradingSystem(schoolOrganizationId, educationSystem);

				RandomTrack(
					schoolOrganizationId,
					educationSystem,
					null);
			}
		}

		var trackRepository = _repository
			.Of<Track>(false);

		// When no track with this name exists and the school's organization is loaded, one is
		// built from the education system of the organization's grading system and queued for
		// creation.
		var track = await trackRepository
			.FindOrDefaultAsync(e => e.Name == "Default Track");

		if (track is null && school?.Organization is not null)
		{
			var educationSystemId = school.Organization.GradingSystem
				.EducationSystemId;

			track = RandomTrack(name: DefaultTrackName, educationSystemId);

			trackRepository.Create(track);
		}

		// The school's tracks are queried only when a track was found or created. Otherwise the
		// list stays empty, which later blocks group creation.
		if (school is not null && track is not null)
			tracks = await _repository
				.Of<Track>(true)
				.Where(e => e.SchoolId == school.Id)
				.ToListAsync(token);

		// Campaigns are loaded only when both organization and staff exist. Otherwise the list
		// stays empty and every campaign loop below does nothing.
		if (organization is not null && staff is not null)
			campaigns = await _repository
				.Of<Campaign>(true)
				.Where(e => e.OrganizationId == organization.Id)
				.ToListAsync(token);

		// Five groups are attempted per campaign, and null results are dropped; for example, two
		// campaigns give at most ten groups. rooms is a query that is not yet run, and it is
		// passed to each call.
		if (school is not null && staff is not null && tracks.Count > 0)
		{
			var utcNow = DateTimeOffset.UtcNow;
			var rooms = _repository
				.Of<Room>(true)
				.Where(e => e.Building.SchoolId == school.Id);

			foreach (var campaign in campaigns)
			{
				for (var g = 0; g < 5; g++)
				{
					var group = await CreateGroupAsync(
						campaign,
						tracks,
						staff,
						account!,
						rooms,
						accounts,
						utcNow,
						token);

					if (group is not null)
						groups.Add(group);
				}
			}
		}
		else
		{
			// The log records which of the conditions failed so the skip can be traced.
			_logger.LogWarning(
				"Skipping group creation: school={School}, staff={Staff}, tracks={Tracks}, campaigns={Campaigns}",
				school is not null,
				staff is not null,
				tracks.Count,
				campaigns.Count);
		}

		// Guardians are stored first; the students built above were given these guardians.
		await factory.Create<Guardian>()
			.With(guardians, this)
			.CreateAsync(token);

		await factory.Create<Student>()
			.With(students, this)
			.With((e, i) =>
			{
				// ??= leaves an existing primary guardianship untouched and only fills one in
				// where the student has none.
				e.PrimaryGuardianship ??= new Guardianship
				{
					StudentId = e.Id,
					GuardianId = e.Id,
					Kind = GuardianKind.Primary,
					IsLegalGuardian = true
				};
			})
			.CreateAsync(token);

		if (organization is not null)
		{
			// The organization's first account book is the parent of every book created below.
			// First throws if the organization has no books.
			var openingBook = organization.AccountBooks.First();

			if (students.Count > 0)
			{
				// Students are reloaded from the repository so that they carry stored ids. Only
				// students whose account was created in this run are kept.
				students = (await _repository
					.Of<Student>(false)
					.ToListAsync(token))
					.Where(e => accounts.Any(a => a.Id == e.AccountId))
					.ToList();

				foreach (var student in students)
				{
					// Every student kept above has its account among those created in this run.
					var studentAccount = accounts
						.First(e => e.Id == student.AccountId);

					// The student book takes invoices and subscriptions but no payments or
					// transfers. It is owned by the student's account and created by the developer
					// account.
					var book = await _accountBooks.CreateAsync(
						new CreateAccountBookOptions
						{
							AcceptsInvoices = true,
							AcceptsPayments = false, // wir account will not make payments
							AcceptsSubscriptions = true,
							AllowsTransfersIn = false, // student cannot recieve transfers
							AllowsTransfersOut = false,  // student cannot send transfers
							CreatedByAccountId = account.Id,
							EntityId = student.Id,
							EntityKind = EntityKind.Of<Student>(),
							IsChildToOrganizationBook = true,
							OwnerAccountId = student.AccountId,
							ParentId = openingBook.Id,
							Serial = "anySerial",
						});

					// The new book's account becomes the student account's credit account; this
					// changes the in-memory object.
					studentAccount.CreditAccount = book.Account;

					// Authorization is set on the book first, and then the student's authorization
					// is pushed.
					await _authz.SetAuthzAsync(book, token);

					await _authz.PushEntityAuthzAsync(student, token);
				}
			}

			if (staff is not null)
			{
				// The staff book is the reverse of a student book: it takes payments and transfers
				// both ways but no invoices.
				staff.Book = await _accountBooks.CreateAsync(
					new CreateAccountBookOptions
					{
						AcceptsInvoices = false,
						AcceptsPayments = true,
						AcceptsSubscriptions = true,
						AllowsTransfersIn = true,
						AllowsTransfersOut = true,
						CreatedByAccountId = account.Id,
						EntityId = staff.Id,
						EntityKind = EntityKind.Of<Staff>(),
						IsChildToOrganizationBook = true,
						OwnerAccountId = staff.AccountId,
						ParentId = openingBook.Id,
					}
				);

				await _authz.SetAuthzAsync(staff.Book, token);

				// Staff may already be in the list from line 140, so it is added only once.
				if (!employees.Contains(staff))
					employees.Add(staff);

				// Employees are bulk-created only after the book has been assigned to the staff
				// member.
				await _repository.CreateBulkAsync(employees, null, token);
			}

			// Each campaign gets a book shaped like a student's, but it is owned by the developer
			// account.
			foreach (var campaign in campaigns)
				await _accountBooks.CreateAsync(
					new CreateAccountBookOptions
					{
						AcceptsInvoices = true,
						AcceptsPayments = false,
						AcceptsSubscriptions = true,
						AllowsTransfersIn = false,
						AllowsTransfersOut = false,
						CreatedByAccountId = account.Id,
						EntityId = campaign.Id,
						EntityKind = EntityKind.Of<Campaign>(),
						IsChildToOrganizationBook = true,
						OwnerAccountId = account.Id,
						ParentId = openingBook.Id,
					}
				);
		}

		// Only the first campaign gets charge lines: two per payment plan, with quantity 7 at unit
		// price 1,500 and quantity 15 at unit price 500.
		if (campaigns.Count > 0)
		{
			var campaign = campaigns
				.First();

			campaign.PaymentPlans = await _repository
				.Of<CampaignPaymentPlan>(true)
				.Where(e => e.CampaignId == campaign.Id)
				.ToListAsync(token);

			foreach (var paymentPlan in campaign.PaymentPlans)
				await factory.Create<CampaignChargeLine>()
					.With(
						new List<CampaignChargeLine>
						{
							new ()
							{
								Name = "Mensalidade",
								PaymentPlanId = paymentPlan.Id,
								ServiceId = paymentPlan.Campaign.School.Organization.Services
									.First().Id,
								DueDate = paymentPlan.PaymentTerm switch
								{
									PaymentTerm.Monthly => DateTime.UtcNow.AddDays(20),
									PaymentTerm.Quarterly => DateTime.UtcNow.AddMonths(3),
									PaymentTerm.Semiannually => DateTime.UtcNow.AddMonths(6),
									PaymentTerm.Annually => DateTime.UtcNow.AddYears(1),
									PaymentTerm.Custom => DateTime.UtcNow.AddYears(1),
									PaymentTerm.OneOff => DateTime.UtcNow.AddDays(2),
									_ => DateTime.UtcNow.AddDays(182),
								},
								Quantity = 7,
								UnitPrice = 1_500
							},
							new ()
							{
								Name = "Material escolar",
								PaymentPlanId = paymentPlan.Id,
								ServiceId = paymentPlan.Campaign.School.Organization.Services
									.First().Id,
								DueDate = paymentPlan.PaymentTerm switch
								{
									PaymentTerm.Monthly => DateTime.UtcNow.AddDays(20),
									PaymentTerm.Quarterly => DateTime.UtcNow.AddMonths(3),
									PaymentTerm.Semiannually => DateTime.UtcNow.AddMonths(6),
									PaymentTerm.Annually => DateTime.UtcNow.AddYears(1),
									PaymentTerm.Custom => DateTime.UtcNow.AddYears(1),
									PaymentTerm.OneOff => DateTime.UtcNow.AddDays(2),
									_ => DateTime.UtcNow.AddDays(182),
								},
								Quantity = 15,
								UnitPrice = 500,
							}
						},
						this)
					.CreateAsync();
		}

		// For each campaign, group classes of the education system's first category and this
		// grading system are keyed by name. ToDictionaryAsync throws if two of them share a name.
		foreach (var campaign in campaigns)
		{
			var campaignSchool = campaign.School;
			var educationSystem = campaignSchool.Organization.GradingSystem.EducationSystem;
			var gradingSystem = campaignSchool.Organization.GradingSystem;
			var educationClassCategory = educationSystem.Categories.First();
			var educationClasses = await _repository
				.Of<GroupClass>(true)
				.Where(e => e.CategoryId == educationClassCategory.Id &&
					e.GradingSystemId == gradingSystem.Id)
				.ToDictionaryAsync(e => e.Name, token);

			for (var i = 0; i < 5; i++)
			{
				// Five disciplines numbered 1 to 5 are generated, each with a subject that gets
				// student grading from the grading system.
				var discipline = RandomDiscipline(gradingSystem.Id, i + 1);

				var subject = RandomSubject(educationSystem.Id, educationClassCategory.Id, educationClasses, discipline);

				Studies.Fakes.StudyFaker.AttachStudentGrading(subject, gradingSystem);
			}

			await MapDisciplinesToCoursesAsync();
			// Students owned by the developer account are left out of the completion step.
			await CompleteFakesAsync(gradingSystem, student => student.AccountId != account.Id);
		}

		// groups is non-empty only when the school and staff were found, so school is not null
		// inside this loop.
		foreach (var campaign in campaigns)
		{
			var campaignGroups = groups
				.Where(e => e.CampaignId == campaign.Id)
				.ToList();

			if (campaignGroups.Count == 0)
			{
				_logger.LogWarning(
					"No groups found for campaign {CampaignId}. GroupClass, activities, courses and enrollments will not seed.",
					campaign.Id);
				continue;
			}

			foreach (var group in campaignGroups)
			{
				// Groups whose Id is still 0 are skipped with a warning.
				if (group.Id == 0)
				{
					_logger.LogWarning(
						"Skipping group with id 0 for campaign {CampaignId}. GroupClass, activities, courses and enrollments will not seed.",
						campaign.Id);
					continue;
				}

				group.GroupClass.GradingSystem = school.Organization.GradingSystem;

				await _repository.Of<GroupClass>(true).Where(ordering => ordering.Id == group.GroupClassId).SingleAsync();

				await _repository.Of<GradingSystem>(true).Where(system => system.Id == school.Organization.GradingSystemId).SingleAsync();

				var disciplines = (await _repository.Of<Discipline>(true).Where(discipline => discipline.Organization
					.GradingSystemId ==
					school.Organization.GradingSystemId).ToListAsync()).ToList();

				// These disciplines have no organization or belong to the school's organization.
				// They are read before the deletes below remove the organization's own
				// disciplines.
				var unscopedActivityDisciplines = (await _repository.Of<Discipline>(true)
					.Where(discipline => discipline.OrganizationId == null || discipline.OrganizationId == school.Organization.Id).ToListAsync()).ToList();

				// ToBlockingEnumerable blocks the thread until the async stream has yielded every
				// activity for the school.
				var disciplineActivities = RandomActivities(school.Id).ToBlockingEnumerable().ToList();

				// The school's activities are deleted in the database, and the generated ones are
				// mapped back to entities and upserted once per Id.
				await _repository.Of<Activity>(false).Where(activity => activity.SchoolId == school.Id).ExecuteDeleteAsync();
				foreach (var activity in disciplineActivities.DistinctBy(activity => activity.Id))
					_repository.Of<Activity>(false).Upsert(_mapper.Map<Activity>(activity));

				// ExecuteDeleteAsync runs the delete directly in the database without loading
				// rows. The organization's classes go first, then its disciplines.
				await _repository.Of<Class>(false).Where(classGrading => classGrading.Organization.Id == school.Organization.Id).ExecuteDeleteAsync();

				await _repository.Of<Discipline>(false).Where(discipline => discipline.OrganizationId == school.Organization.Id).ExecuteDeleteAsync();

				// These disciplines were read before the delete. They are re-attached to the
				// school's organization and upserted, so they survive the delete above.
				var schoolDisciplines = unscopedActivityDisciplines
					.Where(discipline => discipline.OrganizationId == organization.Id)
					.ToList();

				foreach (var discipline in schoolDisciplines)
				{
					discipline.OrganizationId = school.Organization.Id;
					_repository.Of<Discipline>(false).Upsert(discipline);
				}

				// Given the filter above, these are the disciplines with no organization. They are
				// deduplicated by Id and upserted unchanged.
				var exclusiveDisciplines = unscopedActivityDisciplines
					.Where(discipline => discipline.OrganizationId != organization.Id)
					.DistinctBy(discipline => discipline.Id)
					.ToList();

				foreach (var discipline in exclusiveDisciplines)
					_repository.Of<Discipline>(false).Upsert(discipline);

				disciplines = schoolDisciplines.Concat(exclusiveDisciplines).ToList();

				// One Class with weight 100 is built per discipline and named after its short
				// name. Grading from the organization's grading system is attached before storing.
				var disciplineClasses = Studies.Fakes.StudyFaker.AttachStudentGrading(disciplines
					.Select(discipline => new Class
					{
						DisciplineId = discipline.Id,
						ClassWeight = 100,
						Discipline = discipline,
						Description = "Contains class data description",
						GradingSystemId = school.Organization.GradingSystemId,
						Name = discipline.ShortName,
						Organization = discipline.Organization,
					}).ToList(), school.Organization.GradingSystem).ToList();

				// The organization's classes are deleted again so that only the classes built just
				// above remain after the upserts.
				await _repository.Of<Class>(false).Where(regime => regime.Organization.Id == school.Organization.Id).ExecuteDeleteAsync();

				foreach (var classGrading in disciplineClasses)
					await _repository.Of<Class>(false).UpsertAsync(classGrading, true, token);

				// Disciplines are re-read from storage so the activity step works on their stored
				// state.
				disciplines = await _repository.Of<Discipline>(false).Where(entity => entity.OrganizationId == school.Organization.Id).ToListAsync();

				await DisciplineActivities(disciplines, false, factory.Create<Activity>().With(disciplineActivities, this, factory), factory.Create<Course>(), token);

				// With await using, the group creator is disposed at the end of each loop pass.
				await using var coursesCreator = factory.Create<Group>()
					.With(group);

				// All courses are loaded once and then filtered in memory by group.
				var allCourses = await _repository
					.Of<Course>(true)
					.ToListAsync(token);

				var groupCourses = allCourses
					.Where(e => e.GroupId == group.Id)
					.ToList();

				if (group.Courses is null || group.Courses.Count == 0)
				{
					_logger.LogWarning(
						"Group {GroupId} has no loaded courses after course generation. Falling back to db query.",
						group.Id);
					group.Courses = null;
				}

				// When stored courses already carry this group's id, they are logged and become
				// the group's course list.
				if (groupCourses.Count > 0)
				{
					_logger.LogInformation(
						"Group {GroupId} courses loaded: total={Total} byDropdown={ByDropdown}",
						group.Id,
						allCourses.Count,
						groupCourses.Count);

					foreach (var current in groupCourses)
					{
						_logger.LogInformation(
							"\tCourse {CourseId}: groupId={GroupId} discipline={Discipline}",
							current.Id,
							current.GroupId,
							current.Discipline?.ShortName);
					}

					// Fallback for Group actions that rely on Group.Courses.
					group.Courses = groupCourses;
				}
				else
				{
					var courseRepository = _repository.Of<Course>(false);
					// Otherwise, up to DisciplineQuantity courses without a group are given this
					// group's id. For example, with a quantity of 4 and six ungrouped courses, the
					// first four are taken.
					var coursesWithoutGroup = allCourses
						.Where(e => e.GroupId is null)
						.Take(group.DisciplineQuantity)
						.ToList();

					for (int index = 0; index < coursesWithoutGroup.Count; ++index)
					{
						var current = coursesWithoutGroup[index];

						_logger.LogInformation(
							"\tFound course {CourseId}: groupId={GroupId} discipline={Discipline}",
							current.Id,
							current.GroupId,
							current.Discipline?.ShortName);

						current.GroupId = group.Id;
						courseRepository.Update(current);

						_logger.LogInformation("\tCreated course {CourseId}", current.Id);
					}

					// Fallback for Group actions that do not use dropdown filtering.
					group.Courses = await courseRepository
						.Where(e => e.GroupId == group.Id)
						.ToListAsync(token);

					if (group.Courses is null || group.Courses.Count == 0)
					{
						_logger.LogWarning(
							"Group {GroupId} has no courses after course generation fallback.",
							group.Id);
					}
					else
					{
						_logger.LogInformation(
							"Group {GroupId} has {Count} courses after course generation fallback.",
							group.Id,
							group.Courses.Count);

						foreach (var current in group.Courses)
						{
							_logger.LogInformation(
								"\tCourse {CourseId}: groupId={GroupId} discipline={Discipline}",
								current.Id,
								current.GroupId,
								current.Discipline?.ShortName);
						}
					}
				}

				IEnumerable<Schedule> RandomGroupSchedules(Group group)
				{
					var relatedDisciplines = group.Courses
						.Select(e => e.Discipline)
						.ToList();
					var relatedActivities = _repository.Of<Activity>(true)
						.Where(e => e.SchoolId == school.Id).ToList();
					var relatedRooms = _repository.Of<Room>(true)
						.Where(e => e.Building.SchoolId == school.Id).ToList();
					var relatedStaffs = new List<Staff> { Randomizer.Random<Staff>(_repository.Of<Staff>(true)
						.Where(v => v.OrganizationId == school.OrganizationId)) };

					return _studyFaker.RandomSchedules(
						relatedDisciplines, relatedActivities, relatedRooms, relatedStaffs, DateTimeOffset.UtcNow.AddMonths(-1), DateTimeOffset.UtcNow.AddMonths(1));
				}
			}
		}

		// Each campaign also gets one group on its school's default track. SingleOrDefault throws
		// if two such tracks share the school, and campaigns with no default track are skipped.
		foreach (var campaign in campaigns)
		{
			var defaultTrack = _repository
				.Of<Track>(true)
				.Where(e => e.Name == DefaultTrackName && e.SchoolId == campaign.SchoolId)
				.SingleOrDefault();

			if (defaultTrack is null)
				continue;

			var groupContext = await _notifications.Start();
			// staff is not null here, because campaigns are only loaded when staff exists.
			var group = RandomGroup(campaign, defaultTrack, staff, account, groupContext);

			await _repository.CreateAsync(group, false, token);
		}

		return new OkResult();
	}

	/// <summary>
	/// The id is not used. Each call is awaited before the next starts, so a failure stops the
	/// remaining deletes while types already cleared stay cleared.
	/// </summary>
	public override async Task<IActionResult> DeleteData(long id, CancellationToken token)
	{
		await DeleteAllEntitiesAsync<VideoResource>(_ => true);

		await DeleteAllEntitiesAsync<Video>(_ => true);

		await DeleteAllEntitiesAsync<Work>(_ => true);

		await DeleteAllEntitiesAsync<PhotoResource>(_ => true);

		await DeleteAllEntitiesAsync<Photo>(_ => true);

		await DeleteAllEntitiesAsync<Album>(_ => true);

		await DeleteAllEntitiesAsync<ActivityAssessmentSubmission>(_ => true);

		await DeleteAllEntitiesAsync<ClassScoring>(_ => true);

		await DeleteAllEntitiesAsync<Earning>(_ => true);

		await DeleteAllEntitiesAsync<Leave>(_ => true);

		await DeleteAllEntitiesAsync<Opportunity>(_ => true);

		await DeleteAllEntitiesAsync<EmployeeCollaborator>(_ => true);

		await DeleteAllEntitiesAsync<EmployeeLanguage>(_ => true);

		await DeleteAllEntitiesAsync<EmployeeSkill>(_ => true);

		await DeleteAllEntitiesAsync<EmploymentHistory>(_ => true);

		await DeleteAllEntitiesAsync<IdentityDocument>(_ => true);

		await DeleteAllEntitiesAsync<PeriodAccountExploring>(_ => true);

		await DeleteAllEntitiesAsync<AccountPanel>(_ => true);

		await DeleteAllEntitiesAsync<EmployeeEducation>(_ => true);

		await DeleteAllEntitiesAsync<EmployeeIdentityDocument>(_ => true);

		await DeleteAllEntitiesAsync<Occupation>(_ => true);

		await DeleteAllEntitiesAsync<EmployeeLanguage>(_ => true);

		await DeleteAllEntitiesAsync<EmployeeSkill>(_ => true);

		await DeleteAllEntitiesAsync<EmploymentHistory>(_ => true);

		await DeleteAllEntitiesAsync<Wage>(_ => true);

		await DeleteAllEntitiesAsync<SchoolAttendance>(_ => true);

		await DeleteAllEntitiesAsync<SchoolGrading>(_ => true);

		await DeleteAllEntitiesAsync<Subject>(_ => true);

		await DeleteAllEntitiesAsync<Assiduity>(_ => true);

		await DeleteAllEntitiesAsync<Mark>(_ => true);

		await DeleteAllEntitiesAsync<Enrollment>(_ => true);

		await DeleteAllEntitiesAsync<ScheduleObserved>(_ => true);

		await DeleteAllEntitiesAsync<Schedule>(_ => true);

		await DeleteAllEntitiesAsync<Guardianship>(_ => true);

		await DeleteAllEntitiesAsync<Settings>(_ => true);

		await DeleteAllEntitiesAsync<Module>(_ => true);

		await DeleteAllEntitiesAsync<Guardian>(_ => true);

		await DeleteAllEntitiesAsync<ChargeLineCharging>(_ => true);

		await DeleteAllEntitiesAsync<Invoice>(_ => true);

		await DeleteAllEntitiesAsync<Student>(_ => true);

		await DeleteAllEntitiesAsync<Component>(_ => true);

		await DeleteAllEntitiesAsync<Payment>(_ => true);

		await DeleteAllEntitiesAsync<AccountBookTransaction>(_ => true);

		await DeleteAllEntitiesAsync<Level>(_ => true);

		await DeleteAllEntitiesAsync<Track>(_ => true);

		await DeleteAllEntitiesAsync<Course>(_ => true);

		await DeleteAllEntitiesAsync<GroupClass>(_ => true);

		await DeleteAllEntitiesAsync<GroupSubscription>(_ => true);

		await DeleteAllEntitiesAsync<CampaignChargeLine>(_ => true);

		await DeleteAllEntitiesAsync<PaymentPlanCharging>(_ => true);

		await DeleteAllEntitiesAsync<CampaignPaymentPlan>(_ => true);

		await DeleteAllEntitiesAsync<AccountBook>(_ => true);

		await DeleteAllEntitiesAsync<Staff>(_ => true);

		await DeleteAllEntitiesAsync<Room>(_ => true);

		await DeleteAllEntitiesAsync<Ordering>(_ => true);

		await DeleteAllEntitiesAsync<Block>(_ => true);

		await DeleteAllEntitiesAsync<Quarter>(_ => true);

		await DeleteAllEntitiesAsync<Semester>(_ => true);

		await DeleteAllEntitiesAsync<Tranche>(_ => true);

		await DeleteAllEntitiesAsync<Quarter>(_ => true);

		await DeleteAllEntitiesAsync<Campaign>(_ => true);

		await DeleteAllEntitiesAsync<AchievedGroup>(_ => true);

		await DeleteAllEntitiesAsync<Group>(_ => true);

		await DeleteAllEntitiesAsync<Discipline>(_ => true);

		await DeleteAllEntitiesAsync<Draft>(_ => true);

		await DeleteAllEntitiesAsync<Service>(_ => true);

		await DeleteAllEntitiesAsync<Unit>(_ => true);

		await DeleteAllEntitiesAsync<Tax>(_ => true);

		await DeleteAllEntitiesAsync<Book>(_ => true);

		await DeleteAllEntitiesAsync<Manual>(_ => true);

		await DeleteAllEntitiesAsync<Building>(_ => true);

		await DeleteAllEntitiesAsync<SchoolGrading>(_ => true);

		await DeleteAllEntitiesAsync<School>(_ => true);

		await DeleteAllEntitiesAsync<AccountBook>(_ => true);

		await DeleteAllEntitiesAsync<Organization>(_ => true);

		// The administrative and developer accounts are kept but reset: email confirmation and the
		// authorizer flag are turned off, and each is updated and then upserted. SingleAsync
		// throws if either account is missing or duplicated.
		var account = await _repository.Of<Account>(false)
			.Where(_ => _.Email == Email.AdministrativeEmail)
			.SingleAsync();

		account.EmailConfirmed = false;
		account.IsAuthorizer = false;

		var update1 = RepositoryAccountUpdateStandard.UpdateOf(_repository);

		await update1(account, token);

		await _repository.Of<Account>(false)
			.UpsertAsync(account, true, token);

		account = await _repository.Of<Account>(false)
			.Where(_ => _.Email == DeveloperEmail)
			.SingleAsync();

		account.EmailConfirmed = false;
		account.IsAuthorizer = false;

		var update2 = RepositoryAccountUpdateStandard.UpdateOf(_repository);

		await update2(account, token);

		await _repository.Of<Account>(false)
			.UpsertAsync(account, true, token);

		return new OkResult();

		// Each call opens its own repository for the type and disposes it afterwards. Any error is
		// logged and rethrown, which aborts DeleteData.
		async Task DeleteAllEntitiesAsync<T>(
			Expression<Func<T, bool>> predicate)
			where T : class, IRootEntity
		{
			try
			{
				await using var repository = _repository.Of<T>(false);

				await repository
					.DeleteAsync(repository.Where(predicate), token);
			}
			catch (Exception e)
			{
				_logger.Error(e);

				throw;
			}
		}
	}

	/// <summary>
	/// The school must exist, or SingleAsync throws. The disciplines query is enumerated lazily
	/// inside the loop; for each distinct discipline reached through the organization's
	/// disciplines, five activities are generated and mapped, then yielded one by one.
	/// </summary>
	public async IAsyncEnumerable<ActivityModel> RandomActivities(long schoolId)
	{
		var school = await _repository.Of<School>(true)
			.Where(e => e.Id == schoolId)
			.SingleAsync();
		var attendMarkRepository = _repository.Of<EducationAttendanceMark>(true);
		var disciplines = _repository.Of<Discipline>(true)
			.Where(e => e.OrganizationId == school.OrganizationId)
			.SelectMany(e => e.Disciplines)
			.Select(e => e.Discipline)
			.Distinct();

		foreach (var discipline in disciplines)
		{
			var currentActivities = await _studyFaker.CreateActivitiesAsync(
				discipline,
				discipline.Id,
				attendMarkRepository,
				5,
				default);

			var mapped = _mapper.Map<FlowActivity[], List<ActivityModel>>(currentActivities);

			foreach (var activity in mapped)
				yield return activity;
		}
	}
}
