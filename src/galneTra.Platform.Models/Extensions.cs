/*
 * Extension methods that read and write the approval link on entities and models, test types for
 * approval support, and turn a file entry into a URI. The IHaveApproval interface has three
 * shapes: non-generic, long, and nullable long. GetApprovalId and SetApprovalId pattern-match each
 * entity against them, so callers never need to know which shape it implements. All the
 * IsApprovable overloads end in the Type overload. ApprovalState uses a missing approval id to
 * mean the model is approved.
 */
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;

namespace galneTra.Platform.Models;
public static class Extensions
{
    /// <summary>
    /// Combines the partition and the number as path segments, and lets the URI be relative or
    /// absolute depending on what that path looks like.
    /// </summary>
    public static Uri Uri(this FileEntry fileEntry)
        => new Uri(Path.Combine(fileEntry.Partition, fileEntry.Number), UriKind.RelativeOrAbsolute);


    /// <summary>
    /// A null ApprovalId means the model is approved. Otherwise the linked operation's state is
    /// converted; a missing approval or operation gives the enum's default.
    /// </summary>
    public static ApprovalStatus ApprovalState<T>(this T model) where T : IHaveApproval<long?>
        => model.ApprovalId == null ? ApprovalStatus.Approved : model.Approval?.Operation?.State.To<ApprovalStatus>() ?? default;


    public static bool IsApprovable(this IRootEntity entity)
    {
        ArgumentNullException.ThrowIfNull(entity, nameof(entity));
        return entity.GetType().IsApprovable();
    }


    public static bool NotApprovable(this IRootEntity entity)
        => !entity.IsApprovable();


    public static bool IsApprovable(this Model model)
    {
        ArgumentNullException.ThrowIfNull(model, nameof(model));
        return model.GetType().IsApprovable();
    }


    public static bool IsApprovable(this Type type)
    {
        ArgumentNullException.ThrowIfNull(type, nameof(type));
        // Only interfaces built from the generic IHaveApproval<> definition count, whatever their
        // type argument.
        return type.GetInterfaces().Any(e => e.IsGenericType && e.GetGenericTypeDefinition() == typeof(IHaveApproval<>));
    }


    /// <summary>
    /// Matching stops at the first shape the entity implements, so an entity implementing several
    /// is read through the non-generic one first.
    /// </summary>
    public static long? GetApprovalId(this IRootEntity entity) => entity switch
    {
        IHaveApproval e => e.ApprovalId,
        IHaveApproval<long> e => e.ApprovalId,
        IHaveApproval<long?> e => e.ApprovalId,
        _ => null
    };


    public static void SetApprovalId(this IRootEntity entity, long? approvalId)
    {
        // A non-generic holder only gets a non-null id. With a null id it falls through to the
        // nullable shape, and if it isn't that either, nothing is written. Entities with only
        // IHaveApproval<long> are never written.
        if (entity is IHaveApproval model && approvalId != null)
        {
            model.ApprovalId = approvalId.Value;
            return;
        }

        if (entity is IHaveApproval<long?> e)
        {
            e.ApprovalId = approvalId;
            return;
        }
    }
}
