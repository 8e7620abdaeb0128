/*
 * Describes an account by id and name, with the platform account fixed at id 1.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Standard.Models.Security;

public interface IAccount
{
    public struct Platform
    {
        public const long Id = 1;

        public const string Name = nameof(Platform);
    }

    long Id { get; }

    string FirstName { get; }

    string LastName { get; }

    string FullName => FirstName + " " + LastName;

    /// <summary>
    /// NotMapped keeps this computed flag out of the database mapping; it is true for any non-zero
    /// Id.
    /// </summary>
    [NotMapped]
    public bool IsAuthenticated => Id != default;
}
