/*
 * Lays out student identity cards into an A4 PDF and saves it, or returns each card image in turn.
 * A caller first adds students, the school, the watermark, the title and the progress sink through
 * the chained With methods, then calls Export or ExportPngStreams. Cards are held in _students
 * with only their student set. The school and watermark are attached only when a card is drawn, so
 * they must be set before exporting. Export builds every page, one after another, through
 * GeneratePdf and PrintPage, then asks where to save.
 */
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Extensions;
using galneTra.Platform.ViewModels.Schools;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Logging;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Lang = galneTra.Platform.Geo.Standard.Lang;

namespace galneTra.Platform.WPF.Export.Pdf.Students;

public class StudentIdentityCardBuilder
{
    private PdfDocument _pdf;
    private IProgress<StudentModel> _progress;
    private SchoolModel _school;
    private string _title;
    private string _watermark;
    /// <summary>
    /// Each page holds five cards, each shown as a front and back pair side by side.
    /// </summary>
    private const int _modelsPerPage = 5;
    private readonly IFactory<StudentIdentityCard> _printStudentCardFactory;
    private readonly Settings _settings;
    private readonly List<StudentIdentityCard> _students = new();

    public StudentIdentityCardBuilder(IFactory<StudentIdentityCard> printStudentCardFactory,
        Settings settings)
    {
        _printStudentCardFactory = printStudentCardFactory;
        _settings = settings;
    }

    /// <summary>
    /// Refuses a student with no photo by throwing, so no card is ever queued without one.
    /// </summary>
    public StudentIdentityCardBuilder With(StudentModel student)
    {
        if (student.Account.PhotoId == null)
            throw new Error(string.Format(Lang.No_photo_found_for__0___please_add_a_photo_first, student.Account.FullName));
        _students.Add(_printStudentCardFactory.New().With(student));
        return this;
    }

    /// <summary>
    /// Checks each student as it is reached. If one has no photo, the students before it stay
    /// queued when the exception is thrown.
    /// </summary>
    public StudentIdentityCardBuilder With(List<StudentModel> students)
    {
        foreach (var student in students)
        {
            if (student.Account?.PhotoId == null)
                throw new Error(string.Format(Lang.No_photo_found_for__0___please_add_a_photo_first, student.Account?.FullName));
            _students.Add(_printStudentCardFactory.New().With(student));
        }
        return this;
    }

    public StudentIdentityCardBuilder With(SchoolModel school)
    {
        if (school.LogoId == null)
            throw new Error(Lang.No_logo_found_for__0___please_add_a_logo_from_settings_first, school.Name);
        _school = school;
        return this;
    }

    public StudentIdentityCardBuilder WithWatermark(string watermark)
    {
        _watermark = watermark;
        return this;
    }

    public StudentIdentityCardBuilder WithTitle(string title)
    {
        _title = title;
        return this;
    }

    public StudentIdentityCardBuilder With(IProgress<StudentModel> progress)
    {
        _progress = progress;
        return this;
    }

    /// <summary>
    /// Starts a new document on every call. Pages are awaited one at a time, so they are added in
    /// student order. For example, 11 cards give Ceiling(11 / 5.0) = 3 pages, taking cards 0–4, 5–9
    /// and 10.
    /// </summary>
    private async Task GeneratePdf()
    {
        _pdf = new();
        var pageCount = Math.Ceiling(_students.Count / (double)_modelsPerPage);
        for (var i = 0; i < pageCount; i++)
        {
            await PrintPage(_students.Skip(i * _modelsPerPage)
                .Take(_modelsPerPage)
                .ToList());
        }
    }

    private Task PrintPage(List<StudentIdentityCard> cards)
    {
        return Task.Run(async () =>
        {
            var page = _pdf.AddPage();
            page.Size = PdfSharp.PageSize.A4;
            using var graphic = XGraphics.FromPdfPage(page);
            // margin is the top edge of the current card row, in points. It starts at 12.
            var margin = 12;
            // Each card receives the school and watermark here, at draw time.
            foreach (var item in cards.Select(e => e.With(_school).With(_watermark)))
            {
                try
                {
                    // Progress is reported before a card is drawn, so a failing card is still the
                    // last one reported.
                    _progress?.Report(item.Student);
                    var rectoBytes = await item.GenerateR(450, 284);
                    var rectoStream = new MemoryStream(rectoBytes);
                    var recto = XImage.FromStream(rectoStream);
                    recto.Interpolate = false;
                    // The front goes on the left at x = 19 points. The card is 3.375 × 2.125 in,
                    // which is 243 × 153 points at 72 points per inch.
                    graphic.DrawImage(recto,
                        new Rectangle(new(19, margin),
                            new((int)XUnit.FromInch(3.375)
                                    .Point,
                                (int)XUnit.FromInch(2.125)
                                    .Point)));

                    var versoBytes = await item.GenerateV(450, 284);
                    var versoStream = new MemoryStream(versoBytes);
                    var verso = XImage.FromStream(versoStream);
                    verso.Interpolate = false;
                    // The back is placed 19 points from the right edge. On an A4 page 595 points
                    // wide, that puts it at x = 595 - 243 - 19 = 333.
                    graphic.DrawImage(verso,
                        new Rectangle(
                            new((int)((double)page.Width - (int)XUnit.FromInch(3.375)
                                    .Point - 19d),
                                margin),
                            new((int)XUnit.FromInch(3.375)
                                    .Point,
                                (int)XUnit.FromInch(2.125)
                                    .Point)));
                }
                catch (Exception e)
                {
                    Loggy.Log(e);
                    // The exception is logged and then rethrown, so one failing card stops the
                    // whole export.
                    throw;
                }
                // Moves down one card height plus a 12-point gap. The rows start at y = 12, 177,
                // 342, 507 and 672, and the fifth ends at 825, inside A4's 842-point height.
                margin += (int)XUnit.FromInch(2.125)
                              .Point + 12;
            }
            using var bitmap = new Bitmap((int)page.Width.Point, (int)page.Height.Point, graphic.Graphics);
            using var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
        });
    }

    public async Task Export()
    {
        await GeneratePdf();

        string path;

        // In development mode the file is always written to Downloads/Model.pdf with no dialog.
        // Otherwise the school name and title, cleaned for use as a file name, are suggested.
        if (SettingBase.IsDev)
            path = KnownFolders.Downloads.AbsolutePath + "/Model.pdf";
        else
        {
            var dialog = new SaveFileDialog
            {
                Title = Lang.Choose_a_name,
                Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*",
                DefaultExt = "pdf",
                FileName = FileHelper.CleanFileName(_school.Name + "-" + _title)
            };
            path = dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        // If the dialog is cancelled, the path is null and the method returns without saving.
        if (string.IsNullOrEmpty(path))
        {
            _pdf.Dispose();
            return;
        }

        try
        {
            _pdf.Info.Creator = _pdf.Info.Author = _pdf.Info.Keywords = _pdf.Info.Subject = Lang.AppName;
            _pdf.Info.Title = _title;
            _pdf.Info.CreationDate = DateTime.UtcNow;
            _pdf.Save(path);
        }
        finally
        {
            _pdf.Dispose();
        }
    }

    /// <summary>
    /// Yields two byte arrays per student, the front and then the back. This path never builds a
    /// PDF and never reports progress.
    /// </summary>
    public async IAsyncEnumerable<byte[]> ExportPngStreams()
    {
        foreach (var item in _students)
        {
            yield return await item.With(_school)
                .With(_watermark)
                .GenerateR(450, 284);

            yield return await item.With(_school)
                .With(_watermark)
                .GenerateV(450, 284);
        }
    }
}
