/*
 * Pairs a nullable account key with an account object of type T.
 */
namespace galneTra.Platform.Standard.Models.Definition;

public interface IOptionalUserEntity<T>
{
    long? AccountId { get; set; }
    T Account { get; set; }
}
