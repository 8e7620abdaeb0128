/*
 * Joins a field condition to another operand by And or Or, nesting further on the right.
 */
namespace galneTra.Platform.Search
{
    public class SearchContext : ISearchOperand
    {
        public FieldContext Left { get; set; }
        public SearchOperator Operator { get; set; }
        public ISearchOperand Right { get; set; }
    }
}
