/*
 * Fills one school with generated demo data in a single long asynchronous pass, and reports
 * progress on a notification created at the start. Each stage reads back what earlier stages
 * stored and uses it, in this order: people, academic years, grading and education systems,
 * tracks, groups, activities and buildings, disciplines and schedules. Then come finance,
 * per-campaign bills, lessons and classes, enrollments with payments, and finally attendance and
 * marks. The repository is saved at several fixed points, so later queries see the rows earlier
 * stages added. The school entity is loaded once and its navigation collections are read
 * throughout the method.
 */
using Bogus;
using galneTra.Academics.Finance.Models.Economat;
using galneTra.Academics.Finance.Shared.Services;
using galneTra.Data.Generator.Fakes;
using galneTra.Data.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Constants;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Finance;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Introspection;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.EntityFrameworkCore;
using System.Drawing;
using System.Globalization;
using Exception = System.Exception;
using Randomizer = galneTra.Platform.Standard.Helpers.Randomizer;

namespace galneTra.Data.Generator
{
    public partial class DataGenerator : galneTra.Platform.API.BaseAPI<School, DataGenerator>, IDataGenerator
    {
        /// <summary>
        /// Takes the counts of each kind of entity to create, with defaults of 50, 10, 10 and 10.
        /// The bank account id is passed unchanged to the transaction and payment fakers. Every
        /// outcome, success or failure, is returned as an action result rather than thrown.
        /// </summary>
        public async Task<IActionResult> GenerateRandomData(long? accountId, long schoolId, CancellationToken token, int studentsCount = 50, int staffsCount = 10, int tracksCount = 10, int academicsCount = 10, long bankAccountId = default)
        {
            // Any exception in any stage is turned into an Error result. Rows stored by earlier
            // SaveAsync calls are not removed by this method, so a failure can leave a partly
            // filled school.
            try
            {
                var utcNow = DateTimeOffset.UtcNow;
                // Total steps for the progress bar. With the defaults it is 1 + 50 + 10 + 10 + 10
                // = 81. Later reports add groups.Count and fixed offsets to partial sums of these
                // counts.
                var maximum = 1 + studentsCount + staffsCount + tracksCount + academicsCount;

                // When no account is given, the caller's own account is used. It becomes the
                // notification recipient and is passed to the enrollment faker.
                accountId ??= _account.Id;

                // The school is loaded with lazy loading turned on. School.Activities and
                // School.Staffs are read from it much later without explicit includes.
                Platform.Models.Schools.School? school = await this._repository.WithLazyLoading(true).FirstOrDefaultAsync(schoolId, token);
                // The id of this notification is the handle for every Report call below. The final
                // report passes maximum as both total and position.
                long schoolNotificationId = (await this._notifications.Created(school, new long[] { accountId.Value }, token)).Get<long>();
                Staff admin = (await _repository.Of<Staff>().FirstOrDefaultAsync(e => e.AccountId == accountId && e.SchoolId == schoolId, token))!;

                // Report takes the message, the total and the current position. The student stage
                // starts at position 1.
                _notifications.Report(schoolNotificationId, string.Format(Lang.Adding__0__students____, studentsCount), maximum, 1, token);
                // Each iteration creates an account, gives it a portrait photo and adds a Student
                // record built by StudentFaker, as the staff loop that follows does with StaffFaker.
                await Enumerable.Range(0, studentsCount).RunAsync(
                        async _ =>
                        {
                            Account account = _accountFaker.Generate();
                            await _repository.Of<Account>().AddAsync(account, token);

                            // Picks one of the portrait resources numbered 1 to 22. A missing
                            // resource, or one that is not an Image, throws and aborts the whole
                            // run through the catch block.
                            if (Lang.ResourceManager.GetObject($"portrait{_faker.Random.Int(1, 22)}", null) is not Image image) throw new ArgumentException();
                            await using var stream = new MemoryStream(image.AsByteArray());
                            // The portrait is stored under the school and the new account's id, so
                            // the account must already have an id here.
                            FileEntry file = await _files.Save(school!.Id, account.Id, stream, "file.png", string.Empty, token);
                            // This update saves right away, linking the stored file to the account
                            // as its photo.
                            await _repository.Of<Account>().Update(account.Id).Set(e => e.PhotoId, file.Id).SaveAsync(token).Throw();
                            await _repository.Of<Student>().AddAsync(new StudentFaker(account.Id, school!.Id).Generate(), token);
                        },
                        1,
                        null,
                        token).Throw();

                _notifications.Report(schoolNotificationId, string.Format(Lang.Adding__0__teachers____, staffsCount), maximum, 1 + studentsCount, token);
                for (int i = 0; i < staffsCount; i++)
                {
                    Account account = _accountFaker.Generate();
                    await _repository.Of<Account>().AddAsync(account, token);

                    // Does the same as the first loop but adds a Staff record, looks up the resource
                    // with the invariant culture, and throws when the cast yields null.
                    var portrait = (Image?)Lang.ResourceManager.GetObject($"portrait{_faker.Random.Int(1, 22)}", CultureInfo.InvariantCulture);
                    byte[] bytes = portrait?.AsByteArray() ?? throw new ArgumentException();
                    await using var stream = new MemoryStream(bytes);
                    FileEntry file = await _files.Save(school!.Id, account.Id, stream, "file.png", string.Empty, token);
                    await _repository.Of<Account>().Update(account.Id).Set(e => e.PhotoId, file.Id).SaveAsync(token).Throw();
                    await _repository.Of<Staff>().AddAsync(new StaffFaker(account.Id, school!.Id).Generate(), token);
                }
                // Persists the accounts and staff from both loops before the academic stages
                // begin.
                await _repository.SaveAsync(token);

                _notifications.Report(schoolNotificationId, Lang.Adding_Academics_years____, maximum, 1 + studentsCount + staffsCount, token);
                // The study faker builds academicsCount campaigns for the school.
                await _repository.Of<Campaign>().AddAsync
                    (
                    _studyFaker.Academics(schoolId, academicsCount, token),
                    token
                    );

                // Reads back every campaign of the school, including ones that existed before this
                // run. The finance, job, bills, lessons and enrollment stages all iterate this
                // list.
                List<Campaign> academics = await _repository.Of<Campaign>().Where(e => e.SchoolId == schoolId).ToListAsync(token);

                _notifications.Report(schoolNotificationId, Lang.Adding_tracks____, maximum, 1 + studentsCount + staffsCount + academicsCount, token);

                await _repository.Of<GradingSystem>().AddAsync
                    (
                    _studyFaker.GradingSystems(), 
                    token
                    );
                // Education systems are built from all grading systems then stored, not only the
                // ones just added.
                await _repository.Of<EducationSystem>(false).AddAsync
                    (
                    _studyFaker.EducationSystems(await _repository.Of<GradingSystem>().ToListAsync(token)),
                    token
                    );
                // The repository is cleared between the education systems and the tracks. Tracks
                // are then built from education systems read afresh.
                _repository.Clear();
                await _repository.Of<Track>().AddAsync
                    (
                    _studyFaker.Tracks(schoolId, tracksCount, await _repository.Of<EducationSystem>().ToListAsync(token)),
                    token
                    );

                _notifications.Report(schoolNotificationId, Lang.Adding_groups____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount, token);
                // Each track is loaded with its education system, and the group faker builds that
                // track's groups from it.
                foreach (Track track in await _repository.Of<Track>(true).Include(e => e.EducationSystem).Where(e => e.SchoolId == schoolId).ToListAsync(token))
                    await _repository.Of<Group>().AddAsync
                        (
                        _studyFaker.Groups(track),
                        token
                        );

                // Groups are loaded with track, education system and grading system. The mark
                // stage reads GradingSystem.Max through these, and groups.Count shifts every later
                // progress position.
                List<Group> groups = await _repository.Of<Group>().Include(e => e.Track).ThenInclude(e => e!.EducationSystem).ThenInclude(e => e!.GradingSystem).Where(e => e.Track!.SchoolId == schoolId).ToListAsync(token);

                _notifications.Report(schoolNotificationId, Lang.Adding_activities____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count, token);
                await _repository.Of<Activity>().AddAsync
                    (   
                    _studyFaker.RandomActivities(schoolId),
                    token
                    );

                // Buildings are built from the school's activities.
                _notifications.Report(schoolNotificationId, Lang.Adding_rooms____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 1, token);
                await _repository.Of<Building>().AddAsync
                    (
                    _studyFaker.RandomBuildings(school, await _repository.Of<Activity>().Where(e => e.SchoolId == schoolId).ToListAsync(token), token),
                    token
                    );

                _notifications.Report(schoolNotificationId, Lang.Adding_disciplines____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 2, token);

                // Each group of the school gets Randomizer.Random(2, 6) generated disciplines.
                foreach (Group group in await _repository.Of<Group>().Where(e => e.Track!.SchoolId == schoolId).ToListAsync(token))
                {
                    await _repository.Of<Discipline>().AddAsync
                        (
                        _studyFaker.Disciplines(group, Randomizer.Random(2, 6), token),
                        token
                        );
                }
                
                // Saves disciplines, buildings and activities so the course and schedule queries
                // below can find them.
                await _repository.SaveAsync(token);

                _notifications.Report(schoolNotificationId, Lang.Adding_specialties____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 3, token);
                // For each discipline reached through the school's courses, replaces its schedules
                // with copies of the schedules of the same discipline found under
                // school.Activities. Each copy gets its own RRule object, so originals and copies
                // never share a recurrence.
                _repository
                    .Of<Course>()
                    .Where(e => e.Group.Track.SchoolId == schoolId)
                    .Select(e => e.Discipline)
                    .ToList()
                    .ForEach(pedia => pedia.Schedules = school!.Activities
                        .SelectMany(e => e.Disciplines)
                        .Where(e => e.Id == pedia.Id)
                        .SelectMany(e => e.Schedules)
                        .Select(e => new Schedule(e)
                        {
                            RRule = e.RRule == null ? null : new(e.RRule)
                        }).ToList());

                _notifications.Report(schoolNotificationId, Lang.Adding_schedules____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 4, token);
                // Adds one new schedule for every schedule of every course discipline in every
                // group of the school's tracks. Recurrence rules are copied the same way as above.
                await _repository.Of<Schedule>().AddAsync
                (
                    _repository
                    .Of<Track>()
                    .Where(e => e.SchoolId == schoolId)
                    .SelectMany(t => t.Groups)
                    .ToList()
                    .SelectMany(group => group
                        .Courses
                        .SelectMany(course => course
                            .Discipline
                            .Schedules
                            .Select(schedule => new Schedule(schedule)
                            {
                                RRule = schedule.RRule == null ? null : new(schedule.RRule)
                            })
                        )
                    )
                    .ToList(),
                    token
                );

                _notifications.Report(schoolNotificationId, Lang.Adding_transactions____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 5, token);
                // Transactions are generated once per campaign, against the given bank account id.
                foreach (Campaign ac in academics)
                    await _repository.Of<Payment>().AddAsync
                        (
                        _economatFaker.GetTransactions(ac, bankAccountId),
                        token
                        );

                _notifications.Report(schoolNotificationId, Lang.Adding_jobs____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 6, token);
                // Every staff member of the school gets job positions across a random selection of
                // campaigns. The selection size is drawn from 1 up to the number of the school's
                // campaigns counted in the database.
                foreach (var staff in await _repository.Of<Staff>().Where(e => e.SchoolId == schoolId).ToListAsync(token))
                    await _repository.Of<JobPosition>().AddAsync
                        (
                        _economatFaker.GetJobPositions(staff, academics.AsEnumerable().Random(Randomizer.Random(1, _repository.Of<Campaign>().Set().Count(e => e.SchoolId == schoolId)))!.ToList()),
                        token
                        );

                // Bills, lessons and classes are generated once per campaign. Each campaign
                // reports the same three progress positions again.
                foreach (Campaign ac in academics)
                {
                    _notifications.Report(schoolNotificationId, Lang.Adding_bills____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 7, token);
                    // Billing plans are built for every group of the school, 1 to 3 per group and
                    // campaign, and added one at a time.
                    foreach (Group group in await _repository.Of<Group>().Where(e => e.Track!.SchoolId == schoolId).ToListAsync(token))
                        foreach (BillingPlan billing in _studyFaker.Invoices(group, ac, Randomizer.Random(1, 3), token))
                            await _repository.Of<BillingPlan>().AddAsync
                                (
                                billing,
                                token
                                );

                    _notifications.Report(schoolNotificationId, Lang.Adding_lessons____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 8, token);
                    // Lessons are generated for every discipline of the school's courses.
                    foreach (Discipline discipline in await _repository.Of<Discipline>().Where(e => e.Courses.Any(c => c.Group.Track.SchoolId == schoolId)).ToListAsync(token))
                        await _repository.Of<Lesson>().AddAsync
                        (
                        _studyFaker.RandomLessons(discipline, ac, Randomizer.Random(1, 3), token),
                        token
                        );

                    _notifications.Report(schoolNotificationId, Lang.Adding_classes____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 9, token);
                    // Classes come from the disciplines under the school's activities. Each call
                    // receives the school's activity list re-read from the repository.
                    foreach (Discipline discipline in school!.Activities.SelectMany(e => e.Disciplines).ToList())
                        await _repository.Of<Platform.Models.Studies.Class>().AddAsync
                        (
                        _studyFaker.RandomClasses(discipline, ac, await _repository.Of<Activity>().Where(e => e.SchoolId == schoolId).ToListAsync(token), Randomizer.Random(1, 3)),
                        token
                        );
                }

                // Persists finance, jobs, bills, lessons and classes before the enrollments are
                // built.
                await _repository.SaveAsync(token);

                _notifications.Report(schoolNotificationId, Lang.Generating_enrolls____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 10, token);
                List<Track> tracks = await _repository.Of<Track>().Where(e => e.SchoolId == schoolId).ToListAsync(token);
                // Students are ordered by id, so the split below always assigns the same students
                // to the same tracks.
                List<Student> students = await _repository.Of<Student>(true).Set().Where(e => e.SchoolId == schoolId).OrderBy(e => e.Id).ToListAsync(token);
                // The first ten students are skipped and the rest are split into tracks.Count
                // parts. Each part is picked by its track's position in the tracks list.
                List<Student[]> batch = students.Skip(10).Div(tracks.Count).ToList();
                foreach (Track track in tracks)
                {
                    _notifications.Report(schoolNotificationId, Lang.Generating_enrollments_to_ + track.Name, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 11, token);
                    // Enrollments for this track are built from this track's groups, its share of
                    // students, all campaigns and the generating account.
                    List<Enrollment> enrollments = _studyFaker.Enrolls(track, groups.Where(e => e.TrackId == track.Id).ToList(), batch[tracks.IndexOf(track)].ToList(), academics, accountId.Value)
            .ToList();
                    // A separate enrollment repository takes this track's enrollments and
                    // payments. It is disposed at the end of each track iteration.
                    IRepository<Enrollment> enrollmentRepository = _repository.Of<Enrollment>(false);
                    await enrollmentRepository.AddAsync
                        (
                        enrollments,
                        token
                        );

                    _notifications.Report(schoolNotificationId, Lang.Generating_payments_for_ + track.Name, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 12, token);
                    // The track's enrollments are read back with group, track and billing plan
                    // items. MakePayments works from these plan items.
                    List<Enrollment> enrolls = await _repository.Of<Enrollment>().Include(e => e.Group).Include(e => e.Group.Track).Include(e => e.Plan)
                        .ThenInclude(e => e.Plan).ThenInclude(e => e.Items).Where(e => e.Group.TrackId == track.Id).ToListAsync(token);
                    foreach (Enrollment enroll in enrolls)
                        await enrollmentRepository.Of<Payment>().AddAsync
                            (
                            _economatFaker.MakePayments(enroll, bankAccountId),
                            token
                            );

                    ((IDisposable)enrollmentRepository).Dispose();
                }

                // Attendance tickets and marks are collected in memory and added in two bulk calls
                // after the loops.
                List<Assiduity> attendate = new List<Assiduity>();
                List<Mark> marks = new List<Mark>();
                // Only schedules whose activity is graded, reached through each group's course
                // disciplines, produce attendance and marks.
                foreach (var group in groups)
                    foreach (Schedule schedule in group.Courses.SelectMany(e => e.Discipline.Schedules.Where(schedule => schedule.Activity.IsGraded)).ToList())
                    {
                        // Only students enrolled in this group for a campaign still running at the
                        // time captured at the start get entries.
                        List<Student> students2 = (await _repository.Of<Enrollment>().Where(
                            e => e.GroupId == group.Id && e.Campaign!.EndsOn > utcNow).ToListAsync(token)).Select(e => e.Student).ToList();
                        foreach (Student student in students2)
                        {
                            // A single coin flip sets presence. A present student is marked late
                            // by 1 to 30 minutes, and an absent one has zero tardiness.
                            bool random = Randomizer.Random(0, 1) != 0;

                            // The event date is the recurrence start of the schedule. The
                            // recording staff member is the school's first staff member, or the
                            // empty identifier when the school is null.
                            attendate.Add(new Assiduity()
                            {
                                AccountId = student.Account.Id,
                                ScheduleId = schedule.Id,
                                StaffId = school?.Staffs.First().Id ?? (long)Indentifier.Id.Empty,
                                EventDate = schedule.RRule.StartOn,
                                IsPresent = random,
                                Tardiness = random ? TimeSpan.FromMinutes(Randomizer.Random(1, 30)) : TimeSpan.Zero
                            });

                            // The score is drawn between half the grading maximum and the maximum.
                            // For example, a Max of 20 gives Random(10, 20), and a fractional Max
                            // is truncated by the int casts.
                            marks.Add(new Mark()
                            {
                                StudentId = student.Id,
                                StaffId = school?.Staffs.First().Id ?? (long)Indentifier.Id.Empty,
                                ScheduleId = schedule.Id,
                                Score = Randomizer.Random((int)(group.Track!.EducationSystem!.GradingSystem.Max / 2), (int)group.Track!.EducationSystem!.GradingSystem.Max),
                                Coefficient = schedule.Discipline.Courses.FirstOrDefault(e => e.Group == group)?.Coefficient ?? 1,
                            });
                        }
                    }

                _notifications.Report(schoolNotificationId, Lang.Saving_attendance_tickets____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 13, token);
                await _repository.Of<Assiduity>().AddAsync(attendate, token);

                _notifications.Report(schoolNotificationId, Lang.Saving_marks____, maximum, 1 + studentsCount + staffsCount + academicsCount + tracksCount + groups.Count + 14, token);
                await _repository.Of<Mark>().AddAsync(marks, token);

                // Reporting maximum as both total and position marks the notification complete.
                _notifications.Report(schoolNotificationId, Lang.Done, maximum, maximum, token);

                // Ok is returned only after every stage has run without throwing.
                return Ok();
            }
            catch (Exception exception) { return Error(exception); }
        }
    }
}
