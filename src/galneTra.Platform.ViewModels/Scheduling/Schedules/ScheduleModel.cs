/*
 * Read model for a schedule. It inherits every create field through CreateScheduleForm and adds
 * the related discipline, teacher, activity and room as nested models, all nullable, beside the
 * ids it already carries.
 */
using galneTra.Platform.ViewModels.Campus.Rooms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Scheduling.RRules;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.ViewModels.Studies.Disciplines;
using galneTra.Platform.ViewModels.Studies.Lessons;

namespace galneTra.Platform.ViewModels.Scheduling.Schedules
{
    /// <summary>
    /// RRule here is an RRuleModel that hides the inherited CreateRRuleForm RRule. The two are
    /// separate properties, so which one is read depends on the static type of the reference.
    /// </summary>
    public record ScheduleModel : CreateScheduleForm
    {
        /// <summary>
        /// <inheritdoc cref="Models.Schedules.Schedule.RRule"/>
        /// </summary>
        public RRuleModel RRule { get; set; } = new RRuleModel();

        /// <summary>
        /// <inheritdoc cref="Models.Schedules.Schedule.Discipline"/>
        /// </summary>
        public DisciplineModel? Discipline{get;set;}

        /// <summary>
        /// <inheritdoc cref="Models.Schedules.Schedule.Teacher"/>
        /// </summary>
        public StaffModel? Teacher { get; set; }

        /// <summary>
        /// <inheritdoc cref="Models.Schedules.Schedule.Activity"/>
        /// </summary>
        public ActivityModel? Activity { get; set; }

        /// <summary>
        /// <inheritdoc cref="Models.Schedules.Schedule.Room"/>
        /// </summary>
        public RoomModel? Room { get; set; }
    }
}
