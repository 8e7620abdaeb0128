/*
 * Serves the payment receipt PDF for a payment plan when the filter targets an invoice or a
 * student. It asks the payment-plan controller for the plan model, then configures the single
 * injected InvoiceBuilder. The builder gets that model, an optional payment id, the school and
 * logo when the filter names an existing school, and the request's query options. It then exports
 * to memory and returns the bytes. An unsupported entity or a missing plan gives a 400 response.
 */
using galneTra.Academics.Finance;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.ViewModels.Schools.Forms;

namespace galneTra.Academics.Reporting.Reports.Invoices;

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

    /// <summary>
    /// Two fixed labels built from resources; GenerateAsync in this class does not read the
    /// filter's Search value.
    /// </summary>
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
            // The plan is loaded together with payments, student and staff, which the builder
            // reads for the header, intro and invoice lines.
            var model = await _paymentPlans.Invoice(queryFilter, token);

            if (model is not null)
            {
                // A specific payment is passed only when the filter names one; otherwise the
                // receipt covers the plan without a selected payment.
                _builder.With(model, queryFilter.PaymentId);

                // School and logo are applied only when SchoolId is present and a matching school
                // row exists; the school is loaded with its Organization before mapping.
                if (queryFilter.SchoolId is { } schoolId &&
                    await _repository.Of<Academics.Models.Schools.School>()
                        .Include(e => e.Organization)
                        .FirstOrDefaultAsync(e => e.Id == (long)schoolId, token) is { } school)
                {
                    _builder.With(_mapper.Map<SchoolModel>(school));
                    _builder.With(await GetFile(school.LogoId, token));
                }

                // The current request's query string is handed to the builder before Export; with
                // no HttpContext, null is passed.
                _builder.SetOption(_httpContextAccessor.HttpContext?.Request.Query);

                using var pdf = new MemoryStream();
                await _builder.Export(pdf, token);

                // The download is named after the payment plan; for example, a plan named Term 1
                // yields Term 1.pdf.
                return new FileContentResult(pdf.ToArray(), "application/pdf")
                {
                    FileDownloadName = model.PaymentPlan.Name + ".pdf"
                };
            }
        }

        return new BadRequestResult();
    }
}
