namespace galneTra.Platform.Search
{
    /// <summary>
    /// One side of a search condition: a FieldContext or a nested SearchContext.
    /// </summary>
    public interface ISearchOperand
    {
    }
}
