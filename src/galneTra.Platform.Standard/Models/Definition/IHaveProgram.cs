namespace galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Entities;
using System.Text.Json.Serialization;


/// <summary>
/// Action run in this program key
/// </summary>
public interface IHaveProgram<out TKey>
{
    /// <summary>
    /// Covariant, read-only key for the program the action runs in.
    /// </summary>
    TKey ProgramId { get; }
}
