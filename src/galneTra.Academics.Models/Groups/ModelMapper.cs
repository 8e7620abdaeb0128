/*
 * Sets up AutoMapper profiles from academic entities to their view models and forms. Several maps
 * derive display values when they run: counts that skip deleted or inactive rows, and localized,
 * humanized labels. The grading-system map does more in an AfterMap step. It rebuilds the step,
 * the maximum, the tick list and the alpha value table from the entity's range and scales.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Academics.ViewModels.Branches.GradeScales.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks.Forms;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.Models.Deliveries;
using Humanizer;
using galneTra.Platform.Standard.Helpers;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.ViewModels.Branches.GradingSystems.Forms;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Branches.GradeScales;
using StudyEnrollmentStatus = galneTra.Academics.ViewModels.Studies.Enums.EnrollmentStatus;

namespace galneTra.Academics.Models.Groups;

public class ModelMapper : galneTra.Platform.Standard.Models.ModelMap
{
    public ModelMapper()
    {


        this.Map<galneTra.Platform.Models.Communication.DeliveryBatch, DeliveryBatchModel,  DeliveryBatchCreateForm, DeliveryBatchUpdateForm>();

        this.Map<Track, TrackCreateForm, TrackUpdateForm >();
        this.CreateMap<Track, galneTra.Academics.ViewModels.Branches.Tracks.TrackGroupsModel>(); this.CreateMap<Track, galneTra.Academics.ViewModels.Admissions.AdmissionReqModel>();
        this.CreateMap<Track, galneTra.Academics.ViewModels.Branches.Tracks.TrackModel>()
            .ForMember(e => e.Id, e => e.MapFrom(v => v.Id))
            .ForMember(e => e.GroupsCount, e => e.MapFrom(v => v.Groups.Count(s => s.DeletedOn == null)))
            ;

        this.Map<Group, GroupCreateForm, GroupUpdateForm>();
        this.CreateMap<Group, galneTra.Academics.ViewModels.Branches.Groups.GroupModel>()
            .ForMember(e => e.TrackId, e => e.MapFrom(v => v.Track.Id))
            .ForMember(e => e.Observation, e => e.MapFrom(v => (v.Track.EducationSystem.StudySystem == 0 ? R.Grade.Titleize() + " " + v.Level.Ordinalize().Titleize() : R.Specialty.Titleize()) + " " + R.Credit .ToQuantity((int)v.Track.EducationSystem.StudySystem == 1 ? v.Credit : 0)))
            .ForMember(e => e.StudentsCount, e => e.MapFrom(v => v.Enrollments.Count(s => s.Campaign.EndsOn >= DateTimeOffset.UtcNow && s.Status == StudyEnrollmentStatus.Accepted)))
            .ForMember(e => e.Section, e => e.MapFrom(v => v.SectionId == null ? string.Empty : string.Format(R.Section__0_, v.Section.Name)))
            .ForMember(e => e.LevelName, e => e.MapFrom(v => v.Level.Ordinalize(GrammaticalGender.Feminine, R.Culture)))
            ;

        this.Map<EducationSystem, EducationSystemCreateForm, EducationSystemUpdateForm>();
        this.CreateMap<EducationSystem, galneTra.Academics.ViewModels.Branches.EducationSystems.EducationSystemModel>()
            .ForMember(e => e.LevelName, e => e.MapFrom(v => R.Grade.Titleize()))
            ;

        this.Map<GradingSystem, GradingSystemCreateForm, GradingSystemUpdateForm>();
        this.CreateMap<GradingSystem, galneTra.Academics.ViewModels.Branches.GradingSystems.GradingSystemModel>()
            .ForMember(e => e.Min, e => e.MapFrom(v => v.Min))
            .ForMember(e => e.Max, e => e.MapFrom(v => v.Max))
            .AfterMap((item, model) =>
            {
                // The alpha layout is rebuilt only when there is at least one scale to place.
                if (item.Representation == GradeRepresentation.Alpha && item.Scales.Any())
                {
                    // Scales are ordered by Max, and each pairs its Alpha with its Value when one
                    // is set, else with its Max.
                    var items = item.Scales.OrderBy(e => e.Max).Select(s => (s.Alpha, s.Value!.HasValue ? s.Value.Value : s.Max)).ToList();
                    // For example, Min 0, Max 20 and 4 scales give a step of 5.
                    model.Step = Math.Ceiling((item.Max - item.Min) / items.Count);
                    // The maximum is reset so the last scale sits on the final step. In the
                    // example it becomes 0 + 3 × 5 = 15.
                    model.Max = model.Min + (items.Count - 1) * model.Step;
                    model.Ticks = Linq.Range(model.Min, model.Max, model.Step).Select(s => s.ToString()).Aggregate((a, b) => a + ", " + b);

                    double minN = 0;
                    foreach (var mapper in items)
                    {
                        // Keys start at 0 and not at model.Min, rising by one step per scale: 0,
                        // 5, 10, 15 in the example.
                        model.Values.Add(minN, mapper);
                        minN += model.Step;
                    }
                }


                if (item.Representation == GradeRepresentation.Numeric)
                {
                    // Numeric grades are split into about ten steps, so a range of 0–20 gives a
                    // step of 2.
                    model.Step = Math.Ceiling((item.Max - item.Min) / 10);
                    model.Ticks = Linq.Range(item.Min, item.Max, model.Step).Select(s => s.ToString()).Aggregate((a, b) => a + ", " + b);
                }

                // A fractional precision such as 0.5 switches the format to two decimals. A whole
                // precision leaves the format as mapped.
                if (item.Precision % 1 > 0)
                {
                    model.Format = "{0:F2}";
                }
            })
            ;

        this.Map<GradeScale, GradeScaleCreateForm, GradeScaleUpdateForm>();
        this.CreateMap<GradeScale, GradeScaleModel>();
    }
}
