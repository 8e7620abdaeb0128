/*
 * Presence details kept in the Model Get/Set store; printing lists them, while hash and equality
 * are left entirely to Model.
 */
using System.Text;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Evaluations.Assiduity.Forms;

public record AssiduityUpdateForm : Model
{
    #region Properties
    
    /// <summary>
    /// The getter passes false as the fallback, as IsExcused also does.
    /// </summary>
    public bool IsPresent
    {
        get => Get(nameof(IsPresent), false);
        set => Set(value);
    }

    /// <summary>
    /// The getter passes TimeSpan.Zero as the fallback; the value prints in TimeSpan's default
    /// format, so 90 seconds appears as 00:01:30.
    /// </summary>
    public TimeSpan Tardiness
    {
        get => Get(nameof(Tardiness), TimeSpan.Zero);
        set => Set(value);
    }

    public bool IsExcused
    {
        get => Get(nameof(IsExcused), false);
        set => Set(value); 
    }
    
    #endregion
    
    #region Methods

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("AssiduityUpdateForm");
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

        builder.Append("IsPresent = ");
        builder.Append(IsPresent.ToString());
        builder.Append(", Tardiness = ");
        builder.Append(Tardiness.ToString());
        builder.Append(", IsExcused = ");
        builder.Append(IsExcused.ToString());
        return true;
    }

    /// <summary>
    /// No properties are added to the hash or equality, so two forms that differ only in these
    /// three values are equal unless Model compares them.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    
    public virtual bool Equals(AssiduityUpdateForm other)
    {
        return (object)this == other || base.Equals(other);
    }
    #endregion
}
