using galneTra.Platform.Models.Finance.Settings;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Models.Finance.Payments;

/// <summary>
/// Represents a financial ledger within an organisation.
/// AccountBook tracks payments, invoices, and subscriptions. Multiple account books may exist
/// per organisation to isolate finances by school, term, program, or department.
/// </summary>
/// <remarks>
/// A typical organisation may have separate account books per school year (e.g., "2026 Term 1"),
/// per department (e.g., "Finance"), or per program (e.g., "Extracurricular"). All payments and
/// invoices reference an AccountBook to maintain financial isolation and auditability.
/// </remarks>
[Auditable]
[Display(Name = nameof(Lang.AccountBook), Description = "Represents_a_financial_account_used_to_track_and_manage_payments__invoices__and_subscriptions_within_an_organization", ResourceType = typeof(Lang))]
public class AccountBook : RootEntity<AccountBook>, IHaveOrganization, IDescribable, IHaveChildren<AccountBook>, ICanBeDisabled
{
	/// <summary>
	/// Human-readable name for this account book, e.g. "Term 1 Fees" or "Annual Donations".
	/// </summary>
	public string Name {get; set;}

	/// <summary>Optional free-text notes about the purpose or scope of this account book.</summary>
	public string Description {get; set;}

	/// <summary>
	/// Reference number for this account book (e.g. "AB-2026-001").
	/// </summary>
	public string Number {get; set;}

	/// <summary>Page of the book among those of bank accounts of the same country.</summary>
	public int PageNumber {get; set;}

	/// <summary>
	/// Determines what kind of entities this account book records payments for, e.g. fee
	/// payments from students, subscription payments, contributions from users or campaigns.
	/// </summary>
	public EntityKind Kind {get; set;}

	/// <summary>
	/// When <c>true</c>, payments may be attributed to this account book.
	/// </summary>
	public bool AcceptsPayments {get; set;}

	/// <summary>
	/// When <c>true</c>, invoices may be issued against this account book.
	/// </summary>
	public bool AcceptsInvoices {get; set;}

	/// <summary>
	/// When <c>true</c>, this account book may process recurring payment-plan
	/// subscriptions (e.g., monthly tuition installments).
	/// </summary>
	public bool AcceptsSubscriptions {get; set;}

	/// <summary>
	/// When <c>true</c>, funds can be transferred into this account book from other books
	/// within the same organisation. Default false.
	/// </summary>
	public bool AllowsTransfersIn {get; set;}

	/// <summary>
	/// When <c>true</c>, funds can be transferred out of this account book. Default false.
	/// </summary>
	public bool AllowsTransfersOut {get; set;}

	/// <summary>
	/// Timestamp when this account book was disabled. Non-null means the book is inactive.
	/// </summary>
	public DateTimeOffset? DisabledOn {get; set;}

	/// <summary>
	/// Configures the AccountBook entity relationships and constraints for the database.
	/// Defines foreign key relationships to Organization, Bank, and Payment/Invoice collections,
	/// enabling proper data integrity and hierarchical relationship navigation.
	/// </summary>
	/// <param name="builder">The EntityTypeBuilder for configuring AccountBook table constraints and relationships.</param>
	public override void Configure(EntityTypeBuilder<AccountBook> builder)
	{
		// The name is mandatory and capped at 100 characters. Longer values fail at the database
		// on save rather than being truncated.
		builder.Property(e => e.Name)
			   .IsRequired()
			   .HasMaxLength(100);	// Limit label length for display in dropdowns

		// Kind is required because it decides which entities this book records payments for.
		builder.Property(e => e.Kind)
			   .IsRequired();

		// Deleting an organisation removes all its account books, and through the cascades below
		// their payments and invoices too. WithMany without a navigation means Organization
		// exposes no collection of books.
		builder.HasOne<Organization>(e => e.Organization)
			   .WithMany()
			   .HasForeignKey(e => e.OrganizationId)
			   .OnDelete(DeleteBehavior.Cascade);

		// One-to-one: a bank account can back at most one account book. Restrict blocks deleting a
		// bank account while a book still references it. Clear BankId or delete the book first.
		// The link is optional for internal ledgers.
		builder.HasOne<BankAccount>(e => e.Bank)
			   .WithOne()
			   .HasForeignKey<AccountBook>(e => e.BankId)
			   .IsRequired(false)
			   .OnDelete(DeleteBehavior.Restrict);

		// ON DELETE CASCADE: The account book owns its payment records. Deleting an account book
		// removes its associated payments, preventing orphaned financial records.
		builder.HasMany(e => e.Entries)	// Payments within this account book
			   .WithOne(e => e.AccountBook)
			   .HasForeignKey(e => e.AccountBookId)
			   .OnDelete(DeleteBehavior.Cascade)
			   .IsRequired(false);

		// ON DELETE CASCADE: The account book owns invoices. When an account book is deleted,
		// all associated invoices are removed.
		builder.HasMany(e => e.Invoices)	// Invoices belonging to this account book
			   .WithOne(e => e.AccountBook)
			   .HasForeignKey(e => e.AccountBookId)
			   .OnDelete(DeleteBehavior.Cascade)
			   .IsRequired(false);

		// No delete behaviour or requiredness is set here, so EF Core's conventions decide what
		// happens to subscriptions when a book is deleted. This differs from the explicit cascades
		// on payments and invoices.
		builder.HasMany(e => e.Subscriptions)	// PaymentPlanSubscriptions managed by this account book
			   .WithOne(e => e.AccountBook);
	}

	/// <summary>Organisation that owns this account book. Deleting the org cascades to all its account books.</summary>
	public long OrganizationId {get; set;}
	/// <summary>
	/// Loaded lazily or by Include. The required OrganizationId means every book belongs to exactly
	/// one organisation.
	/// </summary>
	public virtual Organization Organization {get; set;}


	/// <summary>
	/// Optional ID of the parent account book for hierarchical ledger structures.
	/// Null for top-level account books. When set, this account book is a child
	/// branch (e.g., "Tuition" as a child of "2026 Term 1 Fees").
	/// </summary>
	public long? ParentId {get; set;}
	/// <summary>
	/// No relationship is configured for Parent or Children in Configure, so EF Core pairs them by
	/// convention. A book that is its own ancestor is not prevented here.
	/// </summary>
	public virtual AccountBook Parent {get; set;}

	/// <summary>
	/// Optional ID of the user who disabled this account book.
	/// </summary>
	public long? DisabledBy {get; set;}


	/// <summary>
	/// Child account books nested beneath this one.
	/// </summary>
	public virtual ObservableHashSet<AccountBook> Children {get; set;} = [];

	/// <summary>
	/// Optional ID of the bank account linked to this account book.
	/// Nullable because some account books are purely internal ledgers.
	/// </summary>
	public long? BankId {get; set;}
	/// <summary>
	/// Paired with the one-to-one mapping in Configure. Assigning a bank account already used by
	/// another book violates that uniqueness on save.
	/// </summary>
	public virtual BankAccount Bank {get; set;}


	/// <summary>
	/// Collection of all payment records made against this account book.
	/// </summary>
	public virtual ObservableHashSet<Payment> Entries {get; set;} = [];


	/// <summary>
	/// Collection of invoices issued against this account book.
	/// </summary>
	public virtual ObservableHashSet<Invoice> Invoices {get; set;} = [];


	/// <summary>
	/// Subscriptions that draw payments from this account book.
	/// E.g., monthly tuition subscriptions, recurring donation plans.
	/// </summary>
	public virtual ObservableHashSet<PaymentPlanSubscription> Subscriptions {get; set;} = [];
}
