/*
 * Bank deposit details: a name and a description. Equality is tied to this exact record type.
 */
using galneTra.Platform.Standard.Models;
namespace galneTra.Platform.ViewModels.Finance;


public record BankDepositDetailsModel : Model
{
    protected override Type EqualityContract => typeof(BankDepositDetailsModel);


    public string? Name { get; set; }


    public string? Description { get; set; }

}
