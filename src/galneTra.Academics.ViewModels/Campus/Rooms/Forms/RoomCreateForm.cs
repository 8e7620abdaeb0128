/*
 * Form for creating a room that replaces the inherited Building and Availability with their
 * create-form types and adds the activities to create with the room. These two properties hide the
 * inherited ones rather than override them, so code that holds the object as a RoomUpdateForm
 * reads the Get/Set-backed Building and the update Availability, not these. Text, hash and
 * equality run the base level first and then append the three new properties.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Academics.ViewModels.Campus.Buildings.Forms;
using galneTra.Academics.ViewModels.Scheduling.Availabilities.Forms;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;

namespace galneTra.Academics.ViewModels.Campus.Rooms.Forms;

public record RoomCreateForm : RoomUpdateForm
{
    #region Properties
    
    public BuildingCreateForm Building { get; set; }

    public AvailabilityCreateForm Availability { get; set; }
    
    public ObservableCollection<ActivityCreateForm> Activities { get; set; }
    #endregion

    #region Constructors
    
    /// <summary>
    /// Activities starts as an empty collection so callers can add to it straight away; Building
    /// and Availability start null at this level.
    /// </summary>
    public RoomCreateForm() : base()
    {
        Activities = new ObservableCollection<ActivityCreateForm>();
    }
    #endregion
    
    #region Methods
    
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("RoomCreateForm");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// The base prints its own Building and Availability first, so both names appear twice in the
    /// output, once for each level.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("Building = ");
        builder.Append(Building);
        builder.Append(", Availability = ");
        builder.Append(Availability);
        builder.Append(", Activities = ");
        builder.Append(Activities);
        return true;
    }

    public override int GetHashCode() => 
        (((base.GetHashCode() * -1521134295 + EqualityComparer<BuildingCreateForm>.Default.GetHashCode(Building)) *
          -1521134295 + EqualityComparer<AvailabilityCreateForm>.Default.GetHashCode(Availability)) * -1521134295 +
         EqualityComparer<ObservableCollection<ActivityCreateForm>>.Default.GetHashCode(Activities));
    
    /// <summary>
    /// Building and Availability are compared with record value equality, while Activities, an
    /// ObservableCollection, is compared by reference.
    /// </summary>
    public virtual bool Equals(RoomCreateForm other) => 
        ((object)this == other) 
        || (base.Equals(other) 
            && EqualityComparer<BuildingCreateForm>.Default.Equals(Building, other.Building) 
            && EqualityComparer<AvailabilityCreateForm>.Default.Equals(Availability, other.Availability) 
            && EqualityComparer<ObservableCollection<ActivityCreateForm>>.Default.Equals(Activities, other.Activities));

    /// <summary>
    /// The copy shares the original's Building, Availability and Activities instances.
    /// </summary>
    protected RoomCreateForm(RoomCreateForm original) : base(original)
    {
        Building = original.Building;
        Availability = original.Availability;
        Activities = original.Activities;
    }
    #endregion
}
