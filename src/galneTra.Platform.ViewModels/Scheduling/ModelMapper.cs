/*
 * Registers the scheduling mappings with the inherited ModelMap when the mapper is constructed.
 * Each Map call pairs a stored type (schedule, availability, recurrence rule, date span) with its
 * read model and its create and update forms.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Scheduling.Availabilities;
using galneTra.Platform.ViewModels.Scheduling.Availabilities.Forms;
using galneTra.Platform.ViewModels.Scheduling.DateSpans;
using galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms;
using galneTra.Platform.ViewModels.Scheduling.RRules;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.Platform.ViewModels.Scheduling.Schedules;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;

namespace galneTra.Platform.ViewModels.Scheduling
{
    public class ModelMapper : ModelMap
    {
        public ModelMapper()
        {
            #region Schedules

            Map<Schedule, ScheduleModel, CreateScheduleForm, UpdateScheduleForm>();
            Map<Availability, AvailabilityModel, CreateAvailabilityForm, UpdateAvailabilityForm>();
            // Covers the RRule types that ScheduleModel and CreateScheduleForm nest in their RRule
            // property.
            Map<RRule, RRuleModel, CreateRRuleForm, UpdateRRuleForm>();
            Map<DateSpan, DateSpanModel, CreateDateSpanForm, UpdateDateSpanForm>();

            #endregion
        }
    }
}
