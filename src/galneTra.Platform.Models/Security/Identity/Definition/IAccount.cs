/*
 * Basic account identity, with a reserved platform account and defaults for display name and
 * sign-in state.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Models.Security.Identity.Definition;

public interface IAccount
{
        public struct Platform
    {
        /// <summary>
        /// Reserved id for the platform account itself, which therefore counts as authenticated.
        /// </summary>
        public const long Id = 1;
        public const string Name = nameof(Platform);
    }
    long Id { get; }
    string FirstName { get; }
    string LastName { get; }
    string Email { get; } 
    public string FullName => FirstName + " " + LastName; 
    [NotMapped]
    public bool IsAuthenticated => Id != 00;
}
