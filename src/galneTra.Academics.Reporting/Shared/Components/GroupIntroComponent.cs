/*
 * Renders a centred heading block for a class group: an uppercase title, then either the subtitle
 * or the group name, a track-and-number line, and an optional footer. ShowIf hides the whole
 * column when no group is given.
 */
using galneTra.Platform.Standard.Extensions;
using QuestPDF.Infrastructure;
using QuestPDF.Fluent;
using galneTra.Academics.ViewModels.Branches.Groups;

namespace galneTra.Academics.Reporting.Shared.Components;

public class GroupIntroComponent(GroupModel group, string title, string subtitle = null, string footer = null) : PdfComponent
{
    private readonly string _footer = footer;
    private readonly GroupModel _group = group;
    private readonly string _subtitle = subtitle;
    private readonly string _title = title;
    /// <summary>
    /// The column callback is still built when ShowIf hides it, so every read of _group below goes
    /// through ?. or a prior check.
    /// </summary>
    public override void Compose(IContainer container) => container.ShowIf(_group != null).Column(column =>
    {
       if (_title.NotEmpty())
       {
          column.Item().AlignCenter().Padding(5).Text(_title.ToUpper()).FontSize(14).FontColor(ColorForeground).SemiBold();
       }

       if (_subtitle.NotEmpty())
       {
          column.Item().Padding(5).AlignCenter().Text(_subtitle).FontSize(13).Medium();
       }
       else if (_group?.Name.NotEmpty() ?? false)
       {
          column.Item().AlignCenter().BorderColor(BorderColor)
          .Padding(5).Text(_group.Name).FontSize(13).Medium();
       }
       // Shown whenever the group has a name, whichever branch above ran. With a null Track and
       // Number 3 the line reads " - 3".
       if (_group?.Name.NotEmpty() ?? false)
       {
          column.Item().AlignCenter()
          .Text($"{_group.Track?.Name} - {_group.Number}")
          .FontSize(9);
       }
       if (_footer.NotEmpty())
       {
          column.Item().AlignCenter().Text(_footer).FontSize(8);
       }
    });
}
