/*
 * Declares the form for creating a recurrence rule as an UpdateRRuleForm with no members of its
 * own. Every override delegates to the base, so the only visible difference is the CreateRRuleForm
 * prefix that ToString writes.
 */
using System.Text;

namespace galneTra.Platform.ViewModels.Scheduling.RRules.Forms;

public record CreateRRuleForm : UpdateRRuleForm
{
    public override string ToString()
    {
        var builder = new StringBuilder("CreateRRuleForm");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }
    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);
    public override int GetHashCode() => base.GetHashCode();
    /// <summary>
    /// Equal whenever the base considers the two instances equal.
    /// </summary>
    public virtual bool Equals(CreateRRuleForm? other) => (object)this == other || base.Equals(other);
    protected CreateRRuleForm(CreateRRuleForm original)
      : base(original)
    { }
    public CreateRRuleForm()
    { }
}
