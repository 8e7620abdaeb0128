using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Hr;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics.Models.Studies
{
    /// <summary>
    /// Represents a group activity, including its scheduling, staffing, and color coding.
    /// </summary>
    [Auditable]
    [Display(Name = nameof(R.Activity), Description = "An_activity_is_a_specific_task_or_set_of_tasks_that_groups_engage_in__often_as_part_of_a_structured_program_or_curriculum__designed_to_achieve_specific_educational_or_developmental_outcomes_", ResourceType = typeof(R))]
    public class Activity : SchoolEntity<Activity>,
                            IHaveName, IHaveDescription, IHaveWeight, IHaveWeight<int>
    {
        /// <summary>
        /// Gets or sets the name of the entity.
        /// </summary>
        /// <remarks>This property is typically used to identify or label the entity in user interfaces and
        /// data operations. The value should be unique within its context if uniqueness is required by the
        /// application.</remarks>
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the description associated with the entity.
        /// </summary>
        public string? Description { get; set; }

        /// <summary>
        /// Gets or sets the color associated with an schedule entity, in #aarrggbb or #rrggbb format
        /// </summary>
        public string? Color { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether an group activity is graded.
        /// </summary>
        public bool IsGraded { get; set; }

        /// <summary>
        /// Gets or sets whether attendance requiered to be taken
        /// </summary>
        public bool IsAttendanceTaken { get; set; }

        /// <summary>
        /// Gets or sets whether butler/accompany requiered
        /// </summary>
        public bool IsStaffRequired { get; set; }

        /// <summary>
        /// Gets or sets whether room is mandatory 
        /// </summary>
        public bool IsRoomRequired { get; set; }

        /// <summary>
        /// Gets or sets whether discipline delivery is mandatory 
        /// </summary>
        public bool IsDisciplineRequired { get; set; }

        /// <summary>
        /// Gets or sets the weight associated with the schedule entity.
        /// </summary>
        /// <remarks>The weight is typically used to prioritize or influence scheduling decisions. Higher
        /// values may indicate greater importance or precedence, depending on the application context.</remarks>
        public int Weight { get; set; }

        /// <summary>
        /// Staff linked to this activity. The set starts empty rather than null, so callers can add
        /// to it without a null check.
        /// </summary>
        public virtual ObservableHashSet<Staff> Staffs { get; set; } = [];
        
        /// <summary>
        /// Rooms available to this activity. The set may be empty even when IsRoomRequired is true,
        /// because nothing here enforces that flag.
        /// </summary>
        public virtual ObservableHashSet<Room> Rooms { get; set; } = [];

        /// <summary>
        /// Classes built on this activity. Each Class holds a required ActivityId pointing back
        /// here.
        /// </summary>
        public virtual ObservableHashSet<Class> Classes { get; set; } = [];

        /// <summary>
        /// Disciplines this activity can deliver. IsDisciplineRequired is a flag only and does not
        /// check whether this set is empty.
        /// </summary>
        public virtual ObservableHashSet<Discipline> Disciplines { get; set; } = [];

        /// <summary>
        /// Schedules tied to this activity. ObservableHashSet lets Entity Framework track adds and
        /// removes without snapshot comparison.
        /// </summary>
        public virtual ObservableHashSet<Schedule> Schedules { get; set; } = [];

        /// <summary>
        /// Group participation entries, held as GroupActivity rows rather than direct Group
        /// references.
        /// </summary>
        public virtual ObservableHashSet<GroupActivity> Groups { get; set; } = [];
    }
}
