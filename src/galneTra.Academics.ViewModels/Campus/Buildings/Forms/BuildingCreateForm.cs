/*
 * Form for creating a building: the update form's fields plus the SchoolId of the school it
 * belongs to, with text, hash, equality and copy each extending the base level by that one field.
 */
using System.Text;
using galneTra.Platform.Standard.Models.Identifier;
namespace galneTra.Academics.ViewModels.Campus.Buildings.Forms;

public record BuildingCreateForm : BuildingUpdateForm
{
    #region Properties
    
    public Id SchoolId { get; set; }
    #endregion
    
    #region Constructors
    
    public BuildingCreateForm() : base()
    {
    }
    #endregion
    
    #region Methods

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("BuildingCreateForm");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// A separator is added only when the base printed members, and then SchoolId is appended as
    /// text; the method returns true because at least one member was printed.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("SchoolId = ");
        builder.Append(SchoolId.ToString());
        return true;
    }

    public override int GetHashCode() => 
        base.GetHashCode() * -1521134295 + 
        EqualityComparer<Id>.Default.GetHashCode(SchoolId);
    
    /// <summary>
    /// Two create forms are equal when their base parts match and both SchoolId values are equal
    /// under Id's default equality.
    /// </summary>
    public virtual bool Equals(BuildingCreateForm other) => 
        ((object)this == other) 
        || (base.Equals(other) && EqualityComparer<Id>.Default.Equals(SchoolId, other.SchoolId));

    protected BuildingCreateForm(BuildingCreateForm original) : base(original)
    {
        SchoolId = original.SchoolId;
    }
    #endregion
}
