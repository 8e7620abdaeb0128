/*
 * Program read model adding its approval id and status as plain properties, outside the Get and
 * Set storage the forms use.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;

using Humanizer;

namespace galneTra.Platform.ViewModels.Organizations.Programs
{
    public record ProgramModel : Forms.ProgramCreateForm
    {
        public Id? ApprovalId { get; set; }

        public ApprovalStatus Status { get; set; }
    }
}
