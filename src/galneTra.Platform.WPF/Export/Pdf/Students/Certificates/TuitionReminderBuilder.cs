/*
 * Builds the tuition reminder PDF from a set of billing plans. With orders the plans, and
 * ComposeHeader lays out the school, an optional logo and the campaign block. ComposeBody stacks
 * the title, the student details, one bordered box per plan, the grand totals and the principal's
 * signature line.
 */
using System.Collections.Generic;
using System.Linq;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.ViewModels;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Shared.Server;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf.Students.Certificates;

public class TuitionReminderBuilder
	: PdfBuilder<IEnumerable<BillingPlanModel>, TuitionReminderBuilder>
{
	#region *** Constructors ***
	public TuitionReminderBuilder(WpfSettings settings)
		: base(settings)
	{

	}
	#endregion

	#region *** Behaviors ***

	#region Public

	/// <summary>
	/// The latest campaign start comes first. A plan without a campaign or start date has a null
	/// key, which LINQ ranks lowest, so it lands last. The sort is deferred, so it reruns each time
	/// Model is enumerated.
	/// </summary>
	public override TuitionReminderBuilder With(IEnumerable<BillingPlanModel> model)
		=> base.With(model.OrderByDescending(e => e.Campaign?.StartOn));

	#endregion

	#region Private

	private protected override void ComposeHeader(IContainer container)
	{
		container.Row(row =>
		{
			row.AutoItem().Padding(15).Component(new SchoolComponent(School));

			// The two empty relative items split the spare width, which centres the logo between
			// the two side blocks.
			row.RelativeItem();

			if (_showSchoolLogo && SchoolLogo?.Length > 0)
			{
				row.AutoItem().PaddingLeft(5).Width(50).Image(SchoolLogo);
			}

			row.RelativeItem();

			row.AutoItem().Padding(15).Component(new CampaignComponent(Term, Campaign, Group));
		});
	}
	private protected override void ComposeIntro(IContainer container, StudentModel student = null, GroupModel group = null, string title = null, string subTitle = null, string footer = null)
	{
		container.Row(row =>
		{
			row.RelativeItem();

			// Without a subtitle, the campaign's start and end years appear as startYear/endYear.
			// With no campaign the subtitle is empty, and a missing date prints as year 0001.
			row.AutoItem()
				.Background(BackgroundColor)
				.Component(new TitleComponent(Lang.Tuition_fees_reminder_notice,
					subTitle ?? $"{Campaign?.StartOn.GetValueOrDefault().ToString("yyyy")}{(Campaign == null ? string.Empty : "/")}{Campaign?.EndsOn.GetValueOrDefault().ToString("yyyy")}"));

			row.RelativeItem();
		});
	}
	private protected override void ComposeBody(IContainer container)
	{
		container.Padding(10).Column(column =>
		{
			column.Spacing(5);

			// Because the campaign name is passed as the subtitle, the year range shows only when
			// that name is null.
			column.Item().Element(e => ComposeIntro(e, Student, title: Lang.Tuition_fees_reminder_notice, subTitle: Campaign?.Name));

			column.Item().AlignCenter().PaddingLeft(10).Text(Lang.Student).FontSize(12).FontColor(ColorForeground);
			column.Item().Component(new StudentPresentationComponent(Student));

			column.Item().Padding(10).LineHorizontal(1).LineColor("#eeeeee");

			column.Item().AlignCenter().Text(Lang.Payment_details.ToUpper()).FontSize(15).SemiBold().FontColor(ColorForeground);
			foreach (var plan in Model)
			{
				column.Item().Padding(10).BorderLeft(1).BorderRight(1).BorderBottom(1).BorderColor(BorderColor)
					.Component(new BillingPlanComponent(plan));
			}

			// These sums cover every plan, while each box above shows only its own plan's total.
			column.Item().AlignRight().PaddingRight(10).Text($"{Lang.Total}: {Model.Sum(e => e.Amount).FormattedValue}").FontSize(12).FontColor(ColorForeground);

			column.Item().AlignRight().PaddingRight(10).Text($"{Lang.Remained_Amount}: {Model.Sum(e => e.RemainedAmount).FormattedValue}").FontSize(12).SemiBold().FontColor(ColorForeground);

			column.Item().PaddingTop(25).AlignCenter().Element(e => ComposeSigning(e, Lang.The_Principal));
		});
	}

	#endregion

	#endregion
}
