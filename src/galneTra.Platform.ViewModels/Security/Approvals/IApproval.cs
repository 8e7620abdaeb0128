/*
 * Contract for types carrying a nullable approval id and approval model.
 */
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Security.Approvals;

public interface IApproval
{
    public Id? ApprovalId { get; set; }
    public ApprovalModel? Approval { get; set; }
    
}
