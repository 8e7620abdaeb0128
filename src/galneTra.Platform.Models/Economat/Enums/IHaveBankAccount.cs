/*
 * Exposes a read-only bank account key whose type the implementing record chooses.
 */
using System.Text.Json.Serialization;


namespace galneTra.Platform.Models.Economat.Enums
{
    public interface IHaveBankAccount<TKey>
    {
        TKey BankAccountId { get; }
    }

}
