/*
 * Extends the local server update form with a processor Architecture chosen on creation.
 */
using System.Runtime.InteropServices;

namespace galneTra.Portal.ViewModels.LocalServers.Forms;

public record class LocalServerCreateForm : LocalServerUpdateForm
{
    public Architecture Architecture { get; set; }

    /// <summary>
    /// A hand-written copy constructor replaces the generated one, so a with-expression copies only
    /// the fields assigned here.
    /// </summary>
    protected LocalServerCreateForm(LocalServerCreateForm original) : base(original)
    {
        Architecture = original.Architecture;
    }

    public LocalServerCreateForm() { }
}
