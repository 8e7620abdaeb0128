/*
 * Declares a chapter record with no members of its own: printing, hashing, equality and copying
 * pass straight to Model, and only the printed name differs.
 */
using galneTra.Platform.Standard.Models;
using System.Text;

#pragma warning disable CS1591

namespace galneTra.Academics.ViewModels.Studies.Lessons;

public record ChapterModel
    : Model, IEquatable<ChapterModel>
{
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("ChapterModel");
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
        // Passing the base result through keeps separators right in derived records, which add ",
        // " only when this returns true.
        return base.PrintMembers(builder);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public virtual bool Equals(ChapterModel? other)
    {
        return (object)this == other || base.Equals((Model?)other);
    }

    protected ChapterModel(ChapterModel original)
        : base(original)
    {
    }

    public ChapterModel() { }
}
