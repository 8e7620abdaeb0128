/*
 * Renders a two-column label/value table of track, group and campaign. Each section adds exactly
 * two cells, so labels and values stay paired row by row.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using QuestPDF.Fluent;
using Lang = galneTra.Platform.Geo.Standard.Lang;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public class GroupPresentationComponent : PdfComponent
{
	#region *** Properties ***

	private readonly CampaignModel _campaign;
	private readonly GroupModel _group;
	private readonly TrackModel _track;

	#endregion

	#region *** Constructors ***

	public GroupPresentationComponent(TrackModel track, GroupModel group, CampaignModel campaign)
	{
		_track = track;
		_group = group;
		_campaign = campaign;
	}

	#endregion

	#region *** Behaviors ***

	#region Public

	public override void Compose(IContainer container)
	{
		// The whole table is hidden when there is no group, even if a track or campaign is
		// present.
		container
			.ShowIf(_group != null)
			.Padding(5)
			.Table(table =>
			{
				table.ColumnsDefinition(columns =>
				{
					// The two columns are equal in width, with labels right-aligned in the first
					// and values in the second.
					columns.RelativeColumn();
					columns.RelativeColumn();
				});

				if (_track?.Name.NotEmpty() == true)
				{
					table.Cell().AlignRight().Text($"{Lang.Branch} : ").SemiBold();
					table.Cell().PaddingLeft(5).Text(_track.Name);
				}

				if (_group?.Name.NotEmpty() == true)
				{
					table.Cell().AlignRight().Text($"{Lang.Level} : ").SemiBold();
					table.Cell().PaddingLeft(5).Text(_group.Name);
				}

				if (_campaign?.Name.NotEmpty() == true)
				{
					table.Cell().AlignRight().Text($"{Lang.Campaign} : ").SemiBold();
					table.Cell().PaddingLeft(5).Text(_campaign.Name);

					// A campaign that ends after the current UTC time gets the end-date label;
					// otherwise it is labelled as completed on that date. The same date fills the
					// value cell.
					table.Cell().AlignRight().Text($"{(_campaign.EndsOn > System.DateTime.UtcNow ? Lang.End_Date : Lang.Completed_On)} : ").SemiBold();
					table.Cell().PaddingLeft(5).Text(_campaign.EndsOn.ToShortDate());
				}
			});
	}

	#endregion

	#endregion
}
