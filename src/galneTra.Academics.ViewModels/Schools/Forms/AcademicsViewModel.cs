using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Scheduling.RRules;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.Academics.ViewModels.Campus.Rooms;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Schools;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Schools.Forms
{
	/// <summary>
	/// Create form for a school that also carries the form for its owning organization.
	/// </summary>
	public record SchoolCreateForm : SchoolUpdateForm
	{
		/// <summary>
		/// The nested organization form does not take part in Equals or GetHashCode below, so two
		/// forms differing only in it compare equal.
		/// </summary>
		public OrganizationCreateForm Organization
		{
			get => Get(nameof(Organization), new OrganizationCreateForm());
			set => Set(value, nameof(Organization));
		}

		#region Methods
		public override string ToString()
		{
			var builder = new System.Text.StringBuilder();
			builder.Append("SchoolCreateForm");
			builder.Append(" { ");
			// PrintMembers here always returns true, so a space always closes the member list
			// before the brace.
			if (PrintMembers(builder))
			{
				builder.Append(' ');
			}
			builder.Append('}');
			return builder.ToString();
		}
		/// <summary>
		/// The organization form prints after the inherited members.
		/// </summary>
		protected override bool PrintMembers(System.Text.StringBuilder builder)
		{
			if (base.PrintMembers(builder))
			{
				builder.Append(", ");
			}
			builder.Append("Organization = ");
			builder.Append(Organization);
			return true;
		}
		/// <summary>
		/// This hashes only the inherited state, matching Equals, which also ignores Organization.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public virtual bool Equals(SchoolCreateForm? other)
		{
			return ReferenceEquals(this, other) || (base.Equals(other));
		}
		#endregion
	}
}

namespace galneTra.Academics.ViewModels.Schools.Forms
{
	/// <summary>
	/// Stored school, linked to its organization by OrganizationId.
	/// </summary>
	public record SchoolModel : SchoolCreateForm
	{
		public Id OrganizationId { get; set; }
		/// <summary>
		/// This hides the inherited Organization form with the loaded organization model. Both
		/// values exist side by side, and the inherited one still prints and takes part in base
		/// equality.
		/// </summary>
		public new OrganizationModel? Organization { get; set; }

		#region Methods
		public override string ToString()
		{
			var builder = new System.Text.StringBuilder();
			builder.Append("SchoolModel");
			builder.Append(" { ");
			if (PrintMembers(builder))
			{
				builder.Append(' ');
			}
			builder.Append('}');
			return builder.ToString();
		}
		protected override bool PrintMembers(System.Text.StringBuilder builder)
		{
			if (base.PrintMembers(builder))
			{
				builder.Append(", ");
			}
			builder.Append("OrganizationId = ");
			builder.Append(this.OrganizationId.ToString());
			builder.Append(", Organization = ");
			builder.Append(Organization);
			return true;
		}
		public override int GetHashCode()
		{
			// Each field's hash is folded in by multiply-then-add. Reordering the terms changes
			// the resulting hash values.
			return (((base.GetHashCode() * -1521134295) + EqualityComparer<Id>.Default.GetHashCode(this.OrganizationId)) * -1521134295) + EqualityComparer<OrganizationModel?>.Default.GetHashCode(this.Organization);
		}
		public virtual bool Equals(SchoolModel? other)
		{
			// Both the id and the loaded organization must match, so a model with Organization
			// loaded never equals the same row with it left null.
			return ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<Id>.Default.Equals(this.OrganizationId, other.OrganizationId) && EqualityComparer<OrganizationModel?>.Default.Equals(this.Organization, other.Organization));
		}
		#endregion
	}
}

namespace galneTra.Academics.ViewModels.Scheduling
{
	/// <summary>
	/// Represents an event in a school schedule (class session or interim activity).
	/// </summary>
	public partial record ScheduleEvent : Model, ITimeRange<TimeSpan>, IHaveDescription, IEqualityComparer<ScheduleEvent>, IComparable<ScheduleEvent>
	{
		/// <summary>
		/// Gets or sets the identifier of the teacher assigned to this event.
		/// </summary>
		public Id? TeacherId { get; set; }

		/// <summary>
		/// Gets or sets the name of the teaching group or class.
		/// </summary>
		public string? Group { get; set; }

		/// <summary>
		/// Gets or sets the name of the academic discipline taught in this event.
		/// </summary>
		public string? Discipline { get; set; }

		/// <summary>
		/// Gets or sets the name of the interim activity associated with this event, if any.
		/// </summary>
		public string? Activity { get; set; }

