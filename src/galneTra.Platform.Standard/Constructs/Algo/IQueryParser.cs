/*
 * Contract for turning a query string into a QueryNode tree, with the tree's depth limited by
 * maxDepth.
 */
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Runtime.CompilerServices;

namespace galneTra.Platform.Standard.Constructs.Algo;

public interface IQueryParser
{
  QueryNode Parse(string query, int maxDepth);
}
