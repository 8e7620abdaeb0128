/*
 * Adds an account object of type T to a long account key.
 */
namespace galneTra.Platform.Standard.Models.Definition;

using galneTra.Platform.Standard.Models.Entities;

public interface IUserEntity<T>: IHaveAccount, IHaveAccount<long>
{
    new T Account { get; set; }
}
