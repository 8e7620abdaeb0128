/*
 * Declares in its constructor how school, school-setting, academic-preference and
 * enrollment-requirement records map to and from their create and update forms and read models.
 * The multi-type Map calls come from ModelMap, while enrollment requirements use plain AutoMapper
 * CreateMap calls.
 */
using AutoMapper;

using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Schools.Forms;
using galneTra.Platform.ViewModels.Schools.Settings;
using galneTra.Platform.ViewModels.Schools.Settings.Forms;

namespace galneTra.Platform.ViewModels.Schools;

public class ModelMapper : ModelMap
{
    public ModelMapper()
    {
        Map<School, CreateSchoolForm, UpdateSchoolForm>()
            .Map<School, SchoolModel>(map =>
            {
                // Principal is the first staff record of the school's owner, or null when there is
                // none. Which record counts as first depends on the order of the Staffs
                // collection.
                map.ForMember(m => m.Principal,
                    v => v.MapFrom(e => e.Owner.Staffs.FirstOrDefault()));
            });

        Map<SchoolSetting, SchoolSettingModel, CreateSchoolSettingForm, UpdateSchoolSettingForm>();

        Map<AcademicPreference, AcademicPreferenceModel, CreateAcademicPreferenceForm, UpdateAcademicPreferenceForm>();

        // Maps a requirements record onto its own type, so one record's values can be copied onto
        // another.
        CreateMap<EnrollmentRequirements, EnrollmentRequirements>();
        // With MemberList.Source, configuration validation checks that every form member is used.
        // The MemberList.Destination maps below check every target member instead.
        // IncludeAllDerived extends each map to derived type pairs.
        CreateMap<CreateEnrollmentRequirementsForm, EnrollmentRequirements>(MemberList.Source).IncludeAllDerived();
        CreateMap<UpdateEnrollmentRequirementsForm, EnrollmentRequirements>(MemberList.Source).IncludeAllDerived();
        CreateMap<EnrollmentRequirements, UpdateEnrollmentRequirementsForm>(MemberList.Destination).IncludeAllDerived();
        CreateMap<EnrollmentRequirements, EnrollmentRequirementsModel>(MemberList.Destination).IncludeAllDerived();
        CreateMap<EnrollmentRequirementsModel, EnrollmentRequirements>(MemberList.Destination).IncludeAllDerived();
    }
}
