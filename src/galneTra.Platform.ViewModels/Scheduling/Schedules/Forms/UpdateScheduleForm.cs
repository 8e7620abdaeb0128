/*
 * Carries the editable parts of a scheduled session: optional teacher and room ids, a
 * recurrence-rule form, and lists of supervisor and grader staff. TeacherId and RoomId are read
 * and written through Model's Get and Set, keyed by property name, while the other members are
 * ordinary auto-properties that start as empty instances. Equality and hashing list only RRule,
 * Supervisors and Graders; the two ids count only as far as base.Equals and base.GetHashCode
 * include them.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;

namespace galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;

public record UpdateScheduleForm : Model
{
    public Id? TeacherId
    {
        get => Get<Id?>(nameof(TeacherId));
        set => Set(value, nameof(TeacherId));
    }
    public Id? RoomId
    {
        get => Get<Id?>(nameof(RoomId));
        set => Set(value, nameof(RoomId));
    }
    /// <summary>
    /// Starts as a new UpdateRRuleForm, so it is not null unless someone assigns null.
    /// </summary>
    public UpdateRRuleForm RRule
    {
        get;
        set;
    } = new();
    public ObservableCollection<StaffModel> Supervisors
    {
        get;
        set;
    } = new();
    public ObservableCollection<StaffModel> Graders
    {
        get;
        set;
    } = new();

    public override string ToString()
    {
        var builder = new StringBuilder("UpdateScheduleForm");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");
        builder.Append("TeacherId = ");
        // Nullable ids print as an empty string when they have no value.
        builder.Append(TeacherId.ToString());
        builder.Append(", RoomId = ");
        builder.Append(RoomId.ToString());
        builder.Append(", RRule = ");
        builder.Append(RRule);
        builder.Append(", Supervisors = ");
        builder.Append(Supervisors);
        builder.Append(", Graders = ");
        builder.Append(Graders);
        return true;
    }
    public override int GetHashCode() => ((((base.GetHashCode() * -1521134295) + EqualityComparer<UpdateRRuleForm>.Default.GetHashCode(RRule)) * -1521134295) + EqualityComparer<ObservableCollection<StaffModel>>.Default.GetHashCode(Supervisors)) * -1521134295 + EqualityComparer<ObservableCollection<StaffModel>>.Default.GetHashCode(Graders);
    public virtual bool Equals(UpdateScheduleForm? other)
    {
        // The staff collections are compared by reference, so two forms whose lists hold equal
        // contents in separate instances are unequal.
        return (object)this == other || base.Equals(other) && EqualityComparer<UpdateRRuleForm>.Default.Equals(RRule, other.RRule) && EqualityComparer<ObservableCollection<StaffModel>>.Default.Equals(Supervisors, other.Supervisors) && EqualityComparer<ObservableCollection<StaffModel>>.Default.Equals(Graders, other.Graders);
    }
    /// <summary>
    /// Copies only RRule and the two staff collections, all by reference, so a with-copy shares
    /// them with the original; the ids are not assigned here.
    /// </summary>
    protected UpdateScheduleForm(UpdateScheduleForm original)
      : base(original)
    {
        RRule = original.RRule;
        Supervisors = original.Supervisors;
        Graders = original.Graders;
    }
    public UpdateScheduleForm()
    { }
}
