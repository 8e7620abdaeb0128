/*
 * Small capability interfaces for types holding a collection of memberships, one membership key, a
 * left and right membership pair, or a mutability flag; the non-generic IHaveMembership fixes the
 * key to long.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Platform.Standard.Models.Security.Definition
{
    public interface IHaveMemberships<TMembership>
    {
        ICollection<TMembership> Memberships { get; set; }
    }

    public interface IHaveMembership<TKey>
    {
        TKey MembershipId {  get; }
    }

    public interface IHaveDualMembership<T>
    {
        T LeftMembershipId { get; set; }

        T RightMembershipId { get; set; }
    }

    public interface IMutable
    {
        bool IsMutable { get; set; }
    }

    public interface IHaveMembership : IHaveMembership<long>
    {
    }
}
