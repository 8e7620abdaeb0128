/*
 * Editable room fields: Name, Capacity and Building go through the Model Get/Set store, while
 * AvailabilityId and Availability are plain properties. Only the plain properties take part in the
 * hash, equality and copy logic here, and the stored ones depend on what Model does. Derived forms
 * declare their own Building and Availability next to these under the same names.
 */
using System.Text;
using galneTra.Academics.ViewModels.Campus.Buildings.Forms;
using galneTra.Academics.ViewModels.Scheduling.Availabilities.Forms;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Campus.Rooms.Forms;

public record RoomUpdateForm : Model
{
    #region Properties
    
    /// <summary>
    /// Nullable, so a room may have no availability id; a null value prints as an empty string.
    /// </summary>
    public Id? AvailabilityId { get; set; }
    
    public string Name
    {
        get => Get<string>();
        set => Set(value);
    }

    public int Capacity
    {
        get => Get(nameof(Capacity), 0);
        set => Set(value);
    }

    public BuildingUpdateForm Building
    {
        get => Get<BuildingUpdateForm>();
        set => Set(value);
    }

    public AvailabilityUpdateForm Availability { get; set; }
        
    #endregion
    
    #region Constructors
    
    /// <summary>
    /// Availability starts as a new empty update form rather than null, so callers can set its
    /// fields directly.
    /// </summary>
    public RoomUpdateForm() : base()
    {
        Availability = new AvailabilityUpdateForm();
    }
    #endregion
    
    #region Methods

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("RoomUpdateForm");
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
        builder.Append("AvailabilityId = ");
        builder.Append(AvailabilityId.ToString());
        builder.Append(", Name = ");
        builder.Append(Name);
        builder.Append(", Capacity = ");
        builder.Append(Capacity.ToString());
        builder.Append(", Building = ");
        builder.Append(Building);
        builder.Append(", Availability = ");
        builder.Append(Availability);
        return true;
    }

    /// <summary>
    /// Each step multiplies by -1521134295 with wrap-around and adds the next hash; a null
    /// AvailabilityId or Availability contributes 0.
    /// </summary>
    public override int GetHashCode() => 
        (base.GetHashCode() * -1521134295 + 
         EqualityComparer<Id?>.Default.GetHashCode(AvailabilityId)) * 
            -1521134295 + EqualityComparer<AvailabilityUpdateForm>.Default.GetHashCode(Availability);
    
    public virtual bool Equals(RoomUpdateForm other) => 
        ((object)this == other) 
        || (base.Equals(other) 
            && EqualityComparer<Id?>.Default.Equals(AvailabilityId, other.AvailabilityId) 
            && EqualityComparer<AvailabilityUpdateForm>.Default.Equals(Availability, other.Availability));

    /// <summary>
    /// Availability is shared with the original, not cloned.
    /// </summary>
    protected RoomUpdateForm(RoomUpdateForm original) : base(original)
    {
        AvailabilityId = original.AvailabilityId;
        Availability = original.Availability;
    }
    #endregion
}
