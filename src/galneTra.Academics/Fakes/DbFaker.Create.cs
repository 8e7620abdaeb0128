/*
 * Fills one organization's school with a full set of demonstration data and reports progress as it
 * goes. It loads the organization and its school, then creates 70 student and 25 teacher accounts
 * with portraits and account books. Next come academic years, grading and education systems,
 * tracks, groups, activities, buildings, disciplines, schedules, organization invoices, payment
 * plans, lessons and classes. Students past the first ten are spread over the tracks as
 * enrollments, each planned enrollment is subscribed to its payment plan and given copies of
 * past-due plan invoices with payments, and attendance and marks close the run. Each stage reads
 * back what earlier stages stored, so the order of the stages matters, and any exception is logged
 * and turned into an error result.
 */
using AutoMapper;
using galneTra.Academics.Finance.Fakes;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Shared;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.Studies.Fakes;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Finance;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ObservableHashSet = Microsoft.EntityFrameworkCore.ChangeTracking.ObservableHashSet<galneTra.Academics.Models.Schools.Student>;
using Group = galneTra.Academics.Models.Groups.Group;
using Lang = galneTra.Platform.Standard.Lang;
using TaskExtensions = galneTra.Platform.Standard.Extensions.TaskExtensions;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Helpers;

namespace galneTra.Academics.Fakes;

