/*
 * Renders the two faces of a student identity card as 4500 × 2840 pixel bitmaps at 300 dpi.
 * Callers first set the school, student and watermark through the chained With methods. Download
 * then fetches the portrait and logo bytes once into memory streams held in fields. GenerateR
 * draws the face with the portrait and GenerateV the face with the address, and both reuse those
 * streams. Save asks for a target folder, writes both faces as PNG files named after the student,
 * then disposes the streams.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Schools;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Shared;

namespace galneTra.Platform.WPF.Export.Pdf.Students;

public class StudentIdentityCard : IDisposable
{
    private const int _q = 20;
    /// <summary>
    /// Download requires a non-null client; the ! in the constructor adds no runtime check.
    /// </summary>
    private readonly FileClient _fileClient;
    private readonly Settings? _settings;
    /// <summary>
    /// Filled by Download and decoded into new Bitmaps by both generators; GDI+ needs the source
    /// stream open while a Bitmap built on it is in use.
    /// </summary>
    private MemoryStream? _logoStream;
    private MemoryStream? _portraitStream;
    private SchoolModel? _school;
    private string? _watermark;
    public StudentModel? Student;

    public StudentIdentityCard(Settings? settings, FileClient? fileClient)
    {
        _settings = settings;
        _fileClient = fileClient!;
    }

    /// <summary>
    /// Each With stores its argument and returns the same instance so calls chain; school and
    /// student must be set before Download or a generator runs, since those dereference them with
    /// !.
    /// </summary>
    public StudentIdentityCard With(SchoolModel school)
    {
        _school = school;
        return this;
    }

    public StudentIdentityCard With(StudentModel student)
    {
        Student = student;
        return this;
    }

    public StudentIdentityCard With(string watermark)
    {
        _watermark = watermark;
        return this;
    }

    /// <summary>
    /// The two streams double as the "already downloaded" flag, so repeated calls from Save
    /// and both generators fetch once. The portrait is fetched before the logo, so a missing photo
    /// throws before any logo request.
    /// </summary>
    public async Task Download()
    {
        if (_portraitStream is not null && _logoStream is not null) return;

        var portraitBytes = await _fileClient.Download(Student!.Account.PhotoId);
        // An empty byte array means no stored photo; the Error carries the student's full name for
        // the user.
        if (portraitBytes.Length == 0)
            throw new Error(
                string.Format(Lang.No_photo_found_for__0___please_add_a_photo_first, Student.Account.FullName));
        _portraitStream = new MemoryStream(portraitBytes);

        var logoBytes = await _fileClient.Download(_school!.LogoId);
        if (logoBytes.Length == 0)
            throw new Error(Lang.No_logo_found_for__0___please_add_a_logo_from_settings_first, _school.Name);
        _logoStream = new MemoryStream(logoBytes);
    }

    internal async Task<byte[]> GenerateR(int maxWidth = 0, int maxHeight = 0)
    {
        await Download();

        // 15 × 300 = 4500 and 9.46666667 × 300 = 2840.000001, truncated to 2840, giving a 4500 ×
        // 2840 pixel canvas.
        const int
            width = (int)(15 * 300.0),
            height = (int)(9.46666667 * 300.0);

        using var bitmap = new Bitmap(width, height);
        // The bitmap's dpi governs fonts given in points: below, a 40 pt Verdana renders about
        // 40/72 × 300 ≈ 167 px tall, while fonts with GraphicsUnit.Pixel keep their stated size.
        bitmap.SetResolution(300, 300);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        // With Pixel page units, every coordinate and size below is in bitmap pixels.
        graphics.PageUnit = GraphicsUnit.Pixel;
        graphics.SmoothingMode = SmoothingMode.HighQuality;
        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        graphics.CompositingQuality = CompositingQuality.HighQuality;

        using var portrait = new Bitmap(_portraitStream!);
        // atan(2840 / 4500) ≈ 32.3°, the angle of the card's top-left to bottom-right diagonal.
        var wAngle = (float)(Math.Atan(1.0 * bitmap.Height / bitmap.Width) * 180 / Math.PI);

        // Center watermark
        graphics.RotateTransform(wAngle);
        // After rotating about the origin, the point at half the diagonal length (sqrt(2840² +
        // 4500²) ≈ 5321, so x = 2660) lies at the card's centre (2250, 1420). Centring in both
        // directions puts the watermark's middle there. Alpha 123 of 255 makes it about half
        // opaque.
        graphics.DrawString(_watermark,
            new Font("Verdana", 260, FontStyle.Bold, GraphicsUnit.Pixel),
            new SolidBrush(
                Color.FromArgb(123, 211, 211, 211)
            ), new PointF((int)Math.Sqrt(bitmap.Height * (double)bitmap.Height +
                                         bitmap.Width * (double)bitmap.Width) / 2, 0), new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            });
        // Undoes the rotation so every later drawing is axis-aligned again.
        graphics.RotateTransform(-wAngle);

        // Resize and draw student portrait
        portrait.SetResolution(300, 300);
        // Fits the portrait in a 1180 px square. For example, 600 × 800 gives factor min(1.967,
        // 1.475) = 1.475, so 885 × 1180; small photos are scaled up as well as down.
        var photoSize = ResizeKeepAspect(portrait.Size, 1180, 1180);
        // The abort callback and callback data are required parameters of GetThumbnailImage; the
        // lambda just returns false.
        using var thumbPhoto = (Bitmap)portrait.GetThumbnailImage(photoSize.Width, photoSize.Height,
            () => false,
            nint.Zero);
        thumbPhoto.SetResolution(300, 300);
        // Anchors the portrait 200 px from the left and bottom edges. For the 1180 px tall example
        // its top is at 2840 − 1380 = 1460.
        graphics.DrawImage(thumbPhoto, new Point(200, bitmap.Height - (thumbPhoto.Height + 200)));

        // Resize and draw School logo
        using var logo = new Bitmap(_logoStream!);
        logo.SetResolution(300, 300);
        // photoSize now holds the logo's size. The school name rectangle below starts at x =
        // photoSize.Width, just right of the logo drawn at the origin.
        photoSize = ResizeKeepAspect(logo.Size, 2000, 840);
        using (var thumbLogo = (Bitmap)logo.GetThumbnailImage(photoSize.Width, photoSize.Height, () => false,
                   nint.Zero))
        {
            thumbLogo.SetResolution(300, 300);
            graphics.DrawImage(thumbLogo, new Point(0, 0));
        }

        // Front page text
        var schoolFont = new Font("Verdana", 40, FontStyle.Regular);
        // The box is 2000 px wide and three single-line heights of schoolFont tall, so the name
        // wraps to at most three centred lines, with an ellipsis if it overflows.
        graphics.DrawString(_school!.Name, schoolFont, new SolidBrush(Color.Black),
            new RectangleF(photoSize.Width, 200, 2000, 3 * graphics.MeasureString(_school.Name, schoolFont).Height),
            new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Near,
                Trimming = StringTrimming.EllipsisCharacter
            });

        // Campaign
        graphics.DrawString(Student!.Academics.Campaign,
            new Font("Verdana", 40, FontStyle.Bold), new SolidBrush(Color.Black),
            new Point(
                (int)(bitmap.Width - graphics.MeasureString(Student.Academics.Campaign,
                    new Font("Verdana", 40, FontStyle.Bold), PointF.Empty,
                    StringFormat.GenericTypographic).Width) - 200, 200));
        // Study
        graphics.DrawString(Student.Academics.Track + "-" + Student.Academics.Group,
            new Font("Verdana", 30, FontStyle.Bold),
            new SolidBrush(Color.Gray),
            new Point(
                (int)(bitmap.Width - graphics.MeasureString(Student.Academics.Track + "-" + Student.Academics.Group,
                    new Font("Verdana", 30, FontStyle.Bold), PointF.Empty,
                    StringFormat.GenericTypographic).Width) - 200, 600));

        // Draw dotted line
        graphics.DrawLine(new Pen(Color.Black, 100) { DashPattern = [.3f, .3f] }, 0, 900, bitmap.Width, 900);
        // Draw STUDENT CARD text
        var studentCardText = Lang.STUDENT_CARD;
        // The campaign and track-group lines above are right-aligned 200 px from the edge by
        // subtracting their measured width. The dashed line is a 100 px pen at y 900; dash values
        // scale with pen width, giving 30 px dashes and gaps, and it covers y 850–950, just above
        // this band.
        var studentCardFont = new Font("Verdana", 200, FontStyle.Regular, GraphicsUnit.Pixel);
        // GenericTypographic measures without GDI+ padding, so the width hugs the glyphs.
        var studentCardSize =
            graphics.MeasureString(studentCardText, studentCardFont, PointF.Empty, StringFormat.GenericTypographic);
        // The blue band runs from 200 px left of the text to the right edge, spanning y 1000–1400.
        graphics.FillRectangle(new SolidBrush(ColorTranslator.FromHtml("#2eb2ff")),
            new Rectangle(new Point(bitmap.Width - ((int)studentCardSize.Width + 200), 1000),
                new Size((int)studentCardSize.Width + 200, 400)));
        // Starting at width − textWidth − 100 leaves 100 px of band on each side of the text; the
        // y offset centres it within the 400 px band height.
        graphics.DrawString(studentCardText, studentCardFont, new SolidBrush(Color.White),
            new Point((int)(bitmap.Width - studentCardSize.Width) - 100,
                (int)(1000 + (400 - studentCardSize.Height) / 2)));

        // Student No.
        var studNoText = "№ " + Student.Number;
        var studNoFont = new Font("Verdana", 100, FontStyle.Regular, GraphicsUnit.Pixel);
        var studNoSize = graphics.MeasureString(studNoText, studNoFont, PointF.Empty, StringFormat.GenericTypographic);
        // x = 200 + (portraitWidth − textWidth) / 2 centres the number under the portrait. The
        // text bottom sits 40 px above the card edge, inside the 200 px margin below the portrait.
        graphics.DrawString(studNoText, studNoFont, new SolidBrush(Color.Black),
            new Point((int)((thumbPhoto.Width - studNoSize.Width) / 2f + 200),
                (int)(bitmap.Height - (studNoSize.Height + 40))));
        // Student NAME
        var studentName = Student.Account.FullName;
        var studentNameFont = new Font("Verdana", 200, FontStyle.Bold, GraphicsUnit.Pixel);
        // The box starts 200 px right of the portrait (200 + width + 200), aligns with its top and
        // is 2800 px wide. Its height is three line heights of schoolFont, and text beyond it is
        // trimmed with an ellipsis.
        graphics.DrawString(studentName, studentNameFont, new SolidBrush(Color.Black),
            new RectangleF(thumbPhoto.Width + 400, bitmap.Height - (thumbPhoto.Height + 200), 2800,
                3 * graphics.MeasureString(studentName, schoolFont).Height), new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Near,
                Trimming = StringTrimming.EllipsisCharacter
            });
        // Student DOB
        var studentDob = string.Format(Lang.Born_on__0___1_, Student.Account.DateOfBirth.ToShortDate(),
            Student.Account.PlaceOfBirth.IsEmpty()
                ? string.Empty
                : string.Format(Lang.at__0_, Student.Account.PlaceOfBirth));
        // When PlaceOfBirth is empty, the "at" clause above becomes an empty string, leaving only
        // the date.
        var dobFont = new Font("Verdana", 140, FontStyle.Bold, GraphicsUnit.Pixel);
        // This box shares the y = height − 640 row with the director title on the right.
        graphics.DrawString(studentDob, dobFont, new SolidBrush(Color.Gray),
            new RectangleF(thumbPhoto.Width + 400, bitmap.Height - 640, 1600,
                3 * graphics.MeasureString(studentDob, schoolFont).Height));

        // Bottom text
        // Director name
        var schoolDirector = Lang.The_Director;
        var directorFont = new Font("Verdana", 140, FontStyle.Bold, GraphicsUnit.Pixel);
        var directorSize = graphics.MeasureString(schoolDirector, directorFont, PointF.Empty,
            StringFormat.GenericTypographic);
        // Right-aligned with a 200 px margin by subtracting the measured width.
        graphics.DrawString(schoolDirector, directorFont, new SolidBrush(Color.Gray),
            new Point(bitmap.Width - 200 - (int)directorSize.Width, bitmap.Height - 640));
        // This is null when the school has no principal or the principal has no account.
        var directorName = _school!.Principal?.Account?.FullName;
        var directorNameFont = new Font("Verdana", 100, FontStyle.Bold, GraphicsUnit.Pixel);
        var directorNameSize = graphics.MeasureString(directorName, directorNameFont, PointF.Empty,
            StringFormat.GenericTypographic);

        // Drawn 140 px below the title, right-aligned the same way.
        graphics.DrawString(directorName, directorNameFont, new SolidBrush(Color.Gray),
            new Point(bitmap.Width - 200 - (int)directorNameSize.Width, bitmap.Height - 500));
        // The border is drawn last, so it lies over the logo and any text touching the edges.
        graphics.DrawRectangle(new Pen(Brushes.LightGray, 5), new Rectangle(0, 0, bitmap.Width, bitmap.Height));

        return bitmap.AsByteArray();
    }

    /// <summary>
    /// Builds the address face on the same 4500 × 2840 canvas and settings as GenerateR.
    /// </summary>
    internal async Task<byte[]> GenerateV(int maxWidth = 0, int maxHeight = 0)
    {
        await Download();

        const int
            width = (int)(15 * 300.0),
            height = (int)(9.46666667 * 300.0);

        using var bitmap = new Bitmap(width, height);
        bitmap.SetResolution(300, 300);
        using var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        graphics.PageUnit = GraphicsUnit.Pixel;
        graphics.SmoothingMode = SmoothingMode.HighQuality;
        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        graphics.CompositingQuality = CompositingQuality.HighQuality;

        // Drawn first here, so the black footer later covers the border's lower part.
        graphics.DrawRectangle(new Pen(Brushes.LightGray, 5), new Rectangle(0, 0, bitmap.Width, bitmap.Height));

        using var logo = new Bitmap(_logoStream!);
        logo.SetResolution(300, 300);
        // The logo is fitted into 1160 × 480 for the footer; for example, 1000 × 500 becomes
        // factor min(1.16, 0.96) = 0.96, so 960 × 480.
        var photoSize = ResizeKeepAspect(logo.Size, 1160, 480);
        using var thumbImage = (Bitmap)logo.GetThumbnailImage(photoSize.Width, photoSize.Height, () => false,
            nint.Zero);
        thumbImage.SetResolution(300, 300);

        // Text ADDRESS
        var otherText = Lang.Address.ToUpper();
        var otherFont = new Font("Verdana", 160, FontStyle.Regular, GraphicsUnit.Pixel);
        graphics.DrawString(otherText, otherFont, new SolidBrush(Color.Gray), new Point(200, 400));

        // Text Address
        var schoolAddress =
            $"{_school!.Address.Street}, {_school.Address.City}, {_school.Address.Country}";
        var addressFont = new Font("Verdana", 160, FontStyle.Regular, GraphicsUnit.Pixel);
        var addressSize = graphics.MeasureString(schoolAddress, addressFont, PointF.Empty,
            StringFormat.GenericTypographic);
        // A grey band with 200 px side margins spans y 600–1000.
        graphics.FillRectangle(Brushes.LightGray, new Rectangle(new Point(200, 600), new Size(bitmap.Width - 400, 400)));
        // Centred across the whole card width and vertically within the band. The text is drawn at
        // a point, so a very long address is not wrapped.
        graphics.DrawString(schoolAddress, addressFont, new SolidBrush(Color.Black),
            new Point((int)((bitmap.Width - addressSize.Width) / 2), 600 + (400 - (int)addressSize.Height) / 2));

        // Other TEXT
        var otherText2 = Lang.EMERGENCY_CONTACT_NUMBER_;
        var otherFont2 = new Font("Verdana", 160, FontStyle.Regular, GraphicsUnit.Pixel);
        graphics.DrawString(otherText2, otherFont2, new SolidBrush(Color.Gray), new Point(200, 1200));

        // Text Telephone
        var schoolTel = _school.Address.Phone;
        var telFont = new Font("Verdana", 200, FontStyle.Regular, GraphicsUnit.Pixel);
        var telSize = graphics.MeasureString(schoolTel, telFont, PointF.Empty, StringFormat.GenericTypographic);
        // Same layout as the address band, one row lower at y 1400–1800.
        graphics.FillRectangle(Brushes.LightGray,
            new Rectangle(new Point(200, 1400), new Size(bitmap.Width - 400, 400)));
        graphics.DrawString(schoolTel, telFont, new SolidBrush(Color.Black),
            new Point((int)((bitmap.Width - telSize.Width) / 2), 1400 + (400 - (int)telSize.Height) / 2));

        // Dash-Dotted line
        graphics.DrawLine(new Pen(Color.Black, 100) { DashPattern = [.3f, .3f] }, 0,
            bitmap.Height - 720, bitmap.Width,
            bitmap.Height - 720);

        // Dark footer
        graphics.FillRectangle(Brushes.Black,
            new Rectangle(new Point(0, bitmap.Height - 720), new Size(bitmap.Width, 720)));

        // Logo
        graphics.DrawImage(thumbImage, new Point(bitmap.Width - (thumbImage.Width + 100),
            bitmap.Height - (thumbImage.Height + 140)));

        // Till text
        var untilText = string.Format(Lang.Card_expiration_date___0_, Student!.Academics.ExpiryDate.ToString("MMM yyyy"));
        // The 720 px black footer covers the lower half of the dashed 100 px pen drawn on its top
        // edge, so only a 50 px strip of dashes shows. The logo sits 100 px from the right and 140
        // px from the bottom, and this white text starts 400 px above the bottom.
        var untilFont = new Font("Verdana", 140, FontStyle.Regular, GraphicsUnit.Pixel);
        graphics.DrawString(untilText, untilFont, new SolidBrush(Color.White),
            new Point(100, bitmap.Height - 400));

        return bitmap.AsByteArray();
    }

    /// <summary>
    /// Scales by the smaller of the two ratios so both sides fit inside the box while keeping
    /// proportions. Rounding can shift either side by one pixel.
    /// </summary>
    private Size ResizeKeepAspect(Size src, double maxWidth, double maxHeight)
    {
        var factor = Math.Min(maxWidth / src.Width, maxHeight / src.Height);
        return new Size((int)Math.Round(src.Width * factor), (int)Math.Round(src.Height * factor));
    }

    /// <summary>
    /// In dev mode the target is fixed under Downloads; otherwise a dialog asks for it. Either way
    /// only the chosen path's directory is used, and the files get their own names.
    /// </summary>
    public async Task Save()
    {
        string editPath;
        // Show save dialog
        if (SettingBase.IsDev)
            editPath = KnownFolders.Downloads.AbsolutePath + "/Model.pdf";
        else
        {
            var folderBrowser = new SaveFileDialog
            {
                Title = Lang.Choose_a_name,
                Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*",
                DefaultExt = "pdf",
                FileName = FileHelper.CleanFileName(Student!.Account.FullName + "-R")
            };

            // ShowDialog returns a nullable bool, so a cancelled or closed dialog ends Save before
            // anything is generated or written.
            if (folderBrowser.ShowDialog() != true) return;
            editPath = folderBrowser.FileName;
        }

        if (string.IsNullOrEmpty(editPath)) return;

        // GetDirectoryName returns null for a root path. The empty fallback makes Path.Combine
        // produce a bare file name, which resolves against the current working directory.
        var directory = Path.GetDirectoryName(editPath) ?? string.Empty;

        // The generated bytes are decoded and re-encoded as PNG. The file name uses the full name
        // passed through CleanFileName, like the dialog default.
        using (var image = Image.FromStream(new MemoryStream(await GenerateR())))
        {
            image.Save(Path.Combine(directory, FileHelper.CleanFileName(Student!.Account.FullName + "-R") + ".png"),
                System.Drawing.Imaging.ImageFormat.Png);
        }

        using (var image = Image.FromStream(new MemoryStream(await GenerateV())))
        {
            image.Save(Path.Combine(directory, FileHelper.CleanFileName(Student!.Account.FullName + "-V") + ".png"),
                System.Drawing.Imaging.ImageFormat.Png);
        }

        // Releases the downloaded streams once both files are written.
        Dispose();
    }

    public void Dispose()
    {
        // Only the two downloaded streams are owned here; bitmaps and graphics are disposed inside
        // the generators by their using declarations.
        _portraitStream?.Dispose();
        _logoStream?.Dispose();
    }
}
