/*
 * Links a source and a target of one type by their long keys.
 */
namespace galneTra.Platform.Standard.Models.Definition;

public interface ITransfer<TTransfer>
{
    public long SourceId { get; set; }

    public long TargetId { get; set; }
     
    public TTransfer Source { get; set; }

    public TTransfer Target { get; set; }
}
