/*
 * Renders a two-column label and value table with a study track, a group and a campaign for a PDF
 * page, and shows it only when a group is present. Each entry is added only when its name is
 * non-empty. A campaign adds two rows: its name and its end date.
 */
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Shared.Components;

public class GroupPresentationComponent(TrackModel track, GroupModel group, CampaignModel campaign) : PdfComponent
{
    private readonly CampaignModel _campaign = campaign;

    private readonly GroupModel _group = group;

    private readonly TrackModel _track = track;

    public override void Compose(IContainer container)
    {
        container.ShowIf(_group != null)
            .Padding(5)
            .Table(ComposeTable);
    }

    private void ComposeTable(TableDescriptor table)
    {
        // Cells fill left to right across these two columns, so each label cell must be followed
        // by its value cell or every later row shifts by one cell.
        table.ColumnsDefinition(columns =>
        {
            columns.RelativeColumn();
            columns.RelativeColumn();
        });

        // The null-conditional makes a null track produce null, which is not equal to true, so the
        // row is skipped instead of throwing.
        if (_track?.Name.NotEmpty() == true)
        {
            table.Cell()
                .AlignRight()
                .Text($"{R.Branch} : ")
                .SemiBold();

            table.Cell()
                .PaddingLeft(5)
                .Text(_track.Name);
        }

        if (_group?.Name.NotEmpty() == true)
        {
            table.Cell()
                .AlignRight()
                .Text($"{R.Level} : ")
                .SemiBold();

            table.Cell()
                .PaddingLeft(5)
                .Text(_group.Name);
        }

        if (_campaign?.Name.NotEmpty() == true)
        {
            table.Cell()
                .AlignRight()
                .Text($"{Lang.Campaign} : ")
                .SemiBold();

            table.Cell()
                .PaddingLeft(5)
                .Text(_campaign.Name);

            // The label depends on the current UTC time. An end date still in the future reads as
            // End_Date, while one now past or equal reads as Completed_On.
            table.Cell()
                .AlignRight()
                .Text($"{(_campaign.EndsOn > DateTime.UtcNow ? R.End_Date : R.Completed_On)} : ")
                .SemiBold();

            table.Cell()
                .PaddingLeft(5)
                .Text(_campaign.EndsOn.ToShortDate());
        }
    }
}
