/*
 * Editable program fields (logo reference, name and description), each read and written through
 * the inherited Model Get and Set.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;


namespace galneTra.Platform.ViewModels.Organizations.Programs.Forms
{
    public record ProgramUpdateForm : Model
    {
        public Id? LogoId { get => Get<Id?>(nameof(LogoId), null); set => Set(value); }

        public string Name { get => Get<string?>(nameof(Name), null); set => Set(value); }

        public string Description { get => Get<string?>(nameof(Description), null); set => Set(value); }
    }
}
