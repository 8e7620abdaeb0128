/*
 * Lays out student identity cards as a PDF with QuestPDF: each student gets two card-sized pages,
 * a front with names, numbers, a QR code, logo, photo and a skyline footer, then a back with the
 * school address, phone and an expiry banner. Callers hand in the students and a parallel list of
 * photo bytes through WithStudents; Compose then walks the students by index and pairs each with
 * the photo at the same position. The QR image is generated per student from the business app link
 * and the student number, while the skyline image is read once from an embedded resource and
 * shared by every instance. The base class's header, body and footer hooks stay empty because
 * pages are built directly in Compose.
 */
using System.Reflection;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Settings;
using QRCoder;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Reports.IdentityCards.Models
{
    /// <summary>
    /// Acts as both the fluent builder (returning itself from each With method) and the QuestPDF
    /// document whose Compose produces the pages.
    /// </summary>
    public class IdentityCardBuilderEu
        : PdfBuilder<StudentModel, IIdentityCardBuilder>,
            IDocument,
            IIdentityCardBuilder
    {
        // ID-1 card size in points (landscape)
        private const float _cardWidth = 243f;
        /// <summary>
        /// 243 by 153 points matches the ID-1 card format (85.6 mm by 54 mm at 72 points per inch),
        /// so the page is exactly one card.
        /// </summary>
        private const float _cardHeight = 153f;

        // Banner colors
        private const string _accentColor = "#E87722"; // orange accent
        /// <summary>
        /// The three front bands stack as 24 + 84 + 44 = 152 points, fitting within the 153-point
        /// card height.
        /// </summary>
        private const float _headerHeight = 24f;
        private const float _footerHeight = 44f;
        private const float _bodyHeight = 84f;

        // Element sizes
        private const float _logoHeight = 24f;
        /// <summary>
        /// The left column of the body is filled by logo, gap and QR code: 24 + 8 + 52 = 84 points,
        /// exactly the body band height.
        /// </summary>
        private const float _qrSize = 52f;
        private const float _leftGap = 8f;

        /// <summary>
        /// Starts as an empty list, so Compose produces no pages until WithStudents is called.
        /// </summary>
        private List<StudentModel> _students = [];
        
        /// <summary>
        /// Matched to _students by position: photo i belongs to student i; a shorter list leaves
        /// the later students without a photo.
        /// </summary>
        private List<byte[]> _studentPhotos = [];
        /// <summary>
        /// Static and lazy, so the embedded skyline image is loaded on first use and then reused by
        /// every card and every builder instance.
        /// </summary>
        private static readonly Lazy<byte[]> _skylinePng = new(() =>
        {
            var asm = Assembly.GetExecutingAssembly();
            // Manifest resource names are the assembly name followed by the folder path with dots,
            // so the image must be embedded under Assets/Icons with this exact file name.
            var resourceName = asm.GetName().Name + ".Assets.Icons.rome-skyline.png";

            using var stream = asm.GetManifestResourceStream(resourceName);
            // A missing resource yields an empty array rather than an exception; the footer then
            // keeps an empty slot where the skyline would be.
            if (stream == null)
                return [];
            using var ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        });
        #region Constructor

        public IdentityCardBuilderEu(BusinessSetting businessSetting, ExportSettings settings)
            : base(settings)
        {
            // The stored setting supplies AppLink, which is combined with each student number to
            // form the QR code text on the front.
            _businessSetting = businessSetting;
            SetOption("show_footer", false);
            SetOption("show_qrcode", false);
            SetOption("show_school_logo", false);
        }

        #endregion Constructor

        #region Public API

        /// <summary>
        /// Null-conditional access means the name ends with an empty part when no student or
        /// account is set, instead of throwing.
        /// </summary>
        public override string Name => $"{R.Student_Identity_Card} - {Student?.Account?.FullName}";

        public override string ModelName => "Model 01";

        /// <summary>
        /// Keeps the given list references as they are and returns this so calls can be chained
        /// before the document is generated.
        /// </summary>
        public IIdentityCardBuilder WithStudents(List<StudentModel> students, List<byte[]> photos)
        {
            _students = students;
            _studentPhotos = photos;
            return this;
        }

        public IIdentityCardBuilder WithWatermark(string watermark)
        {
            return this;
        }
        #endregion Public API

        #region PdfBuilder Overrides

        /// <summary>
        /// Explicit implementation of QuestPDF's entry point; with a null or empty student list it
        /// adds no pages at all.
        /// </summary>
        void IDocument.Compose(IDocumentContainer container)
        {
            if (_students is null || _students.Count == 0)
                return;

            for (var i = 0; i < _students.Count; i++)
            {
                var student = _students[i];
                // Falls back to an empty array when photos run out; for 3 students and 2 photos,
                // the third card shows the grey placeholder box instead of a picture.
                var photo = i < _studentPhotos.Count ? _studentPhotos[i] : [];
                ComposeCardPages(container, student, photo);
            }
        }

        #endregion PdfBuilder Overrides

        #region Card Composition

        /// <summary>
        /// Adds the front page and then the back page for one student, so N students give 2N pages
        /// in alternating front/back order, ready for duplex printing.
        /// </summary>
        private void ComposeCardPages(
            IDocumentContainer container,
            StudentModel student,
            byte[] photo
        )
        {
            // Page 1: Recto
            container.Page(page =>
            {
                // Zero margin lets the rounded border and bands use the full card area; any margin
                // would shrink the 243 by 153 layout and could break the fixed band heights.
                page.Size(_cardWidth, _cardHeight, Unit.Point);
                page.Margin(0);
                page.DefaultTextStyle(x => x.FontFamily(_fontFamily));
                page.Content()
                    .Element(c => ComposeRecto(c, student, photo));
            });

            // Page 2: Verso
            container.Page(page =>
            {
                page.Size(_cardWidth, _cardHeight, Unit.Point);
                page.Margin(0);
                page.DefaultTextStyle(x => x.FontFamily(_fontFamily));
                // The back does not need the photo, so only the student is passed.
                page.Content().Element(c => ComposeVerso(c, student));
            });
        }

        // ── QR code generation helper ────────────────────
        static byte[] GenerateQrCode(string text)
        {
            if (text.IsEmpty())
                return [];
            using var qrGenerator = new QRCodeGenerator();
            using var qrData = qrGenerator.CreateQrCode(
                text,
                QRCodeGenerator.ECCLevel.M
            );
            using var qrCode = new PngByteQRCode(qrData);
            return qrCode.GetGraphic(20, drawQuietZones: true);
        }

        /// <summary>
        /// Builds the front as a column of three fixed-height bands (header, body, footer); the
        /// body row splits into a 66-point logo/QR column, a flexible text column and a 58-point
        /// photo column.
        /// </summary>
        private void ComposeRecto(
            IContainer container,
            StudentModel student,
            byte[] photo
        )
        {
            container
                .CornerRadius(5)
                .Border(0.5f)
                .BorderColor(Colors.Grey.Lighten2)
                .Background(Colors.White)
                .Column(card =>
                {
                    // ── HEADER: "STUDENT CARD" / Campaign ──────────
                    card.Item()
                        .Height(_headerHeight)
                        .PaddingHorizontal(10)
                        .PaddingTop(5)
                        .Row(header =>
                        {
                            // The title takes the remaining width while the campaign sits in an
                            // auto-sized item, so a long campaign label pushes the title narrower
                            // rather than wrapping.
                            header
                                .RelativeItem()
                                .AlignLeft()
                                .AlignBottom()
                                .Text(R.STUDENT_CARD)
                                .FontSize(12)
                                .Black()
                                .FontColor(Colors.Black);

                            header
                                .AutoItem()
                                .AlignRight()
                                .AlignBottom()
                                .Column(camp =>
                                {
                                    // A null Academics gives null text, leaving the campaign slot
                                    // blank.
                                    camp.Item()
                                        .AlignRight()
                                        .Text(student.Academics?.Campaign)
                                        .FontSize(10)
                                        .SemiBold()
                                        .FontColor(Colors.Black);
                                });
                        });

                    // ── BODY ──────────────────────────────────────────────
                    card.Item()
                        .Height(_bodyHeight)
                        .PaddingHorizontal(8)
                        .Row(body =>
                        {
                            // Logo column ─────────────────────
                            body.ConstantItem(66)
                                .Column(left =>
                                {
                                    // When there is no logo, an empty item of the same height is
                                    // added so the QR code below stays at the same vertical
                                    // position.
                                    if (
                                        SchoolLogo is { Length: > 0 } logoBytes
                                    )
                                        left.Item()
                                            .Height(_logoHeight)
                                            .AlignLeft()
                                            .Image(SchoolLogo)
                                            .FitArea();
                                    else
                                        left.Item().Height(_logoHeight);

                                    // Fixed spacer separating the logo from the QR code; part of
                                    // the 84-point total of the column.
                                    left.Item().Height(_leftGap);

                                    // QR Code (bottom of left column) ─────
                                    var qrBytes = GenerateQrCode(
                                        $"{_businessSetting.AppLink}/{student.Number}"
                                    );
                                    // Empty bytes are possible only when the QR text is empty; a
                                    // same-height spacer then keeps the column height consistent.
                                    if (qrBytes is { Length: > 0 })
                                    {
                                        left.Item()
                                            .Height(_qrSize)
                                            .Width(_qrSize)
                                            .AlignLeft()
                                            .Image(qrBytes)
                                            .FitArea();
                                    }
                                    else
                                    {
                                        left.Item().Height(_qrSize);
                                    }
                                });

                            // Photo & text column ───────────────────
                            body.RelativeItem()
                                .PaddingHorizontal(4)
                                .AlignMiddle()
                                .Column(center =>
                                {
                                    // Last name is uppercased with the current culture; a missing
                                    // account or last name leaves the line empty.
                                    center
                                        .Item()
                                        .AlignRight()
                                        .Text(student.Account?.LastName?.ToUpper())
                                        .FontSize(13f)
                                        .FontColor(Colors.Black)
                                        .Bold();

                                    center
                                        .Item()
                                        .AlignRight()
                                        .Text(student.Account?.FirstName)
                                        .FontSize(11f)
                                        .FontColor(Colors.Black)
                                        .SemiBold();

                                    // An empty padded item acts as vertical spacing between the
                                    // names and the number rows.
                                    center.Item().PaddingTop(6);

                                    center
                                        .Item()
                                        .Row(idRow =>
                                        {
                                            // The label and value share the row in two equal
                                            // halves, both right-aligned, so the value lines up
                                            // against the right edge of the text column.
                                            idRow
                                                .RelativeItem()
                                                .AlignRight()
                                                .PaddingRight(6)
                                                .Text(R.NumberSymbol)
                                                .FontSize(6.5f)
                                                .FontColor(Colors.Black)
                                                .SemiBold();
                                            idRow
                                                .RelativeItem()
                                                .AlignRight()
                                                .Text(student.Number)
                                                .FontSize(6.5f)
                                                .FontColor(Colors.Black)
                                                .Bold();
                                        });
                                    // The national identity row is added only when a value exists,
                                    // so cards without one simply have one row less.
                                    var nationalId = student.Account?.Biometric?.NationalIdNumber;
                                    if (nationalId.NotEmpty())
                                        center
                                            .Item()
                                            .PaddingTop(2)
                                            .Row(idRow =>
                                            {
                                                idRow
                                                    .RelativeItem()
                                                    .AlignRight()
                                                    .PaddingRight(6)
                                                    .Text(Lang.Identity_Number)
                                                    .FontSize(6.5f)
                                                    .FontColor(Colors.Black)
                                                    .Bold();
                                                idRow
                                                    .RelativeItem()
                                                    .Text(nationalId)
                                                    .FontSize(6.5f)
                                                    .FontColor(Colors.Black)
                                                    .Bold();
                                            });
                                });

                            // MaxHeight caps a tall photo to the body band. The photo is drawn
                            // with FitArea, so its aspect ratio is kept within the 58pt width and the band height.
                            body.ConstantItem(58)
                                .AlignTop()
                                .MaxHeight(_bodyHeight)
                                .PaddingTop(10)
                                .Element(photoBox =>
                                {
                                    // With a photo, the image is drawn inside the rounded border;
                                    // without one, a grey rounded box with the same border marks
                                    // the photo area.
                                    if (photo is { Length: > 0 })
                                        photoBox
                                            .CornerRadius(5)
                                            .Border(0.5f)
                                            .BorderColor(Colors.Grey.Lighten1)
                                            .Image(photo)
                                            .FitArea();
                                    else
                                        photoBox
                                            .CornerRadius(5)
                                            .Background(Colors.Grey.Lighten3)
                                            .Border(0.5f)
                                            .BorderColor(Colors.Grey.Lighten1);
                                });
                        });

                    // ── FOOTER: Skyline + school name ───────
                    card.Item()
                        .Height(_footerHeight)
                        .Row(footer =>
                        {
                            // Skyline (3/5 width)
                            var skylineBytes = _skylinePng.Value;
                            // Image only when the resource was loaded; otherwise the else branch
                            // adds an empty item.
                            if (skylineBytes is { Length: > 0 })
                            {
                                footer
                                    .RelativeItem(3)
                                    .AlignBottom()
                                    .PaddingLeft(4)
                                    .Image(skylineBytes)
                                    .FitWidth();
                            }
                            else
                            {
                                // An empty weight-3 item preserves the 3:2 split, so the school
                                // name stays in the same place with or without the skyline.
                                footer.RelativeItem(3);
                            }

                            // School name between accent lines (2/5 width)
                            footer
                                .RelativeItem(2)
                                .AlignBottom()
                                .AlignRight()
                                .PaddingRight(10)
                                .MaxWidth(50)
                                .Column(orgCol =>
                                {
                                   // Two 20-point accent lines above and below frame the school
                                   // name inside a column capped at 50 points wide.
                                   orgCol.Item().AlignRight().Width(20).LineHorizontal(1).LineColor(_accentColor);
                                    orgCol
                                        .Item()
                                        .AlignRight()
                                        .PaddingVertical(3)
                                        .Text(School?.Organization?.Name)
                                        .FontSize(7)
                                        .SemiBold()
                                        .FontColor(Colors.Black);
                                    orgCol.Item().AlignRight().Width(20).LineHorizontal(1).LineColor(_accentColor);
                                });
                        });
                });
        }

        /// <summary>
        /// Builds the back: a padded block with labelled address and phone fields at the top, and
        /// an accent line plus a dark expiry banner pushed to the bottom.
        /// </summary>
        private void ComposeVerso(IContainer container, StudentModel student)
        {
            container
                .CornerRadius(5)
                .Border(0.5f)
                .BorderColor(Colors.Grey.Lighten2)
                .Background(Colors.White)
                .Column(col =>
                {
                    col.Item()
                        .Padding(10)
                        .Column(info =>
                        {
                            // Address
                            info.Item()
                                .Text(Lang.Address.ToUpper())
                                .FontSize(5f)
                                .FontColor(Colors.Grey.Darken1);

                            // Each address part is read null-safely and joined with commas, so a
                            // missing part leaves an empty segment, for example a null street with
                            // city and country gives ", City, Country".
                            string? address =
                                $"{School?.Organization?.Address?.Street}, {School?.Organization?.Address?.City}, {School?.Organization?.Address?.Country}";
                            info.Item()
                                .PaddingTop(2)
                                .Background(Colors.Grey.Lighten3)
                                .Padding(4)
                                .AlignCenter()
                                .Text(address)
                                .FontSize(5.5f);

                            // Emergency contact
                            info.Item()
                                .PaddingTop(8);
                            // The emergency phone shown is the school organization's address
                            // phone, not a per-student contact.
                            info.Item()
                                .Text(R.EMERGENCY_CONTACT_NUMBER_)
                                .FontSize(5f)
                                .FontColor(Colors.Grey.Darken1);

                            info.Item()
                                .PaddingTop(2)
                                .Background(Colors.Grey.Lighten3)
                                .Padding(4)
                                .AlignCenter()
                                .Text(School?.Organization?.Address?.Phone)
                                .FontSize(6f);
                        });

                    // ExtendVertical makes this item take all remaining height, and AlignBottom
                    // then pins the accent line and banner to the bottom edge of the card.
                    col.Item()
                        .ExtendVertical()
                        .AlignBottom()
                        .Column(bottom =>
                        {
                            // Accent line
                            bottom
                                .Item()
                                .LineHorizontal(1.5f)
                                .LineColor(_accentColor);

                            // Campaign expiry banner
                            bottom
                                .Item()
                                .Background(Colors.Grey.Darken3)
                                .PaddingVertical(6)
                                .PaddingHorizontal(10)
                                .Row(row =>
                                {
                                    // The expiry date is shown as abbreviated month and four-digit
                                    // year in the current culture; a null Academics passes null to
                                    // string.Format, which renders that placeholder as empty.
                                    row.RelativeItem()
                                        .AlignMiddle()
                                        .Text(
                                            string.Format(
                                                R.Card_expiration_date___0_,
                                                student.Academics?.ExpiryDate.ToString(
                                                    "MMM yyyy"
                                                )
                                            )
                                        )
                                        .FontSize(5f)
                                        .FontColor(Colors.White)
                                        .SemiBold();
                                    // The school logo repeats on the back at the right of the
                                    // banner, limited to 30 points high, and is omitted when there
                                    // are no logo bytes.
                                    if (SchoolLogo is { Length: > 0 } logoBytes)
                                        row.AutoItem()
                                            .AlignRight()
                                            .AlignMiddle()
                                            .MaxHeight(30)
                                            .Image(SchoolLogo)
                                            .FitArea();
                                });
                        });
                });
        }

        #endregion Card Composition

        #region PdfBuilder Abstract Overrides (no-op)

        /// <summary>
        /// Left empty because all content is placed in Compose; putting content here would not
        /// appear on the card pages.
        /// </summary>
        private protected override void ComposeHeader(IContainer container) { }

        private protected override void ComposeBody(IContainer container) { }

        private protected override void ComposeFooter(IContainer container) { }

        #endregion PdfBuilder Abstract Overrides (no-op)
    }
}
