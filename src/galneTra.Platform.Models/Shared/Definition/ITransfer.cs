/*
 * Pairs a source and target object of one type with long identifiers.
 */
namespace galneTra.Platform.Models.Shared.Definition;

public interface ITransfer<TTransfer>
{
    long SourceId { get; set; }
    long TargetId { get; set; }

    TTransfer Source { get; set; }
    TTransfer Target { get; set; }
}
