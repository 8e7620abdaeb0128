using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Finance.Settings;

/// <summary>
/// Bank account that can be linked to an account book and must pass an approval workflow. Name,
/// bank and account number come from the caller; the approval link is configured below.
/// </summary>
public class BankAccount : RootEntity<BankAccount>, IHaveName
{
 /// <summary>
 /// Foreign key of the approval workflow entry that records the review and authorisation
 /// chain for this bank account. Nullable until approval is initiated.
 /// </summary>
 public long? ApprobationId {set; get;}

	/// <summary>
	/// Human-readable label for this bank account, e.g. "Main Revenue Account".
	/// </summary>
	public string Name { set; get; }

	/// <summary>Legal registered name of the bank, e.g. "First National Bank".</summary>
	public string BankName { set; get; }

	/// <summary>
	/// The account number (NUBAN in Nigeria, IBAN internationally).
	/// </summary>
	public string AccountNumber { set; get; }

	/// <summary>
	/// Paystack subaccount code assigned when this bank account is registered
	/// as a Paystack recipient for automated fee settlement.
	/// </summary>
	public string PaystackAccountCode { set; get;}

	/// <summary>Country of the account, a <see cref="galneTra.Platform.Standard.Culture.Country"/> value.</summary>
	public int CountryId { set; get; }

	/// <summary>Commencement balance written in the account book opened for it.</summary>
	public decimal InitialAmount { set; get; }

	public string Remark { set; get; }

	/// <summary>Financial year current when the account was added (0 when none was current).</summary>
	public long FinancialYearId { set; get; }

	/// <summary>
	/// The approval workflow entry that records the review and authorisation chain
	/// for this bank account. Nullable until approval is initiated; deleting the entry
	/// clears the reference.
	/// </summary>
	public virtual Operation Approbation {set; get;}

 /// <summary>
 /// Maps the one-to-one link to the approval entry. Each operation can back at most one bank
 /// account.
 /// </summary>
 public override void Configure(EntityTypeBuilder<BankAccount> builder)
 {
  // SetNull keeps the bank account when its approval entry is deleted and only clears
  // ApprobationId, so code reading Approbation must allow null.
  builder.HasOne(e => e.Approbation)
		 .WithOne()
		 .HasForeignKey<BankAccount>(e => e.ApprobationId)
		 .OnDelete(DeleteBehavior.SetNull);
 }
}
