/*
 * Optionally ties a record to an account of any type T through a nullable long key and its
 * navigation property.
 */
using galneTra.Platform.Models.Security.Identity.ReadModels;
using galneTra.Platform.Standard.Models.Indentifier;


namespace galneTra.Platform.Models.Security.Identity.Definition
{
    public interface IOptionalUserEntity<T>
    {
        long? AccountId { get; set; }
        T Account { get; set; }
    }
}
