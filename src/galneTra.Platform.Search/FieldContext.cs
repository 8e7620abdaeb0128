/*
 * A leaf search condition: one named field compared with a text value, by exact match unless set
 * otherwise.
 */
namespace galneTra.Platform.Search
{
    public class FieldContext : ISearchOperand
    {
        public string Field { get; set; }
        public string Value { get; set; }
        public SearchComparator Comparator { get; set; } = SearchComparator.Match;
    }
}
