/*
 * Registers AutoMapper profiles that turn study, evaluation and enrollment entities into display
 * models, through the Map helpers of the ModelMap base class. Most models are flattened from
 * navigation properties: Schedule and Discipline for marks and attendance, Group, Campaign and
 * Student for enrollments. Other members are computed text or colour values built from Lang
 * resources, Humanizer quantities and relative times. Mark and Enrollment maps also use AfterMap
 * hooks, which run after member mapping and can overwrite or extend members that were already set.
 */
using AutoMapper;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Groups.Enums;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.ViewModels.Admissions.Enrollments.Forms;
using galneTra.Platform.ViewModels.Evaluations.Assiduity;
using galneTra.Platform.ViewModels.Evaluations.Assiduity.Forms;
using galneTra.Platform.ViewModels.Evaluations.Marks;
using galneTra.Platform.ViewModels.Evaluations.Marks.Forms;
using galneTra.Platform.ViewModels.Hr;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.ViewModels.Studies.Activities.Forms;
using galneTra.Platform.ViewModels.Studies.Classes;
using galneTra.Platform.ViewModels.Studies.Classes.Forms;
using galneTra.Platform.ViewModels.Studies.Courses;
using galneTra.Platform.ViewModels.Studies.Courses.Forms;
using galneTra.Platform.ViewModels.Studies.Disciplines;
using galneTra.Platform.ViewModels.Studies.Disciplines.Forms;
using galneTra.Platform.ViewModels.Studies.Lessons;
using galneTra.Platform.ViewModels.Studies.Lessons.Forms;
using Humanizer;
using QuantityUnit = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.ViewModels.Studies;

