/*
 * A search request: a free-text term plus an optional tree of field conditions, with the enums
 * that combine and compare them.
 */
using System;

namespace galneTra.Platform.Search
{
    public class SearchQuery
    {
        public string Term { get; set; }
        public string Name { get; set; }
        public ISearchOperand Context { get; set; }
    }

    public enum SearchOperator
    {
        And, Or
    }

    public enum SearchComparator
    {
        Match, Contains, Range
    }
}
