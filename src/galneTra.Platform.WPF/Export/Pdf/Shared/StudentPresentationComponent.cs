/*
 * Lays out a student's details as a two-column table of labels and values. Each row pairs a
 * right-aligned, semi-bold label from Lang with a left-padded value. Only the name row is always
 * present. The other rows are added when their value is present, and the track, group and campaign
 * rows also depend on the optional models passed to the constructor.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Students;

using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

using static galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public class StudentPresentationComponent : PdfComponent
{
    #region Attributes
    private readonly CampaignModel _campaign;
    private readonly GroupModel _group;
    private readonly StudentModel _student;
    private readonly TrackModel _track;
    #endregion
    
    #region Constructors
    public StudentPresentationComponent(StudentModel student, TrackModel track = default, GroupModel group = default, CampaignModel campaign = default)
    {
        _student = student;
        _track = track;
        _group = group;
        _campaign = campaign;
    }

    #endregion

    #region Override Methods
    public override void Compose(IContainer container)
    {
        if (_student == null)
            return;

        container.ShowIf(_student != null).Padding(5).Table(ComposeTable);
    }

    private void ComposeTable(TableDescriptor table)
    {
        #region Details de l'etudiant
        
        // Two equal relative columns make each pair of Cell calls one row. Cells fill from left to
        // right, so every condition must add both its label and its value, or every later row
        // shifts by one column.
        table.ColumnsDefinition(columns =>
        {
            columns.RelativeColumn();
            columns.RelativeColumn();
        });
                    
        table.Cell().AlignRight().Text( $"{Name } : ").SemiBold();
        table.Cell().PaddingLeft(5).Text( _student.Account.FullName);
        if (_student.Account.Number.NotNull())
        {
            table.Cell().AlignRight().Text( $"{Identity_Number} : ").SemiBold();
            table.Cell().PaddingLeft(5).Text( _student.Account.Number);
        }

        if (_student.Account.DateOfBirth.NotNull())
        {
            table.Cell().AlignRight().Text( $"{Birth_Day} : ").SemiBold();
            // The value joins the ToBirthDay text, the at_ value from Lang and PlaceOfBirth
            // directly, with nothing inserted between them.
            table.Cell().PaddingLeft(5).Text( $"{_student.Account.DateOfBirth.ToBirthDay()}{at_}{_student.Account.PlaceOfBirth}");
        }

        if (_student.Account.Address.NotNull())
        {
            table.Cell().AlignRight().Text( $"{Address} : ").SemiBold();
            // The address is written through string interpolation, so the cell shows whatever the
            // address object's ToString returns.
            table.Cell().PaddingLeft(5).Text( $"{_student.Account.Address}");
        }

        if (_student.Number.NotNull())
        {
            table.Cell().AlignRight().Text( $"{StudentNumber} : ").SemiBold();
            table.Cell().PaddingLeft(5).Text( $"{_student.Number}");
        }
            
        // The null-conditional with "?? false" skips the row both when no track was passed and
        // when its name is empty. The group and campaign rows below follow the same rule with
        // their own models.
        if (_track?.Name.NotEmpty() ?? false)
        {
            table.Cell().AlignRight().Text( $"{Branch} : ").SemiBold();
            table.Cell().PaddingLeft(5).Text( $"{_track.Name}");
        }
            
        if (_group?.Name.NotEmpty() ?? false)
        {
            table.Cell().AlignRight().Text( $"{Level} : ").SemiBold();
            table.Cell().PaddingLeft(5).Text( $"{_group.Name}");
        }
            
        if (_campaign?.Name.NotEmpty() ?? false)
        {
            table.Cell().AlignRight().Text( $"{Campaign} : ").SemiBold();
            table.Cell().PaddingLeft(5).Text( $"{_campaign.Name}");
        }

        #endregion
    }
    #endregion
}
