/*
 * Wraps a value with a selection flag. The value is fixed at construction, while Selected is read
 * and written through the inherited Get/Set storage. Equality, hashing and text output each start
 * from the base record's version and then add Item. Two items therefore match only when the base
 * comparison holds and their Items are equal under the default comparer for T.
 */
using System;
using System.Text;

namespace galneTra.Platform.Standard.Models;
public record SelectableListItem<T> : Model
{
    public SelectableListItem(T Item, bool Selected = false)
    {
        this.Item = Item;
        this.Selected = Selected;
    }

    protected override Type EqualityContract => typeof(SelectableListItem<T>);
    /// <summary>
    /// Gets the value of the selection item.
    /// </summary>
    public T Item { get; }


    /// <summary>
    /// Gets or sets a value indicating whether the item is selected.
    /// </summary>
    public bool Selected { get => this.Get<bool>(); set => this.Set(value); }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("SelectableListItem");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        // A comma goes in only when the base printed members. With nothing from the base, ToString
        // gives "SelectableListItem { Item = x, Selected = False }".
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("Item = ");
        builder.Append((object?)Item);
        builder.Append(", Selected = ");
        builder.Append(Selected.ToString());
        return true;
    }

    public override int GetHashCode()
    {
        // Mixes the base hash with Item's hash by multiply-and-add. A null Item contributes 0
        // through the default comparer.
        return base.GetHashCode() * -1521134295 + global::System.Collections.Generic.EqualityComparer<T>.Default.GetHashCode(Item);
    }
    public virtual bool Equals(SelectableListItem<T>? other)
    {
        return (object?)this == other || (base.Equals(other) && global::System.Collections.Generic.EqualityComparer<T>.Default.Equals(Item, other.Item));
    }
}
