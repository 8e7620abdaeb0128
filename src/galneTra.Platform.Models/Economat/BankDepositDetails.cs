/*
 * Carries a name, number and description, with no base entity and no storage rules.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Economat;

public class BankDepositDetails(

) : IHaveName,
    IHaveNumber,
    IHaveDescription
{
    public string? Name { get; set; }
    public string? Number { get; set; }
    public string? Description { get; set; }
}
