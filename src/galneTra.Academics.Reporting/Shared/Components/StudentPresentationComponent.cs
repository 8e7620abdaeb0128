/*
 * Renders a student's identity details as a two-column label-and-value table inside a PDF. The
 * constructor takes a required student and an optional track, group and campaign. Compose skips
 * everything when the student is null and otherwise builds the table. The name row is always
 * written, and each further row appears only when its value is not empty, so the table grows or
 * shrinks with the data available.
 */
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Shared.Components;

public class StudentPresentationComponent : PdfComponent
{
    /// <summary>
    /// Track, group and campaign may be left null by the constructor; ComposeTable checks each one
    /// with a null-conditional before use.
    /// </summary>
    private readonly CampaignModel _campaign;
    private readonly GroupModel _group;
    private readonly StudentModel _student;
    private readonly TrackModel _track;


    public StudentPresentationComponent(
        StudentModel student,
        TrackModel? track = default,
        GroupModel? group = default,
        CampaignModel? campaign = default)
    {
        _student = student;
        _track = track;
        _group = group;
        _campaign = campaign;
    }


    public override void Compose(IContainer container)
    {
        // Nothing is composed when no student is given, since ComposeTable dereferences _student.
        if (_student == null)
            return;

        container
            .ShowIf(_student != null)
            .Padding(5)
            .Table(ComposeTable);
    }

    private void ComposeTable(TableDescriptor table)
    {
        // The left column holds right-aligned bold labels and the right column holds the values;
        // both share the width equally.
        table
            .ColumnsDefinition(columns =>
            {
                columns.RelativeColumn();
                columns.RelativeColumn();
            });


        // Cells fill the two columns in order, so every row adds exactly one label and one value.
        // Adding a single cell on its own would shift all later labels into the value column.
        table
            .Cell()
            .AlignRight()
            .Text(Lang.Name + " : ")
            .SemiBold();

        // _student.Account must not be null, since the name and every account row below read it.
        table
            .Cell()
            .PaddingLeft(5)
            .Text(_student.Account.FullName);


        if (_student.Account.Number.NotEmpty())
        {
            table
                .Cell()
                .AlignRight()
                .Text(R.Identity_Number + " : ")
                .SemiBold();

            table
                .Cell()
                .PaddingLeft(5)
                .Text(_student.Account.Number);
        }

        if (_student.Account.DateOfBirth.NotEmpty())
        {
            table
                .Cell()
                .AlignRight()
                .Text(R.Birth_Day + " : ")
                .SemiBold();

            // Date and place are joined with the R.at_ resource between them; the place is
            // appended even when it is empty.
            table
                .Cell()
                .PaddingLeft(5)
                .Text(_student.Account.DateOfBirth.ToBirthDay() + R.at_ + _student.Account.PlaceOfBirth);
        }

        if (_student.Account.Address.NotEmpty())
        {
            table
                .Cell()
                .AlignRight()
                .Text(Lang.Address + " : ")
                .SemiBold();

            table
                .Cell()
                .PaddingLeft(5)
                .Text(_student.Account.Address.ToString());
        }

        if (_student.Number.NotEmpty())
        {
            table
                .Cell()
                .AlignRight()
                .Text(R.StudentNumber + " : ")
                .SemiBold();

            table
                .Cell()
                .PaddingLeft(5)
                .Text(_student.Number);
        }

        // When _track is null the comparison yields null rather than true, so the row is skipped;
        // the same holds for group and campaign below.
        if (_track?.Name.NotEmpty() == true)
        {
            table
                .Cell()
                .AlignRight()
                .Text(R.Branch + " : ")
                .SemiBold();

            table
                .Cell()
                .PaddingLeft(5)
                .Text(_track.Name);
        }


        if (_group?.Name.NotEmpty() == true)
        {
            table
                .Cell()
                .AlignRight()
                .Text(R.Level + " : ")
                .SemiBold();

            table
                .Cell()
                .PaddingLeft(5)
                .Text(_group.Name);
        }


        if (_campaign?.Name.NotEmpty() == true)
        {
            table
                .Cell()
                .AlignRight()
                .Text(Lang.Campaign + " : ")
                .SemiBold();

            table
                .Cell()
                .PaddingLeft(5)
                .Text(_campaign.Name);
        }
    }
}
