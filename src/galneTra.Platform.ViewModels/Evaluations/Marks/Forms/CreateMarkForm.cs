/*
 * Adds to the mark update form the student who receives the mark and the schedule it belongs to.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;


namespace galneTra.Platform.ViewModels.Evaluations.Marks.Forms
{
	/// <summary>
	/// Represents a particular mark of a <see cref="AspNetUser"/>
	/// </summary>
	public record CreateMarkForm:UpdateMarkForm
	{
		/// <summary>
		/// The identifier of the <see cref="Scheduling.Schedules.Model.Schedule"/> related to the <see cref="CreateMarkForm"/>
		/// </summary>
		public Id? ScheduleId { get; set; }
		/// <summary>
		/// Identifier of the<see cref="AspNetUser"/> concerned by the <see cref="CreateMarkForm"/>
		/// </summary>
		public Id StudentId { get; set; }
		/// <summary>
		/// Schedule and ScheduleId are both nullable, so a mark can point to a schedule by
		/// identifier, carry a nested schedule form, or have neither.
		/// </summary>
		public virtual CreateScheduleForm? Schedule { get; set; }
	}
}
