/*
 * A building view model that extends the create form with its rooms; text, hash, equality and
 * copying each run the base level first and then add Rooms.
 */
using System.Text;
using galneTra.Academics.ViewModels.Campus.Buildings.Forms;
using galneTra.Academics.ViewModels.Campus.Rooms;

namespace galneTra.Academics.ViewModels.Campus.Buildings;

public record BuildingModel: BuildingCreateForm
{
    #region Properties
    
    public ICollection<RoomModel> Rooms { get; set; }

    #endregion
    
    #region Constructors
    
    public BuildingModel() : base()
    {
    }
    #endregion
    
    #region Methods

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("BuildingModel");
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
        builder.Append("Rooms = ");
        builder.Append(Rooms);
        return true;
    }

    /// <summary>
    /// The base hash is multiplied by -1521134295 with wrap-around on overflow, and the Rooms hash
    /// is added; a null Rooms contributes 0.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode() * -1521134295 + EqualityComparer<ICollection<RoomModel>>.Default.GetHashCode(Rooms);

    /// <summary>
    /// Rooms is compared by the collection's own Equals, which for common collection types means
    /// the same instance, so separate lists holding the same rooms are unequal.
    /// </summary>
    public virtual bool Equals(BuildingModel other) => 
        ((object)this == other) 
        || (base.Equals(other) 
            && EqualityComparer<ICollection<RoomModel>>.Default.Equals(Rooms, other.Rooms));

    /// <summary>
    /// A with copy shares the original's Rooms instance.
    /// </summary>
    protected BuildingModel(BuildingModel original) : base(original)
    {
        Rooms = original.Rooms;
    }
    #endregion
}
