/*
 * Display record for one admission requirement: its demand type, optional document, score against
 * a maximum, whether the condition is met, and optional requirement and admission Ids.
 */
using System.ComponentModel.DataAnnotations;

using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Admissions;

public record AdmissionReqModel: Standard.Models.Model
{
    public string? Name { get; set; }
    public Id? AdmissionRequirementId { get; set; }
    public Id? AdmissionId { get; set; }
    public Id EntranceId { get; set; }
    public DemandType DemandType { get; set; }
    public Id? DocumentId { get; set; }
    public double Score { get; set; }
    public double MaxScore { get; set; }
    public bool IsConditionMeet { get; set; }
}
