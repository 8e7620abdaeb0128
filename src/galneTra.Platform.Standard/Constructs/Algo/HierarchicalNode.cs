/*
 * A tree node with an Id and a child list. Its equality, hash code and == / != operators all
 * depend on Id alone, so two instances with the same Id are equal whatever their children, and
 * they match as the same key in sets and dictionaries.
 */
using System;
using System.Collections.Generic;

namespace galneTra.Platform.Standard.Constructs.Algo;

public class HierarchicalNode : IEquatable<HierarchicalNode>
{
    public long Id { get; set; }
    public List<HierarchicalNode> Children { get; set; } = [];

    public bool Equals(HierarchicalNode? other)
    {
        if (other is null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        return Id == other.Id;
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        // Requires the exact same runtime type, so a derived instance never equals a base one.
        if (obj.GetType() != GetType())
            return false;
        return Equals((HierarchicalNode)obj);
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    public static bool operator ==(HierarchicalNode? left, HierarchicalNode? right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(HierarchicalNode? left, HierarchicalNode? right)
    {
        return !Equals(left, right);
    }
}
