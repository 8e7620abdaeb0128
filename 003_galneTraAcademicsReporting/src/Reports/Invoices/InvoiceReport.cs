using galneTra.Academics.Finance;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Reporting.Reports.Invoices;

/// <summary>
/// Serves a receipt PDF for a payment plan, reached either from an invoice or from a student; any
/// other entity or a missing match returns 400.
/// </summary>
public class InvoiceReport(
    GroupPaymentPlanController paymentPlans,
    InvoiceBuilder builder,
    Factory factory) : ReportBase<InvoiceBuilder>(factory)
{
    private readonly InvoiceBuilder _builder = builder;
    private readonly GroupPaymentPlanController _paymentPlans = paymentPlans;

    public override string Number { get; set; } = "Invoice.Receipt";

    public override string Name => R.Payment_Receipt;
    public override string Description => R.Invoice_Description;

    public override EntityKind[] SupportedEntities =>
    [
        EntityKind.Of<Invoice>(),
        EntityKind.Of<Academics.Models.Schools.Student>()
    ];

    public override string[] SupportedModels =>
    [
        R.Default + " " + R.Split,
        R.Default + " " + R.Single
    ];


    public override async Task<IActionResult> GenerateAsync(
        QueryFilter queryFilter,
        IProgress<int>? progress,
        CancellationToken token)
    {
        if (SupportedEntities.Contains(queryFilter.Entity))
        {
            // The entity id's number is reused as the account id to form the student code, e.g.
            // account 42 gives "s42".
            var accountId = queryFilter.EntityId.Number;
            var filter = new QueryFilter
            {
                EntityId = queryFilter.EntityId,
                Simple = false
            };

            // From an invoice the student is found by code; otherwise by the filter, falling back
            // to staff when no student matches.
            var student = queryFilter.Entity == EntityKind.Of<Invoice>()
                ? null ?? await Schools.Students.Code("s" + accountId).Entity(queryFilter.Entity).LoadFirstByAsync<Academics.Models.Schools.Student>()
                : null ?? await Schools.Students.With(filter).Entity(queryFilter.Entity).LoadFirstByAsync<Academics.Models.Schools.Student>()
                  ?? await Schools.Staff.With(filter).Entity(queryFilter.Entity).LoadFirstByAsync<Academics.Models.Schools.Student>();

            if (student.NotEmpty())
            {
                // The filter is rebuilt to load the plan together with payments, student and
                // staff, which the builder reads for the header, intro and invoice lines.
                filter = new QueryFilter
                {
                    Id = queryFilter.Id,
                    EntityId = queryFilter.EntityId,
                    Entity = queryFilter.Entity,
                    With =
                    {
                        With.Payment,
                        With.Student,
                        With.Staff
                    }
                };
                var model = await _paymentPlans.With(filter).LoadFirstAsync();

                if (model.Associated())
                {
                    // These builder members are enabled before With and Build so they take part in
                    // the build.
                    Enable<InvoiceBuilder>(e => e.From);
                    Enable<InvoiceBuilder>(e => e.Student);
                    Enable<InvoiceBuilder>(e => e.Staff);
                    // A specific payment is passed only when the incoming filter is associated;
                    // otherwise the receipt covers the plan without a selected payment.
                    _builder.With(model, queryFilter.Associated() ? queryFilter.Id.Number : default);

                    BuilderBag.AddCaching(_builder);

                    // The download is named after the payment plan, e.g. a plan named "Term 1"
                    // gives "Term 1.pdf".
                    return new FileContentResult(await _builder.Build(), "application/pdf")
                    {
                        FileDownloadName = model.PaymentPlan.Name + ".pdf"
                    };
                }
            }
        }

        return new BadRequestResult();
    }
}
