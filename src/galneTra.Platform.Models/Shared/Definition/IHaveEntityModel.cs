/*
 * Lets an implementing object hand out a read-only SearchModel.
 */
namespace galneTra.Platform.Models.Shared.Definition;


public interface IHaveEntityModel
{
    SearchModel SearchModel { get; }
}
