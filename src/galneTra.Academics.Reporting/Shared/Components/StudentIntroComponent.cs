/*
 * Renders a centred heading block for one student: an uppercase title over a bottom rule, an
 * optional subtitle, the full name, the birth date, the matricule number and an optional footer.
 * ShowIf hides the column when no student is given.
 */
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Academics.ViewModels.Resources;
using QuestPDF.Infrastructure;
using QuestPDF.Fluent;
using galneTra.Academics.ViewModels.Students;

namespace galneTra.Academics.Reporting.Shared.Components;

public class StudentIntroComponent(StudentModel student, string title, string subtitle = null, string footer = null) : PdfComponent
{
    private readonly string _footer = footer;
    private readonly StudentModel _student = student;
    private readonly string _subtitle = subtitle;
    private readonly string _title = title;

    public override void Compose(IContainer container) => container.ShowIf(_student != null).Column(column =>
    {
       // The column callback is still built when ShowIf hides it, so this return keeps the reads
       // of _student.Account below from running on a null student.
       if (_student == null)
       {
          return;
       }
       // Unlike the group heading, the title here is always drawn, with no emptiness check.
       column.Item().AlignCenter().BorderBottom(1).Padding(5).Text(_title.ToUpper()).FontColor(ColorForeground).FontSize(14).SemiBold();
       if (_subtitle.NotEmpty())
       {
          column.Item().AlignCenter().Padding(5).Text(_subtitle).FontSize(13).Medium();
       }
       column.Item().AlignCenter()
       .BorderColor(BorderColor)
       .Padding(5).Text(_student.Account.FullName).FontSize(13).Medium();
       // The birth date goes through ToShortDate, the same helper that formats the signing date.
       column.Item().AlignCenter()
       .Text($"{Lang.Birth_Date}: {_student.Account.DateOfBirth.ToShortDate()}")
       .FontSize(9);
       column.Item().AlignCenter()
       .Text($"{R.Matricule}: {_student.Number}")
       .FontSize(8);
       if (_footer.NotEmpty())
       {
          column.Item().AlignCenter().Text(_footer).FontSize(8);
       }
    });
}
