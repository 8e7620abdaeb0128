/*
 * Holds the editable fields of one scheduled item: an optional teacher and room, a recurrence rule
 * form, supervisors, graders and attached files. The constructor sets each of these to null or an
 * empty value, so the form can be created with new.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.Platform.ViewModels.Shared.Files;

namespace galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;

public record ScheduleUpdateForm: Model, IEquatable<ScheduleUpdateForm>
{
    [SetsRequiredMembers]
    public ScheduleUpdateForm()
    {
        TeacherId = null;
        RoomId = null;
        RRule = new RRuleUpdateForm();
        Supervisors = [];
        Graders = [];
        Files = [];
    }

    /// <summary>
    /// TeacherId and RoomId are read and written through the base Model's Get and Set rather than
    /// auto-property storage, unlike the other members.
    /// </summary>
    public required Id? TeacherId
    {
        get => Get<Id?>();
        set => Set(value);
    }

    public required Id? RoomId
    {
        get => Get<Id?>();
        set => Set(value);
    }

    public RRuleUpdateForm RRule { get; set; }

    public required ObservableCollection<StaffModel> Supervisors { get; set; }

    public required ObservableCollection<StaffModel> Graders { get; set; }

    public required ObservableCollection<FileEntryModel> Files { get; set; }
}
