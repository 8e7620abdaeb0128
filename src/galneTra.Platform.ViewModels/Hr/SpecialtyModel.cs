/*
 * Specialty view model holding a discipline reference, display name, coefficient, color,
 * description, module and an IsSpecialty flag.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Secure;

namespace galneTra.Platform.ViewModels.Hr;

public record SpecialtyModel : Model
{
    public Id DisciplineId { get; set; }
    public string FullName { get; set; }
    public int Coefficient { get; set; }
    public string Color { get; set; }
    public string Description { get; set; }
    public string Module { get; set; }
    public bool IsSpecialty { get; set; }
}
