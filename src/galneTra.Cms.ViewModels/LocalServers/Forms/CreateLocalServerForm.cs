/*
 * Captures the one choice needed to create a local server, its processor architecture, on top of
 * UpdateLocalServerForm. Every override calls its base version first, then appends, folds or
 * compares this single field, so the architecture always comes after base members in printed text,
 * the hash and equality.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace galneTra.Cms.ViewModels.LocalServers.Forms;

/// <summary>
///     Represents a form for creating a local server.
/// </summary>
public record CreateLocalServerForm : UpdateLocalServerForm
{
    /// <summary>
    /// Architecture.X86 is the enum's zero value, so a new form reports X86 until a value is set.
    /// </summary>
    private Architecture _architecture;

    /// <summary>
    ///     Gets the equality contract type for this form.
    /// </summary>
    protected override Type EqualityContract => typeof(CreateLocalServerForm);

    /// <summary>
    ///     Gets or sets the architecture of the local server.
    /// </summary>
    public Architecture Architecture
    {
        get => _architecture;
        set => _architecture = value;
    }

    /// <summary>
    ///     Returns a string representation of the form.
    /// </summary>
    /// <returns>A string representation of the form.</returns>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("CreateLocalServerForm");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("Architecture = ");
        // Prints the enum name, for example "Architecture = Arm64".
        builder.Append(Architecture.ToString());
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // For a base hash of 1 and X64 (value 1), the result is -1521134295 + 1 = -1521134294.
        return base.GetHashCode() * -1521134295 + EqualityComparer<Architecture>.Default.GetHashCode(_architecture);
    }

    /// <inheritdoc />
    public virtual bool Equals(CreateLocalServerForm other)
    {
        // Base members must match first; then the architectures must be the same enum value.
        return (object)this == other || base.Equals((UpdateLocalServerForm)other) && EqualityComparer<Architecture>.Default.Equals(_architecture, other._architecture);
    }

    /// <inheritdoc />
    protected CreateLocalServerForm(CreateLocalServerForm original) : base(original)
    {
        _architecture = original._architecture;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="CreateLocalServerForm" /> class.
    /// </summary>
    public CreateLocalServerForm()
    {
    }
}
