/*
 * Draws one billing plan as a centred title block (campaign or plan name, then group, then plan
 * name), followed by its payment items through InvoicePaymentsComponent and then the plan's own
 * total.
 */
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Invoices.Forms;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public class BillingPlanComponent : PdfComponent
{
	#region *** Properties ***

	private readonly BillingPlanModel _plan;

	#endregion

	#region *** Constructors ***

	public BillingPlanComponent(BillingPlanModel plan)
	{
		_plan = plan;
	}

	#endregion

	#region *** Behaviors ***

	#region Public

	public override void Compose(IContainer container)
	{
		container.PaddingVertical(10).Column(column =>
		{
			column.Spacing(5);

			column.Item().AlignCenter().Column(tColumn =>
			{
				// Without a campaign, the plan name becomes the heading, so it also appears again
				// on the third line.
				tColumn.Item().BorderBottom(1).BorderColor(BorderColor).AlignCenter().Text(_plan.Campaign?.Name ?? _plan.Name).FontSize(12).SemiBold();
				tColumn.Item().AlignCenter().Text(_plan.Group?.Name).FontColor("#616161").FontSize(10);
				tColumn.Item().AlignCenter().Text(_plan.Name).FontColor("#616161").FontSize(9);
			});

			column.Item().Component(new InvoicePaymentsComponent(_plan.Items));

			// This is one plan's amount; the reminder's grand total adds these up across plans.
			column.Item().AlignRight().PaddingRight(10).Text($"{Lang.Total} {_plan.Amount.FormattedValue}").FontSize(10).FontColor(ColorForeground);
		});
	}

	#endregion

	#endregion
}
