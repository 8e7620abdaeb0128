/*
 * Exposes a read-only SearchModel from the implementing object.
 */
namespace galneTra.Platform.Standard.Models.Definition;

using Models.Shared;

public interface IHaveEntityModel
{
    SearchModel SearchModel { get; }
}
