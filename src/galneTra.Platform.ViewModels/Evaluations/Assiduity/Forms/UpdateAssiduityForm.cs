/*
 * Holds editable presence, lateness and excuse values, each read and written through the base
 * Model's Get and Set instead of a backing field.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Evaluations.Assiduity.Forms
{
    public record UpdateAssiduityForm() : Model
    {
        public bool IsPresent
        {
            get => Get<bool>();

            set => Set(value);
        }

        public TimeSpan Tardiness
        {
            get => Get<TimeSpan>();

            set => Set(value);
        }

        public bool IsExcused
        {
            get => Get<bool>();

            set => Set(value);
        }
    }
}
