/*
 * Lays out student identity cards as a PDF with QuestPDF. Each student gets two pages of 243×153
 * pt: a front face and then a back face. Callers set up the builder through its fluent methods
 * before composition. WithStudents supplies a batch of students and photos matched by list index;
 * without a batch, the single Student from the base class is drawn with the photo given to
 * WithPhoto. Compose picks the mode and calls ComposeCardPages for each card, which hands the page
 * content to ComposeRecto and ComposeVerso; both use the shared dashed separator and the School
 * data held by the base builder.
 */
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Reports;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;

namespace galneTra.Academics.Reporting.Reports.IdentityCards.Models;

/// <summary>
/// Plantilla 02 — Diseño Clásico.
/// Cara frontal: logo + escuela + campaña + pista-grupo en fila superior, abajo foto, nombre, nacimiento, director y número.
/// Cara posterior: dirección, contacto y fecha de expiración.
/// Dimensiones: 243×153 pt.
/// </summary>
public class IdentityCardBuilderClassic
    : PdfBuilder<StudentModel, IIdentityCardBuilder>,
      IIdentityCardBuilder
{
    /// <summary>
    /// The options are written through the base SetOption as soon as the builder is created, so
    /// they are in place before any page is composed.
    /// </summary>
    public IdentityCardBuilderClassic(ExportSettings settings) : base(settings)
    {
        // Oculta el footer y el código QR para formato de carnet
        // y deshabilita el logo de la escuela para ganar espacio en la información
        SetOption("show_footer", false);
        SetOption("show_qrcode", false);
        SetOption("show_school_logo", false);
    }

    /// <summary>Nombre del documento.</summary>
    public override string Name => $"{R.Student_Identity_Card} - {Student?.Account?.FullName}";

    /// <summary>Modelo de plantilla.</summary>
    public override string ModelName => "Model 02";

    /// <summary>
    /// Photo for the single-student mode only; Compose ignores it once a non-empty student list is
    /// set.
    /// </summary>
    private byte[]?                   _studentPhoto;
    /// <summary>
    /// A non-empty list switches Compose into batch mode, and _studentPhotos is read by the same
    /// index as this list.
    /// </summary>
    private List<StudentModel>        _students = [];
    private List<byte[]>              _studentPhotos = [];

    // ── Constantes de diseño ─────────────────────────────────────────────────
    private const float  _cardWidth   = 243f;
    /// <summary>
    /// Both faces use this size with zero margin, so the bordered content fills the whole card.
    /// </summary>
    private const float  _cardHeight  = 153f;
    /// <summary>
    /// Background of the card badge on the front face.
    /// </summary>
    private const string _accentColor = "#2eb2ff"; 

    // ── Fluent API ────────────────────────────────────────────────────────────
    public IIdentityCardBuilder WithPhoto(byte[] photo)
    {
        // Keeps the reference and returns the builder so calls can be chained.
        _studentPhoto = photo;
        return this;
    }

    /// <summary>
    /// Stores both list references as given, without copying them. The two lists may differ in
    /// length: students beyond the last photo get an empty photo, and extra photos are never read.
    /// </summary>
    public IIdentityCardBuilder WithStudents(List<StudentModel> students, List<byte[]> photos)
    {
        _students = students;
        _studentPhotos = photos;
        return this;
    }

    /// <summary>
    /// Accepts a watermark only to satisfy the interface; the argument is discarded and the builder
    /// is returned for chaining.
    /// </summary>
    public IIdentityCardBuilder WithWatermark(string? watermark) => this;

    // ── Composición del documento ─────────────────────────────────────────────

    void IDocument.Compose(IDocumentContainer container)
    {
        // In batch mode, pages are added in list order, two per student. For example, 3 students
        // with 2 photos give 6 pages, and the third card receives an empty array, which
        // ComposeRecto draws as a grey placeholder. A null or empty list falls through to the
        // single-student branch.
        if (_students != null && _students.Count > 0)
        {
            for (int i = 0; i < _students.Count; i++)
            {
                var student = _students[i];
                var photo = i < _studentPhotos.Count ? _studentPhotos[i] : Array.Empty<byte>();
                ComposeCardPages(container, student, photo);
            }
        }
        else
        {
            // _studentPhoto may still be null here if WithPhoto was never called; ComposeRecto
            // treats null and empty photos the same way.
            ComposeCardPages(container, Student, _studentPhoto);
        }
    }

    /// <summary>
    /// Adds the front page and then the back page, so each student's two faces come out as
    /// consecutive pages.
    /// </summary>
    private void ComposeCardPages(IDocumentContainer container, StudentModel student, byte[]? photo)
    {
        // ── Página 1: Cara frontal ──
        container.Page(page =>
        {
            page.Size(_cardWidth, _cardHeight);
            page.Margin(0);
            // The font comes from the base builder's _fontFamily, so both faces use the same
            // typeface.
            page.DefaultTextStyle(x => x.FontFamily(_fontFamily));

            page.Content().Element(c => ComposeRecto(c, student, photo));
        });

        // ── Página 2: Cara posterior ──
        container.Page(page =>
        {
            page.Size(_cardWidth, _cardHeight);
            page.Margin(0);
            page.DefaultTextStyle(x => x.FontFamily(_fontFamily));

            page.Content().Element(c => ComposeVerso(c, student));
        });
    }

    // ── Línea discontinua reutilizable ───────────────────────────────────────
    private static void ComposeDashedLine(IContainer container)
    {
        // Draws a 4 pt thick horizontal line, dashed as 1.2 pt drawn and 1.2 pt gap.
        container
            .LineHorizontal(4)
            .LineColor(Colors.Black)
            .LineDashPattern(new[] { 1.2f, 1.2f });
    }

    // ── Cara frontal ─────────────────────────────────────────────────────────
    // Filas:
    //  (auto)  — logo (izquierda) | escuela + campaña + pista-grupo (derecha)
    //  (1)     — foto izquierda | nombre / nacimiento / director (derecha), número debajo
    private void ComposeRecto(IContainer container, StudentModel student, byte[]? photo)
    {
        // The front face is a single column: an auto-height header row, a dashed separator, the
        // badge, and a bottom block that takes up the remaining height.
        container
            .Border(0.5f)
            .BorderColor(Colors.Grey.Lighten2)
            .Column(col =>
        {
            // ── Fila 1: encabezado compacto ──
            col.Item().Row(row =>
            {
                // The logo is drawn only when it has bytes. FitArea scales it to fit inside a box
                // of at most 108×45 pt.
                if (SchoolLogo != null && SchoolLogo.Length > 0)
                {
                     row.AutoItem()
                        .MaxWidth(108)
                        .MaxHeight(45)
                        .Image(SchoolLogo)
                        .FitArea();
                }

                // This empty relative item takes up the free width, so the school column stays on
                // the right edge whether or not a logo is present.
                row.RelativeItem(); 

                row.AutoItem()
                    .PaddingRight(8)
                    .PaddingTop(8)
                    .AlignRight()
                    .Column(campCol =>
                {
                    campCol.Item()
                        .Text(School?.Organization?.Name)
                        .Bold()
                        .FontSize(7.5f);

                    campCol.Item()
                        .Text(student.Academics?.Campaign)
                        .SemiBold()
                        .FontSize(7f);

                    // The track line is added only when Track is non-empty. Group is joined after
                    // a hyphen, so Track "A" with Group "2" prints "A-2".
                    if (student.Academics?.Track.NotEmpty() == true)
                    {
                        campCol.Item()
                            .PaddingTop(1)
                            .Text($"{student.Academics.Track}-{student.Academics.Group}")
                            .SemiBold()
                            .FontSize(5.5f)
                            .FontColor(Colors.Grey.Darken1);
                    }
                });
            });

            // Línea discontinua separadora — debajo de la fila 1
            col.Item()
               .PaddingVertical(2)
               .Element(ComposeDashedLine);

            // Botón CARD alineado a la derecha
            col.Item()
                .PaddingTop(2)
                .PaddingRight(6)
                .AlignRight()
                .Container()
                .Background(_accentColor)
                .PaddingVertical(4)
                .PaddingHorizontal(10)
                .Text(R.STUDENT_CARD)
                .FontColor(Colors.White)
                .FontSize(8)
                .SemiBold();

            // ── Fila 2: contenido (crecer para abajo y llenar el resto de la tarjeta) ──
            col.Item().ExtendVertical().AlignBottom().PaddingBottom(2).PaddingHorizontal(8).Column(bottom =>
            {
                // The photo row has a fixed height of 63 pt, and the photo column is also 63 pt
                // wide, so the photo slot is square.
                bottom.Item()
                    .Height(63)
                    .Row(row =>
                    {
                        // Columna izquierda — foto
                        if (photo != null && photo.Length > 0)
                        {
                            // FitArea scales the photo inside the 63×63 slot.
                            row.AutoItem()
                               .Width(63)
                               .Image(photo)
                               .FitArea();
                        }
                        else
                        {
                            // Without a photo, a grey block of the same width keeps the name
                            // column in the same position.
                            row.AutoItem()
                               .Width(63)
                               .Background(Colors.Grey.Lighten3);
                        }

                        // Columna derecha — nombre, nacimiento y director
                        row.RelativeItem()
                           .PaddingLeft(8)
                           .Column(infoCol =>
                        {
                            // Nombre
                            infoCol.Item()
                                .Text(student.Account?.FullName)
                                .Bold()
                                .FontSize(12)
                                .ClampLines(2, "…");

                            // Fecha y lugar de nacimiento (agrupados y centrados verticalmente)
                            infoCol.Item()
                                .ExtendVertical()
                                .AlignCenter()
                                .Row(infoRow =>
                                {
                                    // The second format argument is an empty string when the place
                                    // of birth is empty or no account is available, because ??
                                    // true sends that case to the empty branch; otherwise it is
                                    // the R.at__0_ phrase filled with the place.
                                    infoRow.RelativeItem()
                                        .AlignCenter()
                                        .MaxWidth(86)
                                        .Text(string.Format(R.Born_on__0___1_, student.Account?.DateOfBirth.ToShortDate(), 
                                            ((AccountUpdateForm?)student.Account)?.PlaceOfBirth.IsEmpty() ?? true ? string.Empty : string.Format(R.at__0_, ((AccountUpdateForm?)student.Account)?.PlaceOfBirth)))
                                        .Bold()
                                        .FontSize(6)
                                        .FontColor(Colors.Grey.Darken1);

                                    // The director block is capped at 56 pt wide and sits in the
                                    // bottom-right corner of the middle area.
                                    infoRow.AutoItem()
                                        .AlignRight()
                                        .AlignBottom()
                                        .MaxWidth(56)
                                        .Column(campCol =>
                                        {
                                            campCol.Item()
                                                .AlignRight()
                                                .Text(R.The_Director)
                                                .Bold()
                                                .FontSize(9)
                                                .FontColor(Colors.Grey.Darken1);

                                            // The principal's name is optional: with any link in
                                            // the chain missing, only the director label is shown.
                                            var presidentName = School?.Organization?.Principal?.Account?.FullName;
                                            if (presidentName.NotEmpty())
                                            {
                                                campCol.Item()
                                                    .AlignRight()
                                                    .Text(presidentName)
                                                    .Bold()
                                                    .FontSize(8)
                                                    .FontColor(Colors.Grey.Darken1);
                                            }
                                        });
                                });
                        });
                    });

                // Número de carnet
                bottom.Item()
                    .PaddingTop(1)
                    .Row(numRow =>
                    {
                        // The 63 pt column matches the photo width, so the number sits directly
                        // under the photo, and the relative item after it takes up the rest of the
                        // row.
                        numRow.ConstantItem(63)
                           .AlignTop()
                           .Text("№ " + student.Number)
                           .Medium()
                           .FontSize(5);
                        numRow.RelativeItem(); // Relleno (Spacer)
                    });
            });
        });
    }

    // ── Cara posterior ────────────────────────────────────────────────────────
    private void ComposeVerso(IContainer container, StudentModel student)
    {
        // The back face has the same border as the front. Its content is arranged as a padded info
        // block at the top and a band pushed to the bottom.
        container
            .Border(0.5f)
            .BorderColor(Colors.Grey.Lighten2)
            .Column(col =>
        {
            // ── Fila 3: Dirección y Contacto arriba ──
            col.Item().Padding(8).Column(info =>
            {
                // Etiqueta Dirección
                info.Item()
                    .Text(Lang.Address.ToUpper())
                    .FontSize(4.5f)
                    .FontColor(Colors.Grey.Darken1);

                // Valor de Dirección
                var address = $"{School?.Organization?.Address?.Street}, {School?.Organization?.Address?.City}, {School?.Organization?.Address?.Country}";
                // The address is built from street, city and country joined with commas. A missing
                // part still keeps its comma, so an empty street with city "Lima" and country
                // "Peru" prints ", Lima, Peru".
                info.Item().PaddingTop(2).Background(Colors.Grey.Lighten3).Padding(4).AlignCenter().Text(address).FontSize(5);

                // Etiqueta Contacto
                info.Item().PaddingTop(8);
                // The label and its value are stacked in the same way as the address above, after
                // an 8 pt spacer item.
                info.Item()
                    .Text(R.EMERGENCY_CONTACT_NUMBER_)
                    .FontSize(4.5f)
                    .FontColor(Colors.Grey.Darken1);

                // Valor de Contacto
                info.Item().PaddingTop(2).Background(Colors.Grey.Lighten3).Padding(4).AlignCenter().Text(School?.Organization?.Address?.Phone).FontSize(6);
            });

            // ── Fila 4: Rectángulo negro al fondo de todo el ancho ──
            col.Item().ExtendVertical().AlignBottom().Column(bottom =>
            {
                // ExtendVertical with AlignBottom keeps the dashed line and the black band
                // together at the bottom edge, however short the info block is.
                bottom.Item()
                   .Element(ComposeDashedLine);

                // The expiry date is formatted as "MMM yyyy". When Academics is null, the whole
                // argument is null and string.Format leaves the placeholder empty.
                bottom.Item().Background(Colors.Black).Padding(6).Row(row =>
                {
                    // ── Información de expiración a la izquierda ──
                    row.RelativeItem().AlignBottom().Container().Text(string.Format(R.Card_expiration_date___0_, student.Academics?.ExpiryDate.ToString("MMM yyyy")))
                       .FontSize(5)
                       .Medium()
                       .FontColor(Colors.White);

                    // ── Logo de la escuela a la derecha del rectángulo ──
                    if (SchoolLogo != null && SchoolLogo.Length > 0)
                    {
                            // The logo is drawn again inside the band, capped at 40 pt high and
                            // aligned to the bottom right, but only when it has bytes.
                            row.AutoItem()
                               .AlignBottom()
                               .AlignRight()
                               .MaxHeight(40)
                               .Image(SchoolLogo)
                               .FitArea();
                    }
                });
            });
        });
    }

    // Los métodos protegidos son requeridos por PdfBuilder pero no se usan en esta plantilla.
    private protected override void ComposeHeader(IContainer container) { }
    private protected override void ComposeBody(IContainer container) { }
    private protected override void ComposeFooter(IContainer container) { }
}
