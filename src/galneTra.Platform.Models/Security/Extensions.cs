/*
 * Extension methods decide whether an item with an optional approval link counts as approved.
 */
using galneTra.Platform.Models.Security.Approvals;

namespace galneTra.Platform.Models.Security {
    public static class Extensions {
        public static bool IsApproved<T>(this T approval) where T : IHaveApproval {
            // With no ApprovalId the item counts as approved; with one, it is approved only when
            // the loaded Approval has ApprovedOn set.
            if (approval.ApprovalId.HasValue) {
                return approval.Approval?.ApprovedOn is not null;
            }
            return true;
        }
        public static bool NotApproved<T>(this T approval) where T : IHaveApproval =>
            !IsApproved(approval);
    }
}
