/*
 * Extends the mark update fields with the target student and an optional schedule, given by id or
 * as a nested schedule form.
 */
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels;

namespace galneTra.Academics.ViewModels.Evaluations.Marks.Forms;

public record MarkCreateForm : MarkUpdateForm
{
    public Id? ScheduleId { get; set; }

    public Id StudentId { get; set; }

    public virtual ScheduleCreateForm? Schedule { get; set; }
}
