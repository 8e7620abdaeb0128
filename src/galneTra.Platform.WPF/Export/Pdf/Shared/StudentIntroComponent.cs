/*
 * Renders a centred title block for one student. The title appears in upper case above a bottom
 * rule, then an optional subtitle, the student's full name, the birth date, and the student number
 * labelled with values from Lang, then an optional footer. The subtitle and footer appear only
 * when NotEmpty holds for them.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Students;

using QuestPDF.Fluent;
using QuestPDF.Infrastructure;

using static galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

public class StudentIntroComponent : PdfComponent
{
    #region Attributes
    private readonly string _footer;
    private readonly StudentModel _student;
    private readonly string _title;
    private readonly string _subtitle;
    #endregion
    
    #region Constructors
    public StudentIntroComponent(StudentModel student, string title, string subtitle = default, string footer = default)
    {
        _student = student;
        _title = title;
        _subtitle = subtitle;
        _footer = footer;
    }
    #endregion
    
    #region Override Methods
    public override void Compose(IContainer container)
    {
        // ShowIf keeps the column off the page when no student was given. The constructor itself
        // accepts a null student without checking.
        container.ShowIf(_student != null).Column(column =>
        {
            if (_student == null)
            {
                return;
            }

            column.Item().AlignCenter().BorderBottom(1).Padding(5).Text( _title.ToUpper()).FontColor(ColorForeground).FontSize(14).SemiBold();

            if (_subtitle.NotEmpty())
            {
                column.Item().AlignCenter().Padding(5).Text( _subtitle).FontSize(13).Medium();
            }
            
            column.Item().AlignCenter().BorderColor(BorderColor).Padding(5).Text( _student.Account.FullName).FontSize(13).Medium();
            // Birth_Date and Matricule are label values from the statically imported Lang. The
            // date goes through ToShortDate, as in the signature box.
            column.Item().AlignCenter().Text( $"{Birth_Date}: {_student.Account.DateOfBirth.ToShortDate()}").FontSize(9);
            column.Item().AlignCenter().Text( $"{Matricule}: {_student.Number}").FontSize(8);
            if (_footer.NotEmpty())
            {
                column.Item().AlignCenter().Text( _footer).FontSize(8);
            }
        });
    }
    #endregion
}
