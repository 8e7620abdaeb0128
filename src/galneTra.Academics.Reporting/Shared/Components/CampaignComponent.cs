/*
 * Renders a right-aligned header column for a PDF: a campaign title, then the term, track and
 * group names, with each line added only when its text passes the NotEmpty check. Compose hands a
 * column to Generate, which reads only the three constructor models.
 */
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Shared.Components;

public class CampaignComponent(
    TermModel term,
    CampaignModel campaign = null,
    GroupModel group = null) : PdfComponent
{
    private readonly CampaignModel _campaign = campaign;
    private readonly GroupModel _group = group;
    private readonly TermModel _term = term;

    public override void Compose(IContainer container) => container.Column(Generate);

    private void Generate(ColumnDescriptor column)
    {
        // The explicit campaign wins over the term's campaign; if a campaign is given but its name
        // is null, the term's campaign name is used instead.
        if ((_campaign?.Name ?? _term?.Campaign?.Name).NotEmpty())
        {
            column.Item().Text(_campaign?.Name ?? _term?.Campaign?.Name).SemiBold().FontSize(15);
        }

        // With no term the null-conditional gives null, and `is true` turns that into skipping the
        // line.
        if (_term?.Name.NotEmpty() is true)
        {
            column
                .Item()
                .Background(BackgroundColor)
                .Border(1)
                .BorderColor(BorderColor)
                .AlignRight()
                .Text(_term?.Name);
        }

        if (_group?.Track?.Name.NotEmpty() is true)
        {
            column.Item().AlignRight().Text(_group?.Track?.Name);
        }

        if (_group?.Name.NotEmpty() is true)
        {
            column.Item().AlignRight().Text(_group?.Name);
        }
    }
}