		/// <summary>
		/// Gets or sets an online conference or virtual classroom link, if applicable.
		/// </summary>
		public Uri? Link { get; set; }

		/// <summary>
		/// Gets or sets an optional description of the event.
		/// </summary>
		public string? Description { get; set; }

		/// <summary>
		/// Gets or sets the name of the entity that created or owns this event.
		/// </summary>
		public string? Owner { get; set; }

		/// <summary>
		/// Gets or sets the color code representing the time marker for this event.
		/// </summary>
		public string? TimeColor { get; set; }

		/// <summary>
		/// Gets or sets the name of the room or auditorium where the event takes place.
		/// </summary>
		public string? Room { get; set; }

		/// <summary>
		/// Gets or sets the full name of the teacher assigned to this event.
		/// </summary>
		public string? Teacher { get; set; }

		/// <summary>
		/// Gets or sets the date on which the event takes place.
		/// </summary>
		public DateTime EventDate { get; set; }

		/// <summary>
		/// Gets or sets the color code used to display this event in the calendar.
		/// </summary>
		public string? ActivityColor { get; set; }

		/// <summary>
		/// Gets or sets the color of the event, represented as a string such as a hexadecimal code.
		/// </summary>
		public string? Color { get; set; }

		/// <summary>
		/// Gets or sets the text color used to display this event in the calendar.
		/// </summary>
		public string? Foreground { get; set; }

		/// <summary>
		/// Gets or sets the time the event starts.
		/// </summary>
		public TimeSpan StartAt { get; set; }

		/// <summary>
		/// Gets or sets the time the event ends.
		/// </summary>
		public TimeSpan EndsAt { get; set; }

		#region Methods
		/// <inheritdoc/>
		public override int GetHashCode()
			=> EventDate.Date.GetHashCode() ^ StartAt.GetHashCode() ^ EndsAt.GetHashCode() ^ (Discipline ?? string.Empty).GetHashCode() ^ (Activity ?? string.Empty).GetHashCode();

		/// <summary>
		/// Events sort by EventDate, then StartAt, EndsAt, Discipline and Activity, which are the
		/// same fields Equals uses. A null other sorts before this event. Strings compare
		/// ordinally, so case matters and a null name sorts before any non-null name.
		/// </summary>
		public int CompareTo(ScheduleEvent? other)
		{
			if (other is null)
				return 1;

			// This compares only EventDate.Date, as Equals and GetHashCode do.
			if (EventDate.Date != other.EventDate.Date)
				return EventDate.Date.CompareTo(other.EventDate.Date);

			if (StartAt != other.StartAt)
				return StartAt.CompareTo(other.StartAt);

			if (EndsAt != other.EndsAt)
				return EndsAt.CompareTo(other.EndsAt);

			// The != check uses string value equality, so string.Compare runs only when the two
			// names differ, and a null on one side still gives a nonzero order.
			if (Discipline != other.Discipline)
				return string.Compare(Discipline, other.Discipline, StringComparison.Ordinal);

			if (Activity != other.Activity)
				return string.Compare(Activity, other.Activity, StringComparison.Ordinal);

			return 0;
		}
		/// <summary>
		/// The comparer form delegates to the instance Equals. Two nulls are equal, and a null
		/// never equals a non-null event.
		/// </summary>
		public bool Equals(ScheduleEvent? x, ScheduleEvent? y) => x is null ? y is null : x.Equals(y);
		/// <summary>
		/// This must hash exactly the fields Equals compares (the date part of EventDate, StartAt,
		/// EndsAt, Discipline, Activity). Otherwise hashed collections using this comparer stop
		/// finding equal events. Null names hash as empty strings.
		/// </summary>
		public int GetHashCode(ScheduleEvent x)
			=> x.EventDate.Date.GetHashCode() ^ x.StartAt.GetHashCode() ^ x.EndsAt.GetHashCode() ^ (x.Discipline ?? string.Empty).GetHashCode() ^ (x.Activity ?? string.Empty).GetHashCode();
		/// <summary>
		/// Compares the current <see cref="ScheduleEvent"/> to the specified <paramref name="other"/>.
		/// </summary>
		/// <param name="other">
		/// The <see cref="ScheduleEvent"/> to compare with.
		/// </param>
		/// <returns>
		/// A bool value
		/// </returns>
		public virtual bool Equals(ScheduleEvent? other)
		{
			// Fast reference checks
			if (other is null) return false;
			// Identity is the time slot plus discipline and activity. Teacher, room, group,
			// colours, link and the permission flags are ignored, so two events differing only in
			// those count as duplicates.
			if (ReferenceEquals(this, other)) return true;

			// Value comparison
			bool sameDate = EventDate.Date == other.EventDate.Date;
			// StartAt and EndsAt are offsets from the start of EventDate's day, compared exactly
			// to the tick.
			bool sameStart = StartAt == other.StartAt;
			bool sameEnd = EndsAt == other.EndsAt;
			bool sameDiscipline = Discipline == other.Discipline;
			bool sameActivity = Activity == other.Activity;

			return sameDate && sameStart && sameEnd && sameDiscipline && sameActivity;
		}
		#endregion
	}

