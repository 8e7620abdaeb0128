/*
 * Building create form: the update fields plus a school identifier.
 */
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Campus.Buildings.Forms;

public record CreateBuildingForm : UpdateBuildingForm
{
    public Id SchoolId { get; set; } = default!;
}
