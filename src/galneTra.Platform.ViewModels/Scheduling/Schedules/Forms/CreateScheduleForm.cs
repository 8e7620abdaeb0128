/*
 * Create form for a schedule: it extends the update form with optional activity and discipline ids
 * and a recurrence rule form, which starts as an empty instance so it is never null on a fresh
 * form.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;

namespace galneTra.Platform.ViewModels.Scheduling.Schedules.Forms
{
    public record CreateScheduleForm : UpdateScheduleForm
    {
        /// <summary>
        /// <inheritdoc cref="Models.Schedules.Schedule.ActivityId"/>
        /// </summary>
        public Id? ActivityId { get; set; }

        /// <summary>
        /// <inheritdoc cref="Models.Schedules.Schedule.DisciplineId"/>
        /// </summary>
        public Id? DisciplineId { get; set; }

        /// <summary>
        /// <inheritdoc cref="Models.Schedules.Schedule.RRule"/>
        /// </summary>
        public CreateRRuleForm RRule { get; set; } = new();
    }
}