public class ModelMapper : Standard.Models.ModelMap
{
    public ModelMapper()
    {
        //Lessons

        Map<Lesson, LessonModel, CreateLessonForm, UpdateLessonForm>();

        //Disciplines

        Map<Discipline, DisciplineModel, CreateDisciplineForm, UpdateDisciplineForm>();

        // Specialty lists are fed from disciplines, so DisciplineId takes the entity Id. FullName
        // joins name and number, for example Name "Algebra" with Number 12 gives "Algebra (12)".
        Map<Discipline, SpecialtyModel>(map =>
        {
            _ = map.ForMember(e => e.DisciplineId, e => e.MapFrom(s => s.Id));
            _ = map.ForMember(e => e.FullName, e =>
                e.MapFrom(s => string.Format("{0} ({1})", s.Name, s.Number)));
            _ = map.ForMember(e => e.Description, e =>
                e.MapFrom(s => string.Format("{0}", s.Name)));
        });

        //Classes

        Map<Class, ClassModel, CreateClassForm, UpdateClassForm>();

        //Activities

        _ = Map<Activity, CreateActivityForm, UpdateActivityForm>()
            .Map<Activity, ActivityModel>(map =>
            {
                // Humanizer's ToQuantity puts the room count in front of the resource word and
                // pluralises it to match the count.
                _ = map.ForMember(e => e.TotalRooms, e =>
                    e.MapFrom(v => string.Format("{0}", QuantityUnit.Room
                         .ToQuantity(v.Rooms.Count))));
                // Each room's Activities back-reference is set to null before mapping, so mapping
                // Rooms cannot walk back into activities. This changes the source entities
                // themselves, not copies.
                _ = map.BeforeMap((activity, _) =>
                {
                    foreach (Room room in activity.Rooms)
                    {
                        room!.Activities = null!;
                    }
                });
            });

        //Courses

        _ = Map<Course, CreateCourseForm, UpdateCourseForm>()
            .Map<Course, CourseModel>(map =>
            {
                // Name, number and session duration come from the linked Discipline rather than
                // the course. The staff count is the number of staff on that discipline.
                _ = map.ForMember(e => e.Name, e =>
                    e.MapFrom(v => v.Discipline.Name));
                _ = map.ForMember(e => e.Number, e =>
                    e.MapFrom(v => v.Discipline.Number));
                _ = map.ForMember(e => e.SessionDuration, e =>
                    e.MapFrom(v => v.Discipline.SessionDuration));
                _ = map.ForMember(e => e.StaffCount, e =>
                    e.MapFrom(v => QuantityUnit.Teacher
                        .ToQuantity(v.Discipline.Staffs.Count)));
                // The label resource is put directly in front of the course's own coefficient
                // value.
                _ = map.ForMember(e => e.CoefficientString, e =>
                    e.MapFrom(v => string.Concat(QuantityUnit.Coeff_, v.Coefficient)));
            });

        //Evaluations

        _ = Map<Mark, CreateMarkForm, UpdateMarkForm>()
            .Map<Mark, MarkModel>(map =>
            {
                // Schedule is left out of the model. The fields the model needs are lifted from it
                // one by one below.
                _ = map.ForMember(e => e.Schedule, e => e.Ignore());
                _ = map.ForMember(e => e.DisciplineId, e =>
                    e.MapFrom(v => v.Schedule.DisciplineId));
                _ = map.ForMember(e => e.TrackId, e =>
                    e.MapFrom(v => v.Schedule.Discipline.Courses.FirstOrDefault()!.Group.TrackId));
                _ = map.ForMember(e => e.ActivityId, e =>
                    e.MapFrom(v => v.Schedule.ActivityId));
                _ = map.ForMember(e => e.Discipline, e =>
                    e.MapFrom(v => v.Schedule.Discipline));
                // The second lambda argument is the destination model, so GradeString is read from
                // the model as it stands when this member is resolved. The remaining arguments are
                // the mark's coefficient, the schedule start as a short date, StartAt and
                // EndsAt.
                _ = map.ForMember(e => e.Description, e =>
                    e.MapFrom((v, s) => string.Format(QuantityUnit.Mark_Resume,
                        s.GradeString, v.Coefficient, v.Schedule.RRule.StartOn
                        .ToShortDate(), v.Schedule.RRule.StartAt,
                        v.Schedule.RRule.EndsAt)));
                _ = map.ForMember(e => e.ActivityName, e =>
                    e.MapFrom(v => v.Schedule.Activity!.Name));
                _ = map.ForMember(e => e.ExamDate, e =>
                    e.MapFrom(v => v.Schedule.CreatedOn));
                _ = map.AfterMap((item, model) =>
                {
                    // Picks the discipline course whose group has a not-deleted, Approved
                    // enrollment for this student. Both the group number and the coefficient below
                    // depend on that course.
                    Course? course = item.Schedule?.Discipline?.Courses?
                       .FirstOrDefault(e => item.Student.Enrollments.Any(s =>
                        s.GroupId == e.GroupId &&
                        s.DeletedOn == null &&
                        s.Status == EnrollmentStatus.Approved));

                    model.Group = course?.Group?.Number;

                    EducationSystem? system = course?.Group?.Track?.EducationSystem;

                    // The coefficient label is used only when the track's study system is
                    // Coefficient. In every other case, including a missing system, the credit
                    // label is used. A null course leaves just the label, because Concat treats
                    // null as empty.
                    model.CoefficientString = string.Concat(system?.StudySystem ==
                        StudySystem.Coefficient ? QuantityUnit.Coeff__ :
                        QuantityUnit.Credit__, course?.Coefficient);

                    // The threshold is strictly above 10, so a score of 10.5 is Blue and exactly
                    // 10 is Red.
                    model.PassedColor = item.Score > 10D ? "Blue" : "Red";

                    if (!item.Description.IsEmpty())
                    {
                        // Appends the grader's remark on a new line after the summary that member
                        // mapping already built.
                        model.Description += Environment.NewLine + string
                            .Format(QuantityUnit.Corrector_remark____0_, item.Description);
                    }

                    // Humanizer renders CreatedOn as a relative time after the resource label.
                    model.CorrectDate = string.Concat(QuantityUnit.Graded_on, " ",
                        item.CreatedOn.Humanize());

                    // When Staff or Account is missing, Concat still returns the label followed by
                    // a space.
                    model.Corrector = string.Concat(QuantityUnit.Graded_by, " ",
                        item.Staff?.Account?.FullName);
                });
            });

        _ = Map<Assiduity, CreateAssiduityForm, UpdateAssiduityForm>()
            .Map<Assiduity, AssiduityModel>(map =>
            {
                _ = map.ForMember(e => e.StartAt, e =>
                    e.MapFrom(v => v.Schedule.RRule.StartAt));
                _ = map.ForMember(e => e.EndsAt, e =>
                    e.MapFrom(v => v.Schedule.RRule.EndsAt));
                _ = map.ForMember(e => e.Discipline, e =>
                    e.MapFrom(v => v.Schedule.Discipline.Name));
                // Presence and excuse are shown through separate colours, so one record can carry
                // both signals.
                _ = map.ForMember(e => e.PresenceColor, e =>
                    e.MapFrom(v => v.IsPresent ? "#707376" : "#B22400"));
                _ = map.ForMember(e => e.IsExcusedColor, e =>
                    e.MapFrom(v => v.IsExcused ? "Blue" : "BurlyWood"));
                // Absent records get the absent label. Present records always use the late
                // template with TotalMinutes filled in, which can be fractional, for example 1.5
                // for ninety seconds.
                _ = map.ForMember(e => e.Description, e =>
                    e.MapFrom(v => !v.IsPresent ? QuantityUnit.Absent :
                    string.Format(QuantityUnit.Late_by__0__mins, v.Tardiness.TotalMinutes)));
                _ = map.ForMember(e => e.FullName, e =>
                    e.MapFrom(v => v.Account.FullName));
                // The cast drops the fraction, so 1.5 minutes becomes 1 here while the description
                // above still shows 1.5.
                _ = map.ForMember(e => e.TardinessInMinutes, e =>
                    e.MapFrom(v => (int)v.Tardiness.TotalMinutes));
                _ = map.ForMember(e => e.PhotoId, e =>
                    e.MapFrom(v => v.Account.PhotoId));
            });

        //Enrollments

        _ = Map<Enrollment, CreateEnrollmentForm, UpdateEnrollmentForm>()
            .Map<Enrollment, EnrollmentModel>(map =>
            {
                _ = map.ForMember(e => e.SectionId, e =>
                    e.MapFrom(v => v.Campaign.SectionId));
                _ = map.ForMember(e => e.TrackName, e =>
                    e.MapFrom(v => v.Group.Track.Name));
                _ = map.ForMember(e => e.GroupName, e =>
                    e.MapFrom(v => v.Group.Name));
                _ = map.ForMember(e => e.StartOn, e =>
                    e.MapFrom(v => v.Campaign.StartOn));
                _ = map.ForMember(e => e.EndsOn, e =>
                    e.MapFrom(v => v.Campaign.EndsOn));
                _ = map.ForMember(e => e.PhotoId, e =>
                    e.MapFrom(v => v.Student.Account.PhotoId));
                _ = map.ForMember(e => e.TrackId, e =>
                    e.MapFrom(v => v.Group.TrackId));
                // AfterMap sets None again for any case where this member still comes out null.
                _ = map.ForMember(e => e.BillingPlan, e =>
                    e.MapFrom(v => v.Plan!.Plan!.Name ?? Lang.None));
                _ = map.ForMember(e => e.FullName, e =>
                    e.MapFrom(v => v.Student.Account.FullName));
                _ = map.ForMember(e => e.Email, e =>
                    e.MapFrom(v => v.Student.Account.Email));
                _ = map.ForMember(e => e.PhoneNumber, e =>
                    e.MapFrom(v => v.Student.Account.Address!.Phone));
                _ = map.ForMember(e => e.GroupDescription, e =>
                    e.MapFrom(v => string.Format("{0} - {1}", v.Group.Number, v.Group.Track.Name)));
                _ = map.ForMember(e => e.CampaignName, e =>
                    e.MapFrom(v => v.Campaign.Name));
                _ = map.ForMember(e => e.Section, e =>
                    e.MapFrom(v => v.Campaign.Section.Name));
                // When IsApproved() is false, the model shows Pending whatever the entity's real
                // status is.
                _ = map.ForMember(e => e.Status, e =>
                    e.MapFrom(v => v.IsApproved() ? v.Status : EnrollmentStatus.Pending));
                // Uses the entity's own Status, not the mapped one. Declined is Red. Approved
                // shows Green only after the campaign's EndsOn has passed, and everything else is
                // Gainsboro.
                _ = map.ForMember(e => e.StatusColor, e =>
                    e.MapFrom(v => v.Status == EnrollmentStatus.Declined ? "Red" : v.Status == EnrollmentStatus.Approved && v.Campaign.EndsOn < DateTimeOffset.UtcNow ? "Green" : "Gainsboro"));
                // Accepting needs IsApproved(), a status other than Approved, and a campaign that
                // has not ended. The check uses UtcNow at mapping time, so a model mapped before
                // EndsOn keeps its true value afterwards.
                _ = map.ForMember(e => e.CanAccept, e => e.MapFrom(v => v.IsApproved() && (v.Status == EnrollmentStatus.Approved ? false : v.Campaign.EndsOn < DateTimeOffset.UtcNow ? false : true)));
                // Mirrors CanAccept with Declined as the blocking status. For example, a Pending
                // enrollment whose campaign ended yesterday gets false for both flags.
                _ = map.ForMember(e => e.CanFail, e => e.MapFrom(v => v.IsApproved() && (v.Status == EnrollmentStatus.Declined ? false : v.Campaign.EndsOn < DateTimeOffset.UtcNow ? false : true)));
                _ = map.AfterMap((_, model) =>
                {
                    model.BillingPlan ??= Lang.None;

                    // NotApproved() checks the mapped model, and when it holds, the description is
                    // replaced with the not-approved message for an enrollment.
                    if (model.NotApproved())
                        model.Description = string.Format(Lang.Model__0__is_not_approved_yet_, Lang.Enrollment);
                });
            });
    }
}
