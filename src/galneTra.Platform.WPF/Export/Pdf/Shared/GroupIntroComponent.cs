/*
 * Renders a centred heading block for a class group, in the same layout as the student block but
 * with every line optional. Compose shows the column only when a group is given and passes the
 * layout to ComposeColumn.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Branches.Groups;

using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public class GroupIntroComponent : PdfComponent
{
    #region Attributes
    private readonly string _footer;
    private readonly GroupModel _group;
    private readonly string _subtitle;
    private readonly string _title;
    #endregion

    #region Constructors
    public GroupIntroComponent(GroupModel group, string title, string subtitle = default, string footer = default)
    {
        _group = group;
        _title = title;
        _subtitle = subtitle;
        _footer = footer;
    }
    #endregion

    #region Override Methods
    public override void Compose(IContainer container)
    {
        container.ShowIf(_group != null).Column(ComposeColumn);
    }

    private void ComposeColumn(ColumnDescriptor column)
    {
        if (_title.NotEmpty())
        {
            column.Item().AlignCenter().BorderBottom(1).Padding(5).Text(_title.ToUpper()).FontColor(ColorForeground).FontSize(14).SemiBold();
        }

        // The subtitle takes the place of the group name as the second line. The name appears
        // there only when there is no subtitle and the name is not empty.
        if (_subtitle.NotEmpty())
        {
            column.Item().AlignCenter().Padding(5).Text(_subtitle).FontSize(13).Medium();
        }
        else
        {
            if (_group?.Name.NotEmpty() ?? false)
                column.Item().AlignCenter().BorderColor(BorderColor).Padding(5).Text(_group.Name).FontSize(13).Medium();
        }

        // The track-and-number line depends on the group name being non-empty, not on the track. A
        // null Track leaves the line starting with " - " followed by the Number.
        if (_group?.Name.NotEmpty() ?? false)
            column.Item().AlignCenter().Text($"{_group.Track?.Name} - {_group.Number}").FontSize(9);

        if (_footer.NotEmpty())
        {
            column.Item().AlignCenter().Text(_footer).FontSize(8);
        }
    }

    #endregion
}