public partial class DbFaker : Fake, IDbFaker
{
    /// <summary>
    /// Steps are reported at set values: 2 for students, 71 for teachers, then 96, 99 and 102.
    /// After that each value is 102 plus the group count plus an offset from 0 to 14, and 202 at
    /// the end. With 9 groups the activities step reports 111 and the marks step 125.
    /// </summary>
    public async Task<IActionResult> Create(long id, CancellationToken token = default)
    {
        try
        {
            // One timestamp taken at the start serves as "now" throughout: it bounds the past-due
            // invoices and the ongoing enrollments, and it gives the fallback schedule dates.
            var utcNow = DateTimeOffset.UtcNow;

            // The organization is read only for its account book id, which the organization
            // invoices and the payment plans use.
            var organization = await _repository.Of<Organization>().FirstAsync(id, token);

            // The school is the first whose organization id matches; its Organization, Principal
            // and Setting navigations are read from it further down.
            var school = await _repository.WithLazyLoading()
                .Where(e => e.OrganizationId == id)
                .FirstAsync(token);

            // The principal's account receives the progress notifications, is passed to the
            // payment plans, and selects the staff record used as issuer and grader below.
            var accountId = school.Organization.Principal.AccountId;

            // The context is disposed when the method leaves, also when an exception reaches the
            // catch; 202 matches the value given to the last Step.
            await using var context = await _notifications.StartAsync(school, [accountId],
                string.Format(R.DataGenerator_Create_Generating_demo_data_for__0____, school.Organization.Name), 202, token);

            // The principal's staff record in this organization issues the organization invoices,
            // creates the payments, and is the staff on every attendance ticket and mark.
            var staff = await _repository.Of<Staff>().FirstAsync(e => e.AccountId == accountId &&
                e.OrganizationId == school.OrganizationId, token);

            // Generate Students
            context.Step(string.Format(R.Adding__0__students____, 70), 2);
            var accounts = new List<Account>(70);
            var students = new List<Student>(70);

            // All 70 accounts are stored before any student is built, so each student can point at
            // a stored account.
            for (var i = 0; i < 70; i++)
            {
                var account = Of<Account>(token).First();
                accounts.Add(account);
            }

            await _repository.Of<Account>().AddAsync(accounts, token);

            foreach (var account in accounts)
            {
                // Each student gets its account and the school and is marked as edited by the
                // platform account. Because students are built in account order, students[i] stays
                // matched to accounts[i] for the portrait loop.
                var student = Of<Student>(e =>
                {
                    e.Account = account;
                    e.School = school;
                    e.EditedBy = galneTra.Platform.Standard.Models.Security.IAccount.Platform.Id;
                });

                students.Add(student);
            }

            await _repository.Of<Student>().AddAsync(students, token).Throw();

            #region Upload student biometric faces

            for (var i = 0; i < 70; i++)
            {
                var account = accounts[i];
                var student = students[i];

                const string fileName = "file.png";

                // The portraits are kept as PNG bytes (a Bitmap cannot be made off Windows).
                var content = R.ResourceManager.GetObject($"portrait{Int(1, 22)}", CultureInfo.InvariantCulture) as byte[] ?? throw new ArgumentException();
                // The portrait name comes from Int(1, 22), so several people may share a portrait.
                // A resource that is missing, or is not a byte array, throws ArgumentException and
                // ends the run in the catch.
                await using var stream = new MemoryStream(content);

                // The portrait is saved as a file of the person's account, and its id becomes the
                // face on the account's biometric record.
                var file = await _files.Save(account, stream, fileName, token);
                await _repository.Of<BiometricInfo>().Update(account.BiometricId)
                    .Set(e => e.FaceId, file.Id).SaveAsync(token)
                    .Throw();

                // The student's account book is requested with the Student entity kind, the
                // student's id, the student's account as owner, and both subscriptions and
                // invoices accepted. The enrollment step later subscribes the student's account
                // book to payment plans.
                await _accountBooks.GetBook(_ => { _.EntityKind = EntityKind.Of<Student>(); _.EntityId = student.Id; _.OwnerAccountId = student.AccountId; _.AcceptsSubscriptions = true; _.AcceptsInvoices = true; }, token);
            }

            #endregion Upload student biometric faces

            // Generate Staff
            context.Step(string.Format(R.Adding__0__teachers____, 25), 71);
            var teachersAccounts = new List<Account>(25);
            var teachers = new List<Staff>(25);

            // Teachers follow the same two-phase order as students: accounts are stored first,
            // then staff records tied to them and to the school's organization, so teachers[i]
            // matches teachersAccounts[i].
            for (var i = 0; i < 25; i++)
            {
                var account = Of<Account>(token).First();
                teachersAccounts.Add(account);
            }

            await _repository.Of<Account>().AddAsync(teachersAccounts, token);

            foreach (var account in teachersAccounts)
            {
                var teacher = Of<Staff>(e =>
                {
                    e.Account = account;
                    e.Organization = school.Organization;
                    e.EditedBy = galneTra.Platform.Standard.Models.Security.IAccount.Platform.Id;
                });

                teachers.Add(teacher);
            }

            await _repository.Of<Staff>().AddAsync(teachers, token).Throw();

            #region Upload teacher biometric faces

            for (var i = 0; i < 25; i++)
            {
                var teacherAccount = teachersAccounts[i];
                var teacher = teachers[i];

                const string fileName = "file.png";

                // The portraits are kept as PNG bytes (a Bitmap cannot be made off Windows).
                var content = R.ResourceManager.GetObject($"portrait{Int(1, 22)}", CultureInfo.InvariantCulture) as byte[] ?? throw new ArgumentException();
                await using var stream = new MemoryStream(content);

                var file = await _files.Save(teacherAccount, stream, fileName, token);
                await _repository.Of<BiometricInfo>().Update(teacherAccount.BiometricId)
                    .Set(e => e.FaceId, file.Id).SaveAsync(token)
                    .Throw();

                // Teachers get a staff account book through GetStaffBook, not the student book
                // settings used above.
                await _accountBooks.GetStaffBook(teacher.Id, token).NoThrow();
            }

            #endregion Upload teacher biometric faces

            // Saves pending changes so the people and their books are stored before the academic
            // data that refers to them.
            await _repository.SaveAsync(token);

            context.Step(R.Adding_Academics_years____, 96);

            // Three academic years are added for the organization, then every campaign of the
            // organization is read back. Any campaigns already there therefore also get invoices,
            // plans, lessons and classes in the loops below.
            await _repository.Of<Campaign>().AddAsync(_studyFaker.Academics(school.OrganizationId, 3, token), token);
            var academics = await _repository.Of<Campaign>()
                .Where(e => e.OrganizationId == school.OrganizationId)
                .ToListAsync(token);

            context.Step(R.Adding_tracks____, 99);
            // The EducationSystemMigrator seeds the same catalogue at startup: numbers already
            // stored are skipped, as there.
            var storedNumbers = await _repository.Of<GradingSystem>().Set().Select(e => e.Number).Concat(_repository.Of<EducationSystem>().Set().Select(e => e.Number)).ToListAsync(token);
            await _repository.Of<GradingSystem>().AddAsync(_studyFaker.GradingSystems().Where(e => !storedNumbers.Contains(e.Number)), token);
            // The education systems are built from every grading system now stored, including
            // those added just before.
            await _repository.Of<EducationSystem>(false).AddAsync(_studyFaker.EducationSystems(
                await _repository.Of<GradingSystem>().ToListAsync(token)).Where(e => !storedNumbers.Contains(e.Number)), token);

            // Clearing drops the tracking of every entity loaded or added so far. The later steps
            // read what they need back from the store.
            _repository.Clear();

            // The faker receives the school id, the number 3 and every stored education system.
            await _repository.Of<Track>().AddAsync(_studyFaker.Tracks(school.Id, 3, await _repository.Of<EducationSystem>().ToListAsync(token)), token);

            context.Step(R.Adding_groups____, 102);

            var tracks = await _repository.Of<Track>()
                .Include(e => e.EducationSystem)
                .Where(e => e.SchoolId == school.Id)
                .ToListAsync(token);

            foreach (var track in tracks)
                await _repository.Of<Group>().AddAsync(_studyFaker.Groups(track), token);

            // Groups are reloaded with the track, education system and grading system chain
            // because the marks at the end take their score range from the grading system's
            // maximum.
            var groups = await _repository.Of<Group>()
                .Include(e => e.Track)
                    .ThenInclude(e => e.EducationSystem)
                        .ThenInclude(e => e.GradingSystem)
                .Where(e => e.Track.SchoolId == school.Id)
                .ToListAsync(token);

            // From here on the step values are offset by the number of groups; with 12 groups this
            // step reports 114.
            context.Step(R.Adding_activities____, 102 + groups.Count);
            await _repository.Of<Activity>().AddAsync(_studyFaker.RandomActivities(school.Id), token);

            context.Step(R.Adding_rooms____, 102 + groups.Count + 1);
            // Buildings are generated from the school and the activities just stored for it.
            await _repository.Of<Building>().AddAsync(
                _studyFaker.RandomBuildings(school, (await _repository.Of<Activity>().Where(e => e.SchoolId == school.Id).ToListAsync(token))
              , token), token);

            context.Step(R.Adding_disciplines____, 102 + groups.Count + 2);

            var schoolGroups = await _repository.Of<Group>()
                .Where(e => e.Track.SchoolId == school.Id)
                .ToListAsync(token);

            // Each group receives a number of disciplines drawn by Int(2, 6).
            foreach (var group in schoolGroups)
            {
                await _repository.Of<Discipline>().AddAsync(
                    _studyFaker.Disciplines(group, Int(2, 6), token), token);
            }

            // Saves the disciplines and buildings so the schedule step can query them.
            await _repository.SaveAsync(token);

            context.Step(R.Adding_specialties____, 102 + groups.Count + 3);

            context.Step(R.Adding_schedules____, 102 + groups.Count + 4);
            // One schedule is added per group of each of the school's tracks. The ToList calls run
            // the track query before the faker runs on each group.
            // The study faker's RandomSchedules plans each group's disciplines over the latest
            // academic year, with the school's activities and rooms and the generated teachers.
            var scheduleActivities = await _repository.Of<Activity>().Where(e => e.SchoolId == school.Id).ToListAsync(token);
            var scheduleRooms = await _repository.Of<Room>().Where(e => e.Building.SchoolId == school.Id).ToListAsync(token);
            // Campaigns with no StartOn sort first, so Last picks the year with the latest start.
            // When that year lacks a date, the schedules use now as the start or one year from now
            // as the end.
            var scheduleYear = academics.OrderBy(e => e.StartOn).Last();
            // The Clear above left the teachers untracked: they are attached again, unchanged, so the
            // schedules link them as graders and supervisors instead of inserting them anew.
            _repository.Db().AttachRange(teachers);
            await _repository.Of<Schedule>().AddAsync(_repository.Of<Track>()
                .Where(e => e.SchoolId == school.Id)
                .SelectMany(t => t.Groups).ToList()
                .SelectMany(g => _studyFaker.RandomSchedules(g.Courses.Select(c => c.Discipline).ToList(), scheduleActivities, scheduleRooms,
                    teachers, scheduleYear.StartOn ?? utcNow, scheduleYear.EndsOn ?? utcNow.AddYears(1))).ToList(), token);

            context.Step(R.Adding_transactions____, 102 + groups.Count + 5);

            // For each campaign, organization invoices are built for the principal's staff record,
            // the organization's account book and the organization's culture; a null account book
            // id becomes 0 through GetValueOrDefault.
            foreach (var campaign in academics)
            {
                await _repository.Of<Invoice>().AddAsync(
                    _economatFaker.GetOrganizationInvoices(campaign, staff, organization.AccountBookId.GetValueOrDefault(), school.Organization.Setting.Culture).ToList(), token)
                    .Throw();
            }

            foreach (var campaign in academics)
            {
                context.Step(R.Adding_bills____, 102 + groups.Count + 7);

                // The school's groups get the plans of its organization's year.
                var allGroups = await _repository.Of<Group>().Set().Where(e => e.Track.SchoolId == school.Id).ToListAsync(token);

                foreach (var group in allGroups)
                {
                    // Between one and three payment plans per group and campaign, drawn by Int(1,
                    // 3), tied to the principal's account and the organization's account book.
                    var plans = _studyFaker.Plans(group, campaign, Int(1, 3), accountId, organization.AccountBookId.GetValueOrDefault(), school.Organization.Setting.Culture);

                    foreach (var plan in plans)
                        await _repository.Of<GroupPaymentPlan>().AddAsync(plan, token);
                }

                context.Step(R.Adding_lessons____, 102 + groups.Count + 8);
                // The same school disciplines are read on every campaign pass, so each discipline
                // receives new lessons for each campaign.
                var disciplines = await _repository.Of<Discipline>().Where(e => e.Courses.Any(c => c.Group.Track.SchoolId == school.Id)).ToListAsync(token);

                foreach (var discipline in disciplines)
                    await _repository.Of<Lesson>().AddAsync(_studyFaker.RandomLessons(discipline, campaign, Int(1, 3), token), token);

                context.Step(R.Adding_classes____, 102 + groups.Count + 9);
                // The school was loaded before the Clear above, so its Activities no longer load: the
                // school's activities read back for the schedules are used.
                var activities = scheduleActivities;

                // A class is a group's course: the activities' own discipline lists are empty here, and a class
                // without its group was never planned.
                var studyClasses = await _repository.Of<Course>().Set().Include(e => e.Discipline)
                    .Where(e => e.Group.Track.SchoolId == school.Id).ToListAsync(token);

                // Each class drawn for a course's discipline gets the course's group id; the
                // Select assigns it while AddAsync enumerates the classes.
                foreach (var studyClass in studyClasses)
                    await _repository.Of<Class>().AddAsync(_studyFaker.RandomClasses(studyClass.Discipline, campaign, activities, Int(1, 3))
                        .Select(e => { e.GroupId = studyClass.GroupId; return e; }), token);
            }

            #region Generate Enrollments and Invoices

            // Saves the plans, lessons and classes so the enrollment queries below find them.
            await _repository.SaveAsync(token);

            context.Step(R.Generating_enrolls____, 102 + groups.Count + 10);
            tracks = await _repository.Of<Track>()
            .Where(e => e.SchoolId == school.Id).ToListAsync(token);

            // Ordering by id makes Skip(10) always leave out the same ten students, those with the
            // lowest ids, who stay without enrollment. The rest is split into buckets, and each
            // track takes the bucket at its own index in the tracks list.
            var allStudents = await _repository.Of<Student>().Set()
                .Where(e => e.SchoolId == school.Id)
                .OrderBy(e => e.Id)
                .ToListAsync(token);
            var buckets = allStudents.Skip(10).Split(tracks.Count).ToList();
            foreach (var track in tracks)
            {
                context.Step(R.Generating_enrollments_to_ + track.Name, 102 + groups.Count + 11);

                // Enrollments are built from the track's groups, taken from the list loaded with
                // grading systems, the track's student bucket and every campaign.
                var enrolls = _studyFaker.Enrolls(groups.Where(e => e.TrackId == track.Id).ToList(),
                    [.. buckets[tracks.IndexOf(track)]], academics, null).ToList();

                // A separate enrollment repository holds this track's enrollments, invoices and
                // payments and is disposed at the end of the track's pass.
                var repository = _repository.Of<Enrollment>(false);

                await repository.AddAsync(enrolls, token).Throw();

                context.Step(R.Generating_payments_for_ + track.Name, 102 + groups.Count + 12);
                // Only this track's enrollments that have a plan are read, projected to the
                // student's account book id, the plan's payment plan id, and the start and end of
                // its campaign.
                var plannedEnrollments = await _repository.Of<Enrollment>()
                .Where(e => e.Group.TrackId == track.Id && e.PlanId != null)
                .Select(e => new
                {
                    AccountBookId = e.Student.AccountBookId!,
                    e.Plan.PaymentPlanId, e.Plan.PaymentPlan.Campaign.StartOn,
                    e.Plan.PaymentPlan.Campaign.EndsOn
                }).ToListAsync(token);

                foreach (var item in plannedEnrollments)
                {
                    // Each planned enrollment subscribes the student's account book to the payment
                    // plan for the span of the campaign.
                    await _accountBooks.Subscribe(item.AccountBookId!, item.PaymentPlanId, item.StartOn, item.EndsOn, token)
                    .Throw();
                }

                var culture = school.Organization.Setting.Culture;

                var invoices = new List<Invoice>();
                var payments = new List<Payment>();

                foreach (var enroll in plannedEnrollments)
                {
                    // ParentId null keeps copies made for earlier tracks out of the lookup, and
                    // DueOn before now limits the copies to invoices already due.
                    var lookup = await _repository.Of<Invoice>()
                    .Where(i => i.PaymentPlanId == enroll.PaymentPlanId && i.ParentId == null &&
                     i.DueOn < utcNow)
                    .ToListAsync(token);

                    foreach (var invoice in lookup)
                    {
                        // The mapped copy becomes a child invoice on the student's account book.
                        // Its number, navigations and collections are cleared so only the copy and
                        // its parent id are stored, and a new Money is built from the original
                        // amount's value, currency and country.
                        var copy = _mapper.Map<Invoice>(invoice);

                        copy.AccountBookId = enroll.AccountBookId.GetValueOrDefault();
                        copy.ParentId = invoice.Id;
                        copy.Number = null;
                        copy.AccountBook = null!;
                        copy.PaymentPlan = null!;
                        copy.Parent = null!;
                        copy.Children.Clear();
                        copy.Installments.Clear();
                        copy.Lines.Clear();
                        copy.Amount = new Money
                        {
                            Value = invoice.Amount.Value, Currency = invoice.Amount.Currency, Country = invoice.Amount.Country
                        };

                        invoices.Add(copy);

                        var paid = Int(1, 100) <= 80; // 80 percent of being paid
                        var total = invoice.Amount.Value;
                        // An invoice not fully paid still gets a partial payment of 30 to 90
                        // percent of the total, rounded to two decimals; a total of 1234.56 with a
                        // draw of 45 gives 555.552, stored as 555.55.
                        var amount = paid ? total : Math.Round(total * Int(30, 90) / 100, 2);
                        // The payment date falls zero to five days after the due date; CreatedOn
                        // falls back to the current time only when that date is null.
                        var paidOn = invoice.DueOn?.AddDays(Int(0, 5));

                        // The payment's currency and country come from the organization's culture,
                        // not from the invoice amount.
                        payments.Add(new Payment
                        {
                            Invoice = copy,
                            AccountBookId = enroll.AccountBookId.GetValueOrDefault(),
                            Name = invoice.Name,
                            PaidOn = paidOn,
                            CreatedOn = paidOn ?? DateTimeOffset.UtcNow,
                            Number = $"{AlphaNumeric(3).ToUpper()}-{AlphaNumeric(4).ToUpper()}",
                            CreatedBy = staff.AccountId,
                            EditedBy = staff.AccountId,
                            Method = Randomizer.Random<PaymentMethod>(),

                            Amount = new Money { Value = amount, Country = culture.Country, Currency = culture.Currency }
                        });
                    }
                }

                // The count checks skip AddAsync for tracks whose planned enrollments found no
                // past-due invoices.
                if (invoices.Count > 0)
                    await repository.Of<Invoice>().AddAsync(invoices, token).Throw();

                if (payments.Count > 0)
                    await repository.Of<Payment>().AddAsync(payments, token).Throw();

                repository.Dispose();
            }

            #endregion Generate Enrollments and Invoices

            #region Add Random Marks

            var assiduities = new List<Assiduity>();
            var marks = new List<Mark>();

            // For each graded schedule of a group's disciplines, every student enrolled in the
            // group for a campaign that ends after now gets one attendance ticket and one mark.
            foreach (var group in groups)
                foreach (var item in group.Courses
                    .SelectMany(e => e.Discipline.Schedules
                    .Where(schedule => schedule.Activity.IsGraded))
                    .ToList())
                {
                    // The ongoing enrollments are queried again for every graded schedule, not
                    // once per group.
                    var ongoingEnrollments = await _repository.Of<Enrollment>().Where(e =>
                        e.GroupId == group.Id && e.Campaign.EndsOn > utcNow)
                        .ToListAsync(token);

                    foreach (var student in ongoingEnrollments.Select(e => e.Student).ToList())
                    {
                        // A student counts as present only when Int(0, 1) returns a positive
                        // value; presence brings one to thirty minutes of tardiness, and absence
                        // brings none.
                        var present = Int(0, 1) > 0;

                        assiduities.Add(new Assiduity
                        {
                            AccountId = student.Account.Id,
                            ScheduleId = item.Id,
                            StaffId = staff.Id,
                            EventDate = item.RRule.StartOn,
                            IsPresent = present,
                            Tardiness = present ? TimeSpan.FromMinutes(Int(1, 30)) : TimeSpan.Zero
                        });

                        marks.Add(new Mark
                        {
                            StudentId = student.Id,
                            StaffId = staff.Id,
                            ScheduleId = item.Id,
                            Score = Int((int)(group.Track.EducationSystem.GradingSystem.Max / 2d),
                                (int)group.Track.EducationSystem.GradingSystem.Max),
                            Weight = item.Discipline.Courses.FirstOrDefault(e => e.GroupId == group.Id)?.Weight ?? 1
                        }
                    );
                    }
                }

            context.Step(R.Saving_attendance_tickets____, 102 + groups.Count + 13);
            // All attendance tickets and then all marks are added in two batches once the loops
            // are done.
            await _repository.Of<Assiduity>().AddAsync(assiduities, token);

            context.Step(R.Saving_marks____, 102 + groups.Count + 14);
            await _repository.Of<Mark>().AddAsync(marks, token);

            #endregion Add Random Marks

            context.Step(Lang.Done, 202);
            context.Complete();

            return new OkResult();
        }
        catch (Exception e)
        {
            // Any exception, a cancelled token included, is logged and returned as an Error result
            // rather than rethrown.
            _logger.Error(e);

            return new Error(e);
        }
    }
}
