/*
 * Registers object mappings between the academic entities (lessons, schedules, disciplines,
 * classes, activities, courses, marks, attendance records and enrollments) and their view models
 * and create or update forms, all inside the constructor through the Map helpers of the ModelMap
 * base class. Entity-to-form pairs are registered with no extra rules. Display models get
 * per-member rules that flatten related records, such as a course's discipline or an enrollment's
 * campaign, group and student account, into flat ids and text. Many of these texts come from
 * resource strings and Humanizer, and colour names are picked from status, score or presence.
 * Before and after hooks change either the source graph or the finished model.
 */
using System;
using System.Linq;
using System.Reflection.Metadata;

using Humanizer;
using AutoMapper;

using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Classes;
using galneTra.Academics.ViewModels.Studies.Classes.Forms;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.ViewModels.Studies.Courses.Forms;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.Standard;
using Lang = galneTra.Platform.Standard.Lang;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Models.Security;
using galneTra.Platform.Standard.Models;
using galneTra.Academics.ViewModels.Evaluations.Marks.Forms;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.ViewModels.Studies.Lessons;
using galneTra.Academics.ViewModels.Studies.Lessons.Forms;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Academics.ViewModels.Studies.Disciplines.Forms;
using galneTra.Academics.ViewModels.Evaluations.Assiduity;
using galneTra.Academics.ViewModels.Evaluations.Assiduity.Forms;
using AutoMapper.Execution;
using galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Academics.ViewModels.Admissions.Enrollments;

