/*
 * Registers the mappings between school entities and their forms and display models, most as plain
 * member copies. Track and group models add filtered counts, the group gets a description chosen
 * by its study system, and grading systems get a step, ticks, letter values and a number format
 * computed after the copy.
 */
using AutoMapper;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Server.Constructs;
using galneTra.Platform.ViewModels.Branches.EducationSystems;
using galneTra.Platform.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Platform.ViewModels.Branches.GradeScales;
using galneTra.Platform.ViewModels.Branches.GradeScales.Forms;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.Groups.Forms;
using galneTra.Platform.ViewModels.Branches.GradingSystems;
using galneTra.Platform.ViewModels.Branches.GradingSystems.Forms;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.Branches.Tracks.Forms;
using galneTra.Platform.ViewModels.Admissions;
using Humanizer;

namespace galneTra.Platform.ViewModels.Branches;

public class ModelMapper : ModelMap
{
	/// <summary>
	/// The default constructor
	/// </summary>
	public ModelMapper()
	{
		Map<Track, CreateTrackForm, UpdateTrackForm>();
		CreateMap<Track, TrackGroupsModel>();
		CreateMap<Track, AdmissionReqModel>();
		// Only approved groups that are not deleted are counted.
		CreateMap<Track, TrackModel>()
			.ForMember(e => e.Id, e => e.MapFrom(v => v.Id))
			.ForMember(e => e.GroupsCount, e => e.MapFrom(v => v.Groups.Count(s => s.DeletedOn == null && s.ApprovedOn != null)));

		Map<Group, CreateGroupForm, UpdateGroupForm>();
		// For Observation, grade systems give the level as a feminine ordinal plus the grade word,
		// credit systems give the credit quantity, and all others give the capacity. Only accepted
		// enrollments whose campaign has not ended at mapping time count as students. Section is
		// read only when SectionId is set.
		CreateMap<Group, GroupModel>()
			.ForMember(e => e.TrackId, e => e.MapFrom(v => v.Track.Id))
			.ForMember(e => e.Observation, e => e.MapFrom(v => v.Track.EducationSystem.StudySystem == StudySystem.Grade
				? v.Level.Ordinalize(GrammaticalGender.Feminine).Titleize().Titleize() + " " + Lang.Grade
				: v.Track.EducationSystem.StudySystem == StudySystem.Credit
					? Lang.Credit.ToQuantity(v.Credit, ShowQuantityAs.Numeric)
					: string.Format(Lang.Max_Effectif__0_, v.Capacity)))
			.ForMember(e => e.StudentsCount, e => e.MapFrom(v => v.Enrollments.Count(s => s.Campaign.EndsOn >= DateTimeOffset.UtcNow && s.Status == EnrollmentStatus.Accepted)))
			.ForMember(e => e.Section, e => e.MapFrom(v => v.SectionId == null ? string.Empty : string.Format(Lang.Section__0_, v.Section.Name)));

		Map<EducationSystem, CreateEducationSystemForm, UpdateEducationSystemForm>();
		CreateMap<EducationSystem, EducationSystemModel>();

		Map<GradingSystem, CreateGradingSystemForm, UpdateGradingSystemForm>();
		// AfterMap runs after Min and Max are copied, so the Max set below replaces the copied
		// value.
		CreateMap<GradingSystem, GradingSystemModel>()
			.ForMember(e => e.Min, e => e.MapFrom(v => v.Min))
			.ForMember(e => e.Max, e => e.MapFrom(v => v.Max))
			.AfterMap((item, model) =>
			{
				if (item.Representation == GradeRepresentation.Letter && item.Scales.Any())
				{
					// Scales are sorted by value, and a missing value counts as zero.
					var orderedScales = item.Scales.OrderBy(e => e.Value).Select(s => (s.Alpha, s.Value.GetValueOrDefault())).ToList();
					// There is one band per letter, rounded up: Min 0, Max 20 and four scales give
					// Step 5 and Max 15, the start of the top band.
					model.Step = Math.Ceiling((item.Max - item.Min) / orderedScales.Count);
					model.Max = item.Max - model.Step;
					model.Ticks = Linq.Range(model.Min, model.Max, model.Step)
						.Select(s => s.ToString()).Aggregate((a, b) => $"{a}, {b}");
					double value = 0;
					foreach (var scale in orderedScales)
					{
						// Keys start at 0, not at Min, and grow by Step in scale order.
						model.Values.Add(value, (KeyValue<string, double>)scale);
						value += model.Step;
					}
				}

				if (item.Representation == GradeRepresentation.Number)
				{
					// The range is cut into about ten bands, so 0 to 20 gives Step 2.
					model.Step = Math.Ceiling((item.Max - item.Min) / 10);
					model.Ticks = Linq.Range(item.Min, item.Max, model.Step)
						.Select(s => s.ToString()).Aggregate((a, b) => $"{a}, {b}");
				}

				// A fractional precision such as 0.5 makes values show with two decimals.
				if (item.Precision % 1 > 0) model.Format = "{0:F2}";
			});

		Map<GradeScale, CreateGradeScaleForm, UpdateGradeScaleForm>();
		CreateMap<GradeScale, GradeScaleModel>();
	}
}
