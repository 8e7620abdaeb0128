/*
 * Defines EF Core entities for sending email and SMS in batches. A DeliveryBatch groups
 * DeliveryItem rows through each item's BatchId key. Each item may carry owned SMS or email detail
 * values and may point to one background job. Each Configure override adds that entity's
 * relationships and owned types to the model. EmailServiceProvider holds one organization's
 * outgoing mail server settings.
 */
using galneTra.Platform.Models.Platform.Jobs;
using galneTra.Platform.Models.Security;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Hr.Definition;
using galneTra.Platform.ViewModels.Communication.Deliveries;
using galneTra.Platform.ViewModels.Communication.Deliveries.Details;
using galneTra.Platform.ViewModels.Communication.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace galneTra.Platform.Models.Communication;

/// <summary>
/// Email transactions and SMS transactions are grouped under one batch.
/// </summary>
[Auditable]
[Display( ResourceType = typeof(Lang), Name = nameof(Lang.Delivery_Batch), Description = nameof(Lang.A_batch_of_email_or_SMS_deliveries_to_be_processed))]
public class DeliveryBatch : RootEntity<DeliveryBatch>, IHaveStaff<long?>, IHaveName, IHaveCorrelation<long?>, IHaveAccount<long?>
{

	public string? ProductNumber { get; set; }

	public long? ProductId { get; set; }

	public int UnitCount { get; set; }

	public int OrderFailed { get; set; }

	public int Failed { get; set; }




    /// <summary>
    /// The account id that the process was assigned on
    /// </summary>
    public long? AccountId { get; set; }

    public long? StaffId { get; set; }

	/// <summary>
    /// The transaction that occured
    /// </summary>
    public virtual Error? Error { get; set; }

    /// <summary>
    /// fk from <see cref="Error"/>
    /// </summary>
    public long? ErrorId { get; set; }

    public long? CorrelationId { get; set; }

    /// <summary>
    /// A list of <see cref="DeliveryItem"/> associated to this data entry
    /// </summary>
    public virtual ObservableHashSet<DeliveryItem> Items { get; set; } = [];

    public string? Name { get; set; }

    /// <summary>
    /// Makes the batch the dependent side of a one-to-one link to Error through ErrorId, and the
    /// principal of a one-to-many link to its items through DeliveryItem.BatchId.
    /// </summary>
    public override void Configure([NotNull] EntityTypeBuilder<DeliveryBatch> builder)
    {
        // Because the batch holds the foreign key, Cascade here means deleting the Error row also
        // deletes the batch that points to it.
        builder.HasOne(e => e.Error).WithOne().HasForeignKey<DeliveryBatch>(e => e.ErrorId).OnDelete(DeleteBehavior.Cascade);

        // ClientCascade deletes only the items the context is tracking when their batch is
        // deleted. The database constraint is created without cascade, so items that are not
        // loaded are not removed by it.
        builder.HasMany(e => e.Items).WithOne(e => e.Batch).HasForeignKey(e => e.BatchId).OnDelete(DeleteBehavior.ClientCascade);
    }
}

/// <summary>
/// Encapsulates delivery of <see cref="StockIssue.Target"/>
/// </summary>
[Auditable]
public class DeliveryItem: RootEntity<DeliveryItem>, IHaveName, IHaveDelivery<long?>, IHaveAccount<long?>
{


	public long? StockId { get; set; }
	/// <summary>
	/// fk from <see cref="BackgroundJob"/>
	/// </summary>
	public long? BackgroundJobId { get; set; }

	public long? AccountId { get; set; }
	public virtual Security.Identity.Account? Account { get; set; }

    /// <summary>
    /// Optional SMS details if this job is delivering an SMS.
    /// </summary>
    public virtual SmsDeliveryDetails? SmsDetails { get; set; }

    /// <summary>
    /// Optional email details if this job is delivering an email.
    /// </summary>
    public virtual EmailDeliveryDetails? EmailDetails { get; set; }

    /// <summary>
    /// The property is BatchId but its column is named DeliveryId. It is the key that
    /// DeliveryBatch.Configure uses for Items.
    /// </summary>
    [Column("DeliveryId")] public long? BatchId { get; set; }

    public virtual DeliveryBatch? Batch { get; set; }

    [ForeignKey(nameof(BackgroundJobId))]
	public virtual BackgroundJob? BackgroundJob { get; set; }

	public string? Name { get; set; }

    public override void Configure([NotNull] EntityTypeBuilder<DeliveryItem> builder)
    {
        builder.OwnsOne(e => e.SmsDetails, e =>
        {
	        // nameof(Id) resolves to the text "Id" from DeliveryItem's own member, so this adds a
	        // long property named Id to the owned SMS details.
	        e.Property(typeof(long), nameof(Id));
        });
        builder.OwnsOne(e => e.EmailDetails, navigationBuilder =>
        {
            navigationBuilder.Property(typeof(long), nameof(Id));

            // The Uri-typed values and the Model object are stored as strings through the shared
            // converters in Standard.Helpers.
            navigationBuilder.Property(e => e.Referrer).HasConversion<string>(Standard.Helpers.ValueConverters.UriConverter);
            navigationBuilder.Property(e => e.Host).HasConversion<string>(Standard.Helpers.ValueConverters.UriConverter);
            navigationBuilder.Property(e => e.Model).HasConversion<string>(Standard.Helpers.ValueConverters.ObjectConverter);
        });

        // The item holds the foreign key BackgroundJobId, and IsRequired(false) lets an item exist
        // with no job.
        builder.HasOne(e => e.BackgroundJob).WithOne().HasForeignKey<DeliveryItem>(nameof(BackgroundJobId)).IsRequired(false);


        // AutoInclude loads the background job with every DeliveryItem query unless that query
        // turns auto-includes off.
        builder.Navigation(e => e.BackgroundJob).AutoInclude();
    }
}





public class EmailServiceProvider: RootEntity<EmailServiceProvider>, IHaveName, IHaveDescription, IHaveOrganization<long>
{
	public long OrganizationId { get; set; }

	public bool IsEnabled { get; set; }

	public int Rating { get; set; }

	public KnownEmailProvider Provider { get; set; }

	public string? Server { get; set; }

	public int Port { get; set; }

	public bool UseSSl { get; set; }

	[SoftFluent.ComponentModel.DataAnnotations.Encrypted]
	public string? Login { get; set; }

	[SoftFluent.ComponentModel.DataAnnotations.Encrypted]
	public string? Password { get; set; }

	public string? Description { get; set; }

	public string? Name { get; set; }
}