	/// <summary>
	/// Default view model for the <see cref="ScheduleEvent"/>.
	/// </summary>
	public partial record ScheduleEvent
	{
		/// <summary>
		/// These flags only gate what the calendar offers for this event. They play no part in
		/// equality, hashing or ordering.
		/// </summary>
		public bool CanGraded { get; set; }
		public bool CanTakenAttendance { get; set; }
		public bool CanAssignSupervisor { get; set; }
		public bool CanAssignGrader { get; set; }
		public bool CanAssignTeacher { get; set; }
		public bool CanSendSms { get; set; }

		#region Methods
		public override string ToString()
		{
			var builder = new StringBuilder();
			builder.Append("ScheduleEvent");
			builder.Append(" { ");
			if (PrintMembers(builder))
			{
				builder.Append(' ');
			}
			builder.Append('}');
			return builder.ToString();
		}
		/// <summary>
		/// Members are appended in declaration order after the base members. Any new property has
		/// to be added here by hand to show up in ToString.
		/// </summary>
		protected override bool PrintMembers(StringBuilder builder)
		{
			if (base.PrintMembers(builder))
			{
				builder.Append(", ");
			}
			builder.Append("TeacherId = ");
			builder.Append(this.TeacherId);
			builder.Append(", Group = ");
			builder.Append(Group);
			builder.Append(", Discipline = ");
			builder.Append(Discipline);
			builder.Append(", Activity = ");
			builder.Append(Activity);
			builder.Append(", Link = ");
			builder.Append(Link);
			builder.Append(", Description = ");
			builder.Append(Description);
			builder.Append(", Owner = ");
			builder.Append(Owner);
			builder.Append(", TimeColor = ");
			builder.Append(TimeColor);
			builder.Append(", Room = ");
			builder.Append(Room);
			builder.Append(", Teacher = ");
			builder.Append(Teacher);
			builder.Append(", EventDate = ");
			builder.Append(EventDate);
			builder.Append(", ActivityColor = ");
			builder.Append(ActivityColor);
			builder.Append(", Color = ");
			builder.Append(Color);
			builder.Append(", Foreground = ");
			builder.Append(Foreground);
			builder.Append(", StartAt = ");
			builder.Append(StartAt);
			builder.Append(", EndsAt = ");
			builder.Append(EndsAt);
			builder.Append(", CanGraded = ");
			builder.Append(CanGraded);
			builder.Append(", CanTakenAttendance = ");
			builder.Append(CanTakenAttendance);
			builder.Append(", CanAssignSupervisor = ");
			builder.Append(CanAssignSupervisor);
			builder.Append(", CanAssignGrader = ");
			builder.Append(CanAssignGrader);
			builder.Append(", CanAssignTeacher = ");
			builder.Append(CanAssignTeacher);
			builder.Append(", CanSendSms = ");
			builder.Append(CanSendSms);
			return true;
		}
		#endregion
	}
}

