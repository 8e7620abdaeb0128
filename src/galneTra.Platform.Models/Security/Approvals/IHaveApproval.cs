namespace galneTra.Platform.Models.Security.Approvals;

/// <summary>
///     Declares a contract for entities that can optionally store an approval key via
///     <see cref="ApprovalId"/> and expose navigation to the related audit row via
///     <see cref="Approval"/>.     
/// </summary>
/// <typeparam name="T">Primitive identifier type for <see cref="ApprovalId"/> keys only when populated in storage.</typeparam>
public interface IHaveApproval<T>
{
    /// <summary>
    ///     Foreign key pointing into <see cref="Approval.Id"/>, or <c>null</c> when
    ///     this entity is not tied to an audited lifecycle.     
    /// </summary>
    public T? ApprovalId { get; set; }

    /// <summary>
    ///     Navigation property exposed on both sides of the link once ORM mapping assigns it; treat
    ///     as optional so queries do not accidentally force joins when only <see cref="ApprovalId"/> is needed.     
    /// </summary>
    public Approval? Approval { get; set; }
}

public interface IHaveApproval : IHaveApproval<long?>;
