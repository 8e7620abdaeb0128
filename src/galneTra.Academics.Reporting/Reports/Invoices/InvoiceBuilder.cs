/*
 * Lays out a payment receipt PDF for one group payment plan with QuestPDF. The With overloads copy
 * the plan's campaign, student and staff into the base builder's state, and one of them also
 * stores a payment id. ComposeHeader then draws the school block. ComposeBody writes the student
 * intro, one payment section per invoice in the plan, and a cashier signature area.
 */
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.Mvc;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Reports.Invoices;

public class InvoiceBuilder : PdfBuilder<GroupPaymentPlanModel, InvoiceBuilder>
{
    /// <summary>
    /// Handed to each InvoicePaymentComponent; only the two-argument With assigns it.
    /// </summary>
    private protected Id? PaymentId;

    /// <summary>
    /// String concatenation turns a missing plan name into an empty string, leaving just the
    /// receipt label followed by a space.
    /// </summary>
    public override string Name => R.Payment_Receipt + " " + Model?.PaymentPlan?.Name;


    public InvoiceBuilder(ExportSettings settings) : base(settings)
    {
        // The vertical page split is set once at construction, so every receipt from this builder
        // instance uses it.
        Split(PageSplit.Vertical);
    }


    public override InvoiceBuilder With(GroupPaymentPlanModel model)
    {
        // model.PaymentPlan must not be null, since its Campaign is read before the base call.
        Campaign = model.PaymentPlan.Campaign;
        Student = model.Student;
        Staff = model.Staff;

        return base.With(model);
    }

    public InvoiceBuilder With(GroupPaymentPlanModel model, Id? paymentId)
    {
        Campaign = model.PaymentPlan.Campaign;
        Student = model.Student;
        Staff = model.Staff;
        PaymentId = paymentId;

        return base.With(model);
    }

    private protected override void ComposeHeader(IContainer container)
    {
        container.Column(column =>
        {
            column.Spacing(10);

            column.Item().Border(1).BorderColor(BorderColor).Background(BackgroundColor)
                .Row(row =>
                {
                    row.AutoItem().PaddingTop(15).PaddingLeft(15).Component(new SchoolComponent(School));
                    // An empty relative item takes the remaining width, keeping the school block
                    // at the left of the bordered row.
                    row.RelativeItem();
                });
        });
    }

    private protected override void ComposeBody(IContainer container)
    {
        container.PaddingVertical(10).Column(column =>
        {
            column.Spacing(5);
            column.Item().Element(e => ComposeIntro(
                e,
                Student,
                title: R.Payment_Receipt,
                footer: Campaign?.Name));

            // Invoices are written in the order the plan lists them, each with the same optional
            // PaymentId.
            foreach (var invoice in Model.PaymentPlan.Invoices)
            {
                column.Item().Component(new InvoicePaymentComponent(invoice, PaymentId));
            }

            column.Item()
                .PaddingTop(20)
                .AlignCenter()
                .Element(e => ComposeSigning(
                    e,
                    R.Signature___stamp_of_the_cashier));
        });
    }
}
