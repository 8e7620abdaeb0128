/*
 * Declares a class-level marker carrying the approval method an entity requires, which is Both
 * when none is given.
 */
namespace galneTra.Platform.Standard.Models.Security.Approvals
{
    /// <summary>
    /// Marks an entity as approval-required.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApprovalAttribute : Attribute
    {
        public ApprovalAttribute(ApprovalMethod method = ApprovalMethod.Both) => Method = method;

        public ApprovalMethod Method { get; }
    }
}
