/*
 * Adds the owning SchoolId to the update form for creation, kept in a private field rather than
 * the Get/Set store the base properties use.
 */
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Studies.Activities.Forms
{
    public record ActivityCreateForm : ActivityUpdateForm
    {
        public Id SchoolId
        {
            get => _SchoolId;
            set
            {
                _SchoolId = value;
            }
        }
        private Id _SchoolId;
    }
}
