/*
 * Indexes a tree of HierarchicalNode by Id, using entry and exit times from a depth-first
 * traversal so that ancestor checks become two dictionary lookups and two comparisons. The
 * constructor and each successful AddOrUpdate rebuild a frozen dictionary by traversing the whole
 * tree from the root. The index therefore reflects the tree as of the last rebuild, and changes
 * made to Children outside AddOrUpdate are not seen by Get or IsAncestor until then.
 */
using System;
using System.Collections.Generic;
using System.Collections.Frozen;
using System.ComponentModel;

namespace galneTra.Platform.Standard.Constructs.Algo;

[Localizable(false)]
public sealed class HierarchicalTree
{
    /// <summary>
    /// Each entry holds the node with its entry and exit times; a node inside another node's
    /// subtree has a later entry time and an earlier exit time.
    /// </summary>
    private FrozenDictionary<long, (HierarchicalNode Node, int TIn, int TOut)> _nodeData;
    private readonly HierarchicalNode _root;

    /// <summary>
    /// The root is kept for rebuilds and parent searches and is never replaced.
    /// </summary>
    public HierarchicalTree(HierarchicalNode root)
    {
        _root = root;
        Rebuild(root);
    }

    /// <summary>
    /// Attaches node under parentId, moving it if its Id is already in the tree. The given instance
    /// replaces any existing one, so the old node's children are dropped unless node carries them,
    /// and it is placed at the end of the parent's children.
    /// </summary>
    public void AddOrUpdate(long parentId, HierarchicalNode node)
    {
        var parent = Get(parentId) ?? throw new ArgumentException($"Parent with Id {parentId} not found.");

        var existingNode = Get(node.Id);
        if (existingNode != null)
        {
            if (_root.Id == node.Id)
                throw new InvalidOperationException("Cannot reassign the root node.");

            // IsAncestor is true for equal Ids, so moving a node under itself is rejected as well.
            if (IsAncestor(node.Id, parentId))
                throw new InvalidOperationException("Cannot move a node under itself or one of its descendants.");

            // The old parent is found by walking the live children lists, because the index stores
            // no parent links.
            var oldParent = FindParent(_root, node.Id);
            if (oldParent != null)
            {
                oldParent.Children.RemoveAll(c => c.Id == node.Id);
            }
        }

        parent.Children.RemoveAll(c => c.Id == node.Id);
        parent.Children.Add(node);

        Rebuild(_root);
    }

    /// <summary>
    /// Recursively searches for the parent of the node with the specified targetId.
    /// </summary>
    private HierarchicalNode? FindParent(HierarchicalNode current, long targetId)
    {
        if (current.Children == null) return null;
        foreach (var child in current.Children)
        {
            if (child.Id == targetId)
                return current;
            var found = FindParent(child, targetId);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// An iterative depth-first traversal with an explicit stack, so deep trees don't exhaust the
    /// call stack. Entries and exits share one counter. Example: root R with children A and B gives
    /// R entry 0, A 1 and 2, B 3 and 4, R exit 5.
    /// </summary>
    private void Rebuild(HierarchicalNode root)
    {
        var nodes = new List<HierarchicalNode>();
        var tIns = new List<int>();
        var tOuts = new List<int>();
        var indexMap = new Dictionary<long, int>();

        int tCounter = 0;
        int nodeIndex = 0;

        var stack = new Stack<(HierarchicalNode node, bool visit)>();
        stack.Push((root, true));

        while (stack.Count > 0)
        {
            var (node, isEnter) = stack.Pop();

            if (isEnter)
            {
                int idx = nodeIndex++;
                indexMap[node.Id] = idx;
                nodes.Add(node);
                tIns.Add(tCounter++);
                tOuts.Add(0); // placeholder

                // The exit marker is pushed beneath the children, so it pops only after the whole
                // subtree is done. Children are pushed in reverse so they are visited in list
                // order.
                stack.Push((node, false));

                if (node.Children != null)
                {
                    for (int i = node.Children.Count - 1; i >= 0; i--)
                    {
                        stack.Push((node.Children[i], true));
                    }
                }
            }
            else
            {
                int idx = indexMap[node.Id];
                tOuts[idx] = tCounter++;
            }
        }

        var kvpArray = new KeyValuePair<long, (HierarchicalNode Node, int TIn, int TOut)>[nodes.Count];
        for (int i = 0; i < nodes.Count; i++)
        {
            kvpArray[i] = new KeyValuePair<long, (HierarchicalNode Node, int TIn, int TOut)>(nodes[i].Id, (nodes[i], tIns[i], tOuts[i]));
        }

        _nodeData = kvpArray.ToFrozenDictionary();
    }

    public HierarchicalNode? Get(long id)
    {
        return _nodeData.TryGetValue(id, out var data) ? data.Node : null;
    }

    public bool IsAncestor(long ancestorId, long descendantId)
    {
        if (!_nodeData.TryGetValue(ancestorId, out var ancestor)) return false;
        if (!_nodeData.TryGetValue(descendantId, out var descendant)) return false;

        // Example using the tree above: R against B gives 0 ≤ 3 and 5 ≥ 4, so true; A against B
        // fails because 2 < 4. A node counts as its own ancestor, and unknown Ids give false.
        return ancestor.TIn <= descendant.TIn && ancestor.TOut >= descendant.TOut;
    }

    public bool IsDescendant(long descendantId, long ancestorId)
    {
        return IsAncestor(ancestorId, descendantId);
    }
}
