/*
 * Prints the right-hand header block: the campaign name, the term name underlined, then the
 * group's track and the group name. Each line is emitted only when its text passes the NotEmpty
 * check, so a missing part leaves no blank line.
 */
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Branches.Groups.Forms;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Campaigns.Forms;
using galneTra.Platform.ViewModels.Campaigns.Terms.Forms;
using galneTra.Platform.ViewModels.Campaigns.Terms;
using galneTra.Platform.ViewModels.Branches.Groups;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public class CampaignComponent : PdfComponent
{
	#region *** Properties ***

	private readonly CampaignModel _campaign;
	private readonly GroupModel _group;
	private readonly TermModel _term;

	#endregion

	#region *** Constructors ***

	/// <summary>
	/// Any argument may be null. Every read below goes through ?., and comparing the result with
	/// true turns a null into false.
	/// </summary>
	public CampaignComponent(TermModel term, CampaignModel campaign = null, GroupModel group = null)
	{
		_term = term;
		_campaign = campaign;
		_group = group;
	}

	#endregion

	#region *** Behaviors ***

	#region Public

	public override void Compose(IContainer container)
	{
		// An explicitly passed campaign wins over the term's own campaign when both are set.
		container.Column(column =>
		{
			#region Campaign

			// Name
			if ((_campaign?.Name ?? _term?.Campaign?.Name).NotEmpty())
				column.Item().Text(_campaign?.Name ?? _term?.Campaign?.Name).FontSize(15).SemiBold();

			// Term Name
			if (_term?.Name.NotEmpty() == true)
				column.Item().AlignRight().BorderBottom(1).BorderColor(BorderColor).Text(_term?.Name);

			#endregion

			// Track
			if (_group?.Track?.Name.NotEmpty() == true)
				column.Item().AlignRight().Text(_group?.Track?.Name);

			// Level
			if (_group?.Name.NotEmpty() == true)
				column.Item().AlignRight().Text(_group?.Name);
		});
	}

	#endregion

	#endregion
}
