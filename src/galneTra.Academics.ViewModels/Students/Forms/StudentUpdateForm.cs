/*
 * A student edit form that keeps a status and an account form in Model's Get/Set storage. When
 * unset, Status reads Candidate and Account reads a new AccountUpdateForm. Equality, hashing and
 * text output are written by hand. Equals checks the base record first and then compares Status
 * and Account, while GetHashCode combines those same two. ToString and PrintMembers follow the
 * record printing pattern, with base members printed ahead of Status and Account.
 */
using galneTra.Academics.ViewModels.Studies;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Definitions;
using System.Text;

namespace galneTra.Academics.ViewModels.Students.Forms
{
    public record StudentUpdateForm : Model, IHaveUpdateAccount
    {
        public StudentStatus Status
        {
            get => Get(nameof(Status), StudentStatus.Candidate);
            set => Set(value);
        }

        public AccountUpdateForm Account
        {
            get => Get(nameof(Account), new AccountUpdateForm());
            set => Set(value);
        }

        /// <summary>
        /// Combines only Status and Account, which Equals also compares, so forms that compare equal hash
        /// alike.
        /// </summary>
        public override int GetHashCode() =>
            Status.GetHashCode() ^
            (Account?.GetHashCode() ?? 0);

        public virtual bool Equals(StudentUpdateForm? other)
        {
            if (ReferenceEquals(this, other))
                return true;
            // Runs base.Equals before the own members, so forms whose base state differs are
            // unequal even when Status and Account match.
            if (other is null || !base.Equals(other))
                return false;
            return Status == other.Status &&
                   Equals(Account, other.Account);
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append("StudentUpdateForm");
            builder.Append(" { ");
            // PrintMembers here always returns true, so a space always comes before the closing
            // brace.
            if (PrintMembers(builder))
                builder.Append(' ');
            builder.Append('}');
            return builder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            // The separator is added only when the base printed something, so the output has no
            // leading comma.
            if (base.PrintMembers(builder))
                builder.Append(", ");
            builder.Append("Status = ");
            builder.Append(Status.ToString());
            builder.Append(", Account = ");
            builder.Append(Account);
            return true;
        }
    }
}
