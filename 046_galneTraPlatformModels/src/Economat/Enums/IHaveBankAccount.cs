/*
 * Exposes a read-only bank account key whose type the implementing record chooses.
 */
using System.Text.Json.Serialization;
using galneTra.Platform.Models.Economat.Definition;


namespace galneTra.Platform.Models.Economat.Enums
{
    public interface IHaveBankAccount<TKey>
    {
        TKey BankAccountId { get; }
    }

}