namespace galneTra.Academics.Models.Studies
{
    public class ModelMapper : ModelMap
    {
        public ModelMapper() : base()
        {
            this.Map<Lesson, LessonModel, LessonCreateForm, LessonUpdateForm>();
            // The schedules that marks and attendance hang on, with the scheduling forms of 006.
            this.Map<Schedule, galneTra.Academics.ViewModels.Scheduling.Schedules.ScheduleModel,
                galneTra.Academics.ViewModels.Scheduling.Schedules.Forms.ScheduleCreateForm,
                galneTra.Academics.ViewModels.Scheduling.Schedules.Forms.ScheduleUpdateForm>();
            this.Map<Discipline, DisciplineModel, DisciplineCreateForm, DisciplineUpdateForm>();


            // Presents a discipline as a specialty: its Id becomes DisciplineId, and a discipline
            // named Algebra with number 101 gets the FullName "Algebra (101)" while Description
            // keeps only the name.
            this.Map<galneTra.Academics.Models.Studies.Discipline, galneTra.Academics.ViewModels.Hr.SpecialtyModel>(map =>
            {
                map.ForMember(e => e.DisciplineId, e => e.MapFrom(s => s.Id));
                map.ForMember(e => e.FullName, e => e.MapFrom(s => string.Format("{0} ({1})", s.Name, s.Number)));

                map.ForMember(e => e.Description, e => e.MapFrom(s => string.Format("{0}", s.Name)));
            });

            this.Map<Class, ClassModel, ClassCreateForm, ClassUpdateForm>();
            this.Map<Activity, ActivityCreateForm, ActivityUpdateForm>()
                .Map<Activity, ActivityModel>(map =>
                {
                    // Humanizer's ToQuantity puts the count before the resource word and
                    // pluralises the word to match, so three rooms give the count 3 followed by
                    // the plural form.
                    map.ForMember(e => e.TotalRooms, e => e.MapFrom(v => string.Format("{0}", R.Room.ToQuantity(v.Rooms.Count))));

                    // Clears each room's list of activities on the source entity before mapping,
                    // so mapping the rooms does not lead back into activities; the loaded entity
                    // itself is left with those lists set to null.
                    map.BeforeMap((activity, _) =>
                    {
                        foreach (var room in activity.Rooms)
                            room.Activities = null;
                    });
                })
            ;
            this.Map<Course, CourseCreateForm, CourseUpdateForm>()
                .Map<Course, CourseModel>(map =>
                {
                    // Name, number and session length are read from the course's discipline, so
                    // the discipline has to be loaded with the course.
                    map.ForMember(e => e.Name, e => e.MapFrom(v => v.Discipline.Name));
                    map.ForMember(e => e.Number, e => e.MapFrom(v => v.Discipline.Number));
                    map.ForMember(e => e.SessionDuration, e => e.MapFrom(v => v.Discipline.SessionDuration));
                    map.ForMember(e => e.StaffCount, e => e.MapFrom(v => R.Teacher.ToQuantity(v.Discipline.Specialists.Count)));
                    // Resource prefix followed by the raw weight, so a weight of 2 gives the
                    // prefix text then "2".
                    map.ForMember(e => e.WeightString, e => e.MapFrom(v => (R.Coeff_ + v.Weight)));
                });

            this.Map<Mark, MarkCreateForm, MarkUpdateForm>()
                .Map<Mark, MarkModel>(map =>
                {
                    // The schedule is not copied onto the mark model; only the ids, discipline and
                    // dates taken from it below are filled.
                    map.ForMember(e => e.Schedule, e => e.Ignore());
                    map.ForMember(e => e.DisciplineId, e => e.MapFrom(v => v.Schedule.DisciplineId));
                    // Takes the track of the group of the discipline's first course, whichever
                    // that is in the collection's order.
                    map.ForMember(e => e.TrackId, e => e.MapFrom(v => v.Schedule.Discipline.Courses.FirstOrDefault().Group.TrackId));
                    map.ForMember(e => e.ActivityId, e => e.MapFrom(v => v.Schedule.ActivityId));
                    map.ForMember(e => e.Discipline, e => e.MapFrom(v => v.Schedule.Discipline));
                    // The two-argument form passes the destination as s, so ScoreString is read
                    // from the model being filled, not from the mark.
                    map.ForMember(e => e.Description, e => e.MapFrom((v, s) => string.Format(
                        R.Mark_Resume, s.ScoreString, v.Weight,
                        v.Schedule.RRule.StartOn.ToShortDate(),
                        v.Schedule.RRule.StartAt, v.Schedule.RRule.EndsAt)));
                    map.ForMember(e => e.ExamDate, e => e.MapFrom(v => v.Schedule.RRule.StartOn));
                    map.AfterMap((item, model) =>
                    {
                        // Picks the discipline's course whose group holds an enrollment of this
                        // student that is accepted and not deleted.
                        var course = item.Schedule?.Discipline?
                            .Courses?.FirstOrDefault(e => item.Student.Enrollments.Any(s => s.GroupId == e.GroupId && !s.DeletedOn.HasValue && s.Status == EnrollmentStatus.Accepted));
                        model.Group = course?.Group?.Number;

                        var system = course?.Group?.Track?.EducationSystem;
                        // With no matching course the int? is null and the string concatenation
                        // adds nothing, leaving only the credit prefix; a per-class system with
                        // weight 3 gives the coefficient prefix then "3".
                        model.WeightString = (system != null && system.StudySystem == StudySystem.PerClass ? R.Coeff__ : R.Credit__) +
                            (int?)course?.Weight;
                        // The boundary is strict: a score of exactly 10 is shown in red.
                        model.PassedColor = item.Score > 10 ? "Blue" : "Red";

                        // The grader's remark goes on a new line after the summary built from the
                        // resource text above.
                        if (!Platform.Standard.Extensions.EmptyExtensions.IsEmpty(item.Description))
                            (model as MarkUpdateForm).Description += Environment.NewLine + string.Format(R.Corrector_remark___, item.Description);
                        // Humanize renders the creation time relative to now, such as two hours
                        // ago.
                        model.CorrectDate = R.Graded_on + " " + item.CreatedOn.Humanize();
                        // With no staff or account the label is followed only by a space.
                        model.Corrector = R.Graded_by + " " + item.Staff?.Account?.FullName;
                    });
                });

            this.Map<Assiduity, AssiduityCreateForm, AssiduityUpdateForm>()
                .Map<Assiduity, AssiduityModel>(map =>
                {
                    // Start and end times come from the recurrence rule of the schedule the record
                    // belongs to.
                    map.ForMember(e => e.StartAt, e => e.MapFrom(v => v.Schedule.RRule.StartAt));
                    map.ForMember(e => e.EndsAt, e => e.MapFrom(v => v.Schedule.RRule.EndsAt));
                    map.ForMember(e => e.Discipline, e => e.MapFrom(v => v.Schedule.Discipline.Name));
                    map.ForMember(e => e.PresenceColor, e => e.MapFrom(v => v.IsPresent ? "#707376" : "#B22400"));
                    map.ForMember(e => e.IsExcusedColor, e => e.MapFrom(v => v.IsExcused ? "Blue" : "BurlyWood"));
                    // Uses the full double, so a delay of 90 seconds is formatted as 1.5 minutes,
                    // while TardinessInMinutes below gets 1 from the cast that drops the fraction.
                    map.ForMember(e => e.Description, e => e.MapFrom(v => !v.IsPresent ? R.Absent : string.Format(R.Late_by__0__mins, v.Tardiness.TotalMinutes)));
                    map.ForMember(e => e.FullName, e => e.MapFrom(v => v.Account.FullName));
                    map.ForMember(e => e.TardinessInMinutes, e => e.MapFrom(v => (int)v.Tardiness.TotalMinutes));
                    // The photo id is the face id of the account's biometric record.
                    map.ForMember(e => e.PhotoId, e => e.MapFrom(v => v.Account.Biometric.FaceId));
                });

            this.Map<Enrollment, EnrollmentCreateForm, EnrollmentUpdateForm>()
                .Map<Enrollment, EnrollmentModel>(map =>
                {
                    // Flattens the student, campaign, group and payment plan that the enrollment
                    // points to into plain fields, so those records must be loaded.
                    map.ForMember(e => e.AccountId, e => e.MapFrom(v => v.Student.AccountId));
                    map.ForMember(e => e.SectionId, e => e.MapFrom(v => v.Campaign.SectionId));
                    map.ForMember(e => e.TrackName, e => e.MapFrom(v => v.Group.Track.Name));
                    map.ForMember(e => e.GroupName, e => e.MapFrom(v => v.Group.Name));
                    map.ForMember(e => e.StartOn, e => e.MapFrom(v => v.Campaign.StartOn));
                    map.ForMember(e => e.EndsOn, e => e.MapFrom(v => v.Campaign.EndsOn));
                    map.ForMember(e => e.PhotoId, e => e.MapFrom(v => v.Student.Account.Biometric.FaceId));
                    map.ForMember(e => e.TrackId, e => e.MapFrom(v => v.Group.TrackId));
                    map.ForMember(e => e.PlanName, e => e.MapFrom(v => v.Plan.PaymentPlan.Name ?? Lang.None));
                    map.ForMember(e => e.FullName, e => e.MapFrom(v => v.Student.Account.FullName));
                    map.ForMember(e => e.Email, e => e.MapFrom(v => v.Student.Account.Email));
                    map.ForMember(e => e.PhoneNumber, e => e.MapFrom(v => v.Student.Account.Address.Phone));
                    map.ForMember(e => e.GroupDescription, e => e.MapFrom(v => string.Format("{0} - {1}", v.Group.Number, v.Group.Track.Name)));
                    map.ForMember(e => e.CampaignName, e => e.MapFrom(v => v.Campaign.Name));
                    map.ForMember(e => e.Section, e => e.MapFrom(v => v.Campaign.Section.Name));
                    map.ForMember(e => e.Status, e => e.MapFrom(v => v.Status));
                    // Both sides are compared as integers; Failed gives Red, Accepted gives Green
                    // only once the campaign's end is before the current UTC time, and every other
                    // case gives Gainsboro.
                    map.ForMember(e => e.StatusColor, e => e.MapFrom(v => ((int)v.Status == (int)EnrollmentStatus.Failed ? "Red" : (int)v.Status == (int)EnrollmentStatus.Accepted && v.Campaign.EndsOn < DateTimeOffset.UtcNow ? "Green" : "Gainsboro")));
                    map.ForMember(e => e.CanAccept, e => e.MapFrom(v => v.CanAccept()));
                    map.ForMember(e => e.CanFail, e => e.MapFrom(v => v.CanFail()));
                    map.AfterMap((e, model) =>
                    {
                        // Sets the none text whenever PlanName is still null after the members are
                        // mapped.
                        model.PlanName ??= Lang.None;

                        // Enrollments for which NotApproved returns true get a description built
                        // from the not-approved resource text.
                        if (e.NotApproved())
                            (model as EnrollmentUpdateForm).Description = string.Format(R.Model__0__is_not_approved_yet_, Lang.Enrollment);
                    });
                });
        }
    }
}
