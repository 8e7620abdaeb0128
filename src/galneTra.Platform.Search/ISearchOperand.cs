using System.Text.Json.Serialization;

namespace galneTra.Platform.Search
{
    /// <summary>
    /// One side of a search condition: a FieldContext or a nested SearchContext.
    /// </summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "type")]
    [JsonDerivedType(typeof(FieldContext), "field")]
    [JsonDerivedType(typeof(SearchContext), "context")]
    public interface ISearchOperand
    {
    }
}
