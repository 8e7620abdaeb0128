/*
 * Exposes a settable activation date whose type the implementer chooses.
 */
namespace galneTra.Platform.Standard.Models.Definition.Dates;

public interface IActivatedOn<TDate>
{
    public TDate ActivatedOn { get; set; }
}
