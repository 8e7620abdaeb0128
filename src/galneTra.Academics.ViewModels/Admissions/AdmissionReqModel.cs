using galneTra.Academics.ViewModels.Admissions.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace galneTra.Academics.ViewModels.Admissions;

/// <summary>
/// Admission requirement model that assigns score with prior entrance rule.
/// </summary>
public record AdmissionReqModel : Model
{
    #region H. Property
    /// <summary>
    /// AdmissionRequirement Name
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// AdmissionRequirement Id
    /// </summary>
    public Id? AdmissionRequirementId { get; set; }
    /// <summary>
    /// AdmissionRequirement Admission Id
    /// </summary>
    public Id? AdmissionId { get; set; }
    /// <summary>
    /// AdmissionRequirement Entrance Id
    /// </summary>
    public Id EntranceId { get; set; }
    /// <summary>
    /// AdmissionRequirement DemandType
    /// </summary>
    public DemandType DemandType { get; set; }
    /// <summary>
    /// AdmissionRequirement Document Id
    /// </summary>
    public Id? DocumentId { get; set; }
    /// <summary>
    /// Assign Analyst's score to admission requirement (all scores)
    /// </summary>
    public double Score { get; set; }
    /// <summary>
    /// Admission Requirement has Max Total Mark from Criteria property
    /// </summary>
    public double MaxScore { get; set; }
    /// <summary>
    /// Is acceptable for condition.
    /// </summary>
    public bool IsConditionMeet { get; set; }
    #endregion
    #region PO. String conversion
    /// <summary>
    /// Mirrors the record's generated text form, for example "AdmissionReqModel { Name = Math, ...,
    /// IsConditionMeet = True }".
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append($"{nameof(AdmissionReqModel)}");
        builder.Append(" { ");
        
        // The space before the closing brace is added only when members were written, so an empty
        // body gives "AdmissionReqModel { }".
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        
        builder.Append('}');
        return builder.ToString();
    }
    protected override bool PrintMembers(StringBuilder builder)
    {
        // The separator is added only if Model wrote something, so the member list never starts
        // with a comma.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        
        // A null Name appends nothing, which leaves "Name = " with no value after it.
        builder.Append("Name = "); builder.Append(Name);
        builder.Append(", AdmissionRequirementId = "); builder.Append(AdmissionRequirementId.ToString());
        builder.Append(", AdmissionId = "); builder.Append(AdmissionId.ToString());
        builder.Append(", EntranceId = "); builder.Append(EntranceId.ToString());
        builder.Append(", DemandType = "); builder.Append(DemandType.ToString());
        builder.Append(", DocumentId = "); builder.Append(DocumentId.ToString());
        // Doubles are formatted with the current culture, so 7.5 may print as "7,5".
        builder.Append(", Score = "); builder.Append(Score.ToString());
        builder.Append(", MaxScore = "); builder.Append(MaxScore.ToString());
        builder.Append(", IsConditionMeet = "); builder.Append(IsConditionMeet.ToString());
        // Always true, because this level always writes its own members.
        return true;
    }
    #endregion
}