namespace galneTra.Academics.ViewModels.Scheduling.Schedules
{
	/// <summary>
	/// Stored timetable entry, with its discipline, teacher, activity and room loaded as models
	/// next to the ids from the create form.
	/// </summary>
	public record ScheduleModel : ScheduleCreateForm
	{
		[System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
		public ScheduleModel() { }

		/// <summary>
		/// This hides the inherited RRule create form. Base Equals still compares that hidden form,
		/// so both rule objects affect equality.
		/// </summary>
		public new RRuleModel RRule { get; set; } = new RRuleModel();
		public DisciplineModel? Discipline { get; set; }
		public StaffModel? Teacher { get; set; }
		public ActivityModel? Activity { get; set; }
		public RoomModel? Room { get; set; }

		#region Methods
		public override string ToString()
		{
			var builder = new System.Text.StringBuilder();
			builder.Append("ScheduleModel");
			builder.Append(" { ");
			if (PrintMembers(builder))
			{
				builder.Append(' ');
			}
			builder.Append('}');
			return builder.ToString();
		}
		protected override bool PrintMembers(System.Text.StringBuilder builder)
		{
			if (base.PrintMembers(builder))
			{
				builder.Append(", ");
			}
			builder.Append("RRule = ");
			builder.Append(RRule);
			builder.Append(", Discipline = ");
			builder.Append(Discipline);
			builder.Append(", Teacher = ");
			builder.Append(Teacher);
			builder.Append(", Activity = ");
			builder.Append(Activity);
			builder.Append(", Room = ");
			builder.Append(Room);
			return true;
		}
		public override int GetHashCode()
		{
			// The loaded related models are part of the hash, so an entry with relations loaded
			// hashes differently from the same entry without them.
			return (((((((((base.GetHashCode() * -1521134295) + EqualityComparer<RRuleModel?>.Default.GetHashCode(this.RRule)) * -1521134295) + EqualityComparer<DisciplineModel?>.Default.GetHashCode(this.Discipline)) * -1521134295) + EqualityComparer<StaffModel?>.Default.GetHashCode(this.Teacher)) * -1521134295) + EqualityComparer<ActivityModel?>.Default.GetHashCode(this.Activity)) * -1521134295) + EqualityComparer<RoomModel?>.Default.GetHashCode(this.Room);
		}
		public virtual bool Equals(ScheduleModel? other)
		{
			// Reference-equal instances short-circuit. Otherwise every inherited field and every
			// loaded relation must match.
			return ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<RRuleModel?>.Default.Equals(this.RRule, other.RRule) && EqualityComparer<DisciplineModel?>.Default.Equals(this.Discipline, other.Discipline) && EqualityComparer<StaffModel?>.Default.Equals(this.Teacher, other.Teacher) && EqualityComparer<ActivityModel?>.Default.Equals(this.Activity, other.Activity) && EqualityComparer<RoomModel?>.Default.Equals(this.Room, other.Room));
		}
		#endregion
	}
}

namespace galneTra.Academics.ViewModels.Scheduling.Schedules.Forms
{
	/// <summary>
	/// Form for creating a recurring timetable entry. RRule holds the recurrence rule.
	/// </summary>
	public record ScheduleCreateForm : ScheduleUpdateForm
	{
		[System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
		public ScheduleCreateForm() { }

		public Id? ActivityId { get; set; }
		public Id? DisciplineId { get; set; }
		public Id? ChatId { get; set; }
		/// <summary>
		/// RRule starts as an empty rule form, so it is non-null unless a caller assigns null.
		/// </summary>
		public RRuleCreateForm RRule { get; set; } = new RRuleCreateForm();

		#region Methods
		public override string ToString()
		{
			var builder = new System.Text.StringBuilder();
			builder.Append("ScheduleCreateForm");
			builder.Append(" { ");
			if (PrintMembers(builder))
			{
				builder.Append(' ');
			}
			builder.Append('}');
			return builder.ToString();
		}
		protected override bool PrintMembers(System.Text.StringBuilder builder)
		{
			if (base.PrintMembers(builder))
			{
				builder.Append(", ");
			}
			builder.Append("ActivityId = ");
			builder.Append(this.ActivityId);
			builder.Append(", DisciplineId = ");
			builder.Append(this.DisciplineId);
			builder.Append(", ChatId = ");
			builder.Append(this.ChatId);
			builder.Append(", RRule = ");
			builder.Append(RRule);
			return true;
		}
		public override int GetHashCode()
		{
			// The ids and the rule form are folded in declaration order on top of the base hash.
			return (((((((base.GetHashCode() * -1521134295) + EqualityComparer<Id?>.Default.GetHashCode(this.ActivityId)) * -1521134295) + EqualityComparer<Id?>.Default.GetHashCode(this.DisciplineId)) * -1521134295) + EqualityComparer<Id?>.Default.GetHashCode(this.ChatId)) * -1521134295) + EqualityComparer<RRuleCreateForm?>.Default.GetHashCode(this.RRule);
		}
		public virtual bool Equals(ScheduleCreateForm? other)
		{
			// Ids are compared by value through the default comparer for Id?, so two nulls match.
			return ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<Id?>.Default.Equals(this.ActivityId, other.ActivityId) && EqualityComparer<Id?>.Default.Equals(this.DisciplineId, other.DisciplineId) && EqualityComparer<Id?>.Default.Equals(this.ChatId, other.ChatId) && EqualityComparer<RRuleCreateForm?>.Default.Equals(this.RRule, other.RRule));
		}
		#endregion
	}
}
