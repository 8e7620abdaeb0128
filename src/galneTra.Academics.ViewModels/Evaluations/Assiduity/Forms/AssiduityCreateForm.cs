/*
 * Form for creating a presence record: the update form's presence fields plus the account,
 * schedule and staff ids, an optional event date and a full name. Text, hash and equality each run
 * the update form's level first and then fold in these five properties in the order they are
 * declared.
 */
using System.Text;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Evaluations.Assiduity.Forms;

public record AssiduityCreateForm : AssiduityUpdateForm, IHaveFullName
{
    #region Properties
    
    public Id AccountId { get; set; }
    
    public Id ScheduleId { get; set; }
    
    public Id StaffId { get; set; }

    /// <summary>
    /// Nullable; a missing date prints as an empty string and hashes as 0.
    /// </summary>
    public DateTimeOffset? EventDate { get; set; }
    
    /// <summary>
    /// A plain property, unlike the Get/Set-backed fields of the base, and the member that
    /// implements IHaveFullName.
    /// </summary>
    public string FullName { get; set; }
    
    #endregion
    
    #region Methods
    
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("AssiduityCreateForm");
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

        builder.Append("AccountId = ");
        builder.Append(AccountId.ToString());
        builder.Append(", ScheduleId = ");
        builder.Append(ScheduleId.ToString());
        builder.Append(", StaffId = ");
        builder.Append(StaffId.ToString());
        builder.Append(", EventDate = ");
        builder.Append(EventDate.ToString());
        builder.Append(", FullName = ");
        builder.Append(FullName);
        return true;
    }

    /// <summary>
    /// Six hashes are folded in order, each step multiplying by -1521134295 with wrap-around; a
    /// null EventDate or FullName contributes 0.
    /// </summary>
    public override int GetHashCode()
    {
        return ((((base.GetHashCode() * -1521134295 + EqualityComparer<Id>.Default.GetHashCode(AccountId)) * -1521134295 + EqualityComparer<Id>.Default.GetHashCode(ScheduleId)) * -1521134295 + EqualityComparer<Id>.Default.GetHashCode(StaffId)) * -1521134295 + EqualityComparer<DateTimeOffset?>.Default.GetHashCode(EventDate)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(FullName);
    }

    /// <summary>
    /// The cast selects the update form's typed Equals; FullName is compared with ordinal string
    /// equality, so two forms that differ only in letter case are unequal.
    /// </summary>
    public virtual bool Equals(AssiduityCreateForm other)
    {
        return (object)this == other || (base.Equals((AssiduityUpdateForm)other) && EqualityComparer<Id>.Default.Equals(AccountId, other.AccountId) && EqualityComparer<Id>.Default.Equals(ScheduleId, other.ScheduleId) && EqualityComparer<Id>.Default.Equals(StaffId, other.StaffId) && EqualityComparer<DateTimeOffset?>.Default.Equals(EventDate, other.EventDate) && EqualityComparer<string>.Default.Equals(FullName, other.FullName));
    }
    #endregion
}
