/*
 * The stored feedback record, adding no properties to the create form. Each record member forwards
 * to FeedBackCreateForm, so printing, equality, hashing and copying cover exactly the inherited
 * properties, and ToString differs only in the type name it prints.
 */
using System.Text;

namespace galneTra.Platform.ViewModels.Communication.FeedBacks;

public record FeedBackModel : FeedBackCreateForm
{
    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(nameof(FeedBackModel));
        builder.Append(" { ");
        if (this.PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <inheritdoc />
    public virtual bool Equals(FeedBackModel? other)
    {
        return (object)this == other || base.Equals((FeedBackCreateForm)other);
    }

    /// <inheritdoc />
    protected FeedBackModel(FeedBackModel original)
            : base((FeedBackCreateForm)original)
    {
    }

    /// <summary>
    /// Restored because the protected copy constructor removes the implicit parameterless one.
    /// </summary>
    public FeedBackModel()
    {
    }
    
}
