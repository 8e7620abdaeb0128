namespace galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Entities;
using System.Text.Json.Serialization;


/// <summary>
/// Action run in this draft key
/// </summary>
public interface IHaveDraft<out TKey>
{
    /// <summary>
    /// Covariant, read-only key for the draft the action runs in.
    /// </summary>
    TKey DraftId { get; }
}
