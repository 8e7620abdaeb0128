/*
 * Full room view model that replaces the create form's Building, Availability and Activities with
 * model types and adds ActivityId. As in the form it extends, these properties hide the inherited
 * ones of the same names, so each level keeps its own values, and the printed text lists Building,
 * Availability and Activities once per level.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Academics.ViewModels.Campus.Buildings;
using galneTra.Academics.ViewModels.Campus.Rooms.Forms;
using galneTra.Academics.ViewModels.Scheduling.Availabilities;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Campus.Rooms;

public record RoomModel : RoomCreateForm
{
    #region Properties
    
    public Id ActivityId { get; set; }

    public AvailabilityModel Availability { get; set; }

    public BuildingModel Building { get; set; }

    public ObservableCollection<ActivityModel> Activities { get; set; }
    #endregion
    
    #region Constructors
    
    public RoomModel() : base()
    {
        Activities = new ObservableCollection<ActivityModel>();
    }
    #endregion
    
    #region Methods
    
    /// <summary>
    /// The hash uses only Id, so changing other properties keeps it stable while the room sits in a
    /// set or dictionary, whereas changing Id does not.
    /// </summary>
    public override int GetHashCode() => Id.GetHashCode();

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("RoomModel");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("ActivityId = ");
        builder.Append(ActivityId.ToString());
        builder.Append(", Availability = ");
        builder.Append(Availability);
        builder.Append(", Building = ");
        builder.Append(Building);
        builder.Append(", Activities = ");
        builder.Append(Activities);
        return true;
    }

    /// <summary>
    /// Equality checks every base level and then ActivityId, Availability, Building and Activities,
    /// with the collection compared by reference.
    /// </summary>
    public virtual bool Equals(RoomModel other)
    {
        return (object)this == other || (base.Equals(other) && EqualityComparer<Id>.Default.Equals(ActivityId, other.ActivityId) && EqualityComparer<AvailabilityModel>.Default.Equals(Availability, other.Availability) && EqualityComparer<BuildingModel>.Default.Equals(Building, other.Building) && EqualityComparer<ObservableCollection<ActivityModel>>.Default.Equals(Activities, other.Activities));
    }

    /// <summary>
    /// The cast selects the RoomCreateForm copy constructor; the copy shares the original's nested
    /// models and collection.
    /// </summary>
    protected RoomModel(RoomModel original) : base((RoomCreateForm)original)
    {
        ActivityId = original.ActivityId;
        Availability = original.Availability;
        Building = original.Building;
        Activities = original.Activities;
    }
    #endregion
}
