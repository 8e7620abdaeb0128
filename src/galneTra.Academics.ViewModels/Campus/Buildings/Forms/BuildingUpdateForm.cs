/*
 * Building fields shared by the update and create forms: Name and Description are read and written
 * through the inherited Model Get/Set store, and so is Capacity, whose getter passes 0 as the
 * fallback value.
 */
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Campus.Buildings.Forms;

public record BuildingUpdateForm : Model, IHaveName, IHaveDescription
{
    #region Properties
    
    public string Name
    {
        get => Get<string>();
        set => Set(value);
    }

    public string Description
    {
        get => Get<string>();
        set => Set(value);
    }

    public int Capacity
    {
        get => Get(nameof(Capacity), 0);
        set => Set(value);
    }
    #endregion
    
    #region Methods

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("BuildingUpdateForm");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Name, Description and Capacity are printed after whatever Model prints; a null Name or
    /// Description appends nothing, which gives text such as "Name = , Description = ".
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("Name = ");
        builder.Append(Name);
        builder.Append(", Description = ");
        builder.Append(Description);
        builder.Append(", Capacity = ");
        builder.Append(Capacity.ToString());
        return true;
    }

    /// <summary>
    /// Hash and equality add none of this record's properties, so Model alone decides whether Name,
    /// Description or Capacity count.
    /// </summary>
    public override int GetHashCode() => base.GetHashCode();
    
    public virtual bool Equals(BuildingUpdateForm other) => (object)this == other || base.Equals(other);
    #endregion
}
