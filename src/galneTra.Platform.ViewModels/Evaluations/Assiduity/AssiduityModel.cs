/*
 * Adds to the attendance entry form its start and end times, an optional photo, the discipline, a
 * description and the colours used to show excused and presence states.
 */
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Definition.Scheduling;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System;
using galneTra.Platform.ViewModels.Evaluations.Assiduity.Forms;
using System.Text.Json.Serialization;



namespace galneTra.Platform.ViewModels.Evaluations.Assiduity
{
	public record AssiduityModel :CreateAssiduityForm, ITimeRange, IHaveDescription, IHaveOptionalPhoto
	{
		public Id? PhotoId { get ; set; }

		public TimeOnly StartAt { get ; set; }

		public TimeOnly EndsAt { get ; set ; }
		public string? Discipline { get ; set ; }
		public string? IsExcusedColor { get; set; }
		public string? PresenceColor { get; set; }
		public string? Description { get ; set; }

        /// <summary>
        /// Reading truncates Tardiness to whole minutes, so 2 min 59 s gives 2, and throws
        /// OverflowException beyond the int range; writing 75 sets 1 h 15 min and drops any
        /// seconds. JSON skips this property.
        /// </summary>
        [JsonIgnore]
        public int TardinessInMinutes { get => checked((int)Tardiness.TotalMinutes); set => Tardiness = new TimeSpan(0, value, 0); }
    }
}
