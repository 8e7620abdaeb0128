/*
 * Links a finance owner to an organization or an account. It carries both ids and, optionally, the
 * loaded organization or account model.
 */
using galneTra.Platform.Standard.Models;
namespace galneTra.Platform.ViewModels.Finance;


public record OwnerModel : Model
{
    protected override Type EqualityContract => typeof(OwnerModel);


    /// <summary>
    /// Id values and loaded models are set independently, so either pair may be null.
    /// </summary>
    public Id? OrganizationId { get; set; }

    public Id? AccountId { get; set; }


    public Organizations.OrganizationModel? Organization { get; set; }

    public Security.Accounts.AccountModel? Account { get; set; }

}
