/*
 * Builds a QuestPDF report page from school, campaign, term, group, student and staff models that
 * callers attach through chained With calls before exporting. Compose(IDocumentContainer) lays out
 * each page by calling ComposeHeader, ComposeBody and ComposeFooter, which subclasses override,
 * and it repeats them side by side when a vertical split is chosen. Boolean display options are
 * stored in a dictionary, filled by SetOption, and read by the compose methods through GetOption,
 * where a missing option counts as on. The export methods (PDF file or stream, images, XPS) all
 * render through this same layout. Dispose disposes the attached models, so the builder owns them
 * once they are passed in.
 */
#nullable enable

using System.Reflection;
using System.Runtime.CompilerServices;

using Microsoft.AspNetCore.Http;

using QuestPDF.Drawing.Exceptions;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

using galneTra.Academics.ViewModels.Admissions.Enrollments;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Portal.ViewModels.Definitions;

namespace galneTra.Academics.Reporting.Shared.Components;

/// <summary>
/// TBuilder should be the concrete subclass type, because the fluent methods return `this as
/// TBuilder`, and that cast gives null when the object is not a TBuilder.
/// </summary>
public abstract class PdfBuilder<TModel, TBuilder> : PdfComponent, IPdfBuilder, IDocument, IHaveName, IDisposable where TBuilder : class
{
    private protected readonly ExportSettings Settings;
    private protected PageSplit   _split;
    private protected AccountModel? Account;
    private protected CampaignModel Campaign;
    private protected EnrollmentModel? Enrollment;
    private protected GroupModel? Group;
    internal          TModel     Model;
    private protected Action<ProgressContext>? Progress;
    private protected SchoolModel School;
    private protected byte[]? SchoolLogo;
    private protected StaffModel? Staff;
    private protected StudentModel? Student;
    private protected TermModel Term;
    private protected BusinessSetting? _businessSetting;
    /// <summary>
    /// Display flags keyed by option name, such as "show_school_logo", "show_footer", "show_qrcode"
    /// and "use_portait"; GetOption treats a missing key as true.
    /// </summary>
    private readonly Dictionary<string, bool> _options = new();

    public PdfBuilder(ExportSettings settings)
    {
        Settings                             = settings;
        // These assignments change static QuestPDF settings and document defaults, so every
        // builder constructed in the process reapplies them and they also affect other documents
        // rendered afterwards.
        QuestPDF.Settings.CheckIfAllTextGlyphsAreAvailable = false;
        QuestPDF.Settings.License            = LicenseType.Community;
        DocumentSettings.Default.ImageRasterDpi = 600;
        DocumentSettings.Default.ImageCompressionQuality = ImageCompressionQuality.Best;
    }

    /// <summary>
    /// The two empty RelativeItems take up the spare width, which keeps the school block at the
    /// left edge, the campaign block at the right edge and the optional logo between them.
    /// </summary>
    private protected virtual void ComposeHeader(IContainer container) => container.Row((row) =>
    {
        row.AutoItem()
           .Padding(5)
           .Component(new SchoolComponent(School));

        row.RelativeItem();

        if (GetOption("show_school_logo"))
        {
            // The logo is skipped when the option is on but no bytes were supplied through
            // With(byte[]), so a null or zero-length array leaves a blank space.
            if (SchoolLogo is { Length: > 0 })
            {
                row.AutoItem()
                   .PaddingLeft(5)
                   .Width(50)
                   .Image(SchoolLogo);
            }
        }

        row.RelativeItem();

        row.AutoItem()
           .Padding(5)
           .Component(new CampaignComponent(Term, Campaign, Group));
    });

    private protected virtual void ComposeIntro(IContainer container,
                                                StudentModel? student   = null,
                                                GroupModel?   group     = null,
                                                string?       title     = null,
                                                string?       subtitle  = null,
                                                string?       footer    = null)
    {
        container.Row(row =>
        {
            row.RelativeItem();

            // When NotEmpty reports that `student` is empty, the group intro is drawn, falling
            // back to the Group field when no group argument is given; otherwise the student intro
            // is drawn.
            row.AutoItem()
               .Background(BackgroundColor)
               .PaddingBottom(10)
               .Component<PdfComponent>(!student.NotEmpty()
                              ? new GroupIntroComponent(group ?? Group!, title,   subtitle,  footer)
                              : new StudentIntroComponent(student ?? Student, title, subtitle, footer));

            row.RelativeItem();
        });
    }

    /// <summary>
    /// The default body is empty; subclasses override it to supply the report content.
    /// </summary>
    private protected virtual void ComposeBody(IContainer container) => container.Column((_) =>
    {
    });

    /// <summary>
    /// School and Organization are reached with null-conditional access, so a missing address is
    /// passed on as null.
    /// </summary>
    private protected virtual void ComposeSigning(IContainer container, string? title = null) => container.Component(new SigningComponent(Staff, School?.Organization?.Address, title));

    private protected virtual void ComposeFooter(IContainer container) => container.Row(row =>
    {
        row.RelativeItem();

        if (GetOption("show_footer"))
        {
            row.AutoItem()
               .AlignCenter()
               .AlignBottom()
               .Text((e) => e.Hyperlink(SdkSetting.Uri.AbsoluteUri, SdkSetting.Uri.AbsoluteUri));
        }

        row.RelativeItem();

        if (GetOption("show_qrcode"))
        {
            // GetExecutingAssembly returns the assembly that contains this class, not the
            // subclass's assembly, so the QR image must be embedded here, under "<assembly
            // name>.Assets.Icons.qrcode.png".
            var pdf   = Assembly.GetExecutingAssembly();
            var image = $"{pdf.GetName().Name}.Assets.Icons.qrcode.png";

            using (var resource = pdf.GetManifestResourceStream(image))
            {
                // If the resource is not found, the footer is drawn with no QR code and nothing is
                // thrown.
                if (resource is { })
                {
                    using (var memory = new MemoryStream())
                    {
                        // The stream is copied into memory so the image can be passed as a byte
                        // array.
                        resource.CopyTo(memory);
                        row.AutoItem().MaxHeight(50).Image(memory.ToArray());
                    }
                }
            }
        }
    });


    /// <summary>
    /// Title and Subject use the same text, with invalid file-name characters replaced; for
    /// example, a group named "A/B" in campaign "Fall" becomes "A_B - Fall". With no group or term
    /// it is " - ".
    /// </summary>
    public DocumentMetadata GetMetadata() => new()
    {
        Title        = CleanFileName($"{Group?.FullName} - {Term?.Campaign?.Name}"),
        Subject      = CleanFileName($"{Group?.FullName} - {Term?.Campaign?.Name}"),
        Keywords     = Lang.AppName,
        Author       = Settings?.Account?.FullName,
        Creator      = Settings?.Account?.FullName,
        Producer     = Lang.AppName,
        CreationDate = DateTime.Now,
        ModifiedDate = DateTime.Now
    };


    /// <summary>
    /// This overload is used when the builder is drawn as a component inside another container, and
    /// it stacks header, body and footer in one column without page setup.
    /// </summary>
    public override void Compose(IContainer container) => container.Column(column =>
    {
        column.Item().Element(ComposeHeader);
        column.Item().Element(ComposeBody);
        column.Item().Element(ComposeFooter);
    });

    public void Compose(IDocumentContainer container) => container.Page((page) =>
    {
        page.Margin(5);
        // Because GetOption defaults to true, pages are A4 portrait unless "use_portait" is
        // explicitly set to false.
        page.Size(GetOption("use_portait") ? PageSizes.A4.Portrait() : PageSizes.A4.Landscape());
        page.DefaultTextStyle((x) => x.FontFamily(_fontFamily));

        // In a vertical split, header, content and footer are each drawn twice in two equal halves
        // with a 5-point gap, so one sheet carries two copies of the report.
        if (_split == PageSplit.Vertical)
        {
            page.Header().BorderColor(BorderColor).BorderVertical(1).Column((column) =>
            {
                column.Spacing(5);

                column.Item().Row((row) =>
                {
                    row.RelativeItem(1).Element(ComposeHeader);
                    row.ConstantItem(5);
                    row.RelativeItem(1).Element(ComposeHeader);
                });
            });

            page.Content().BorderColor(BorderColor).BorderVertical(1).Column((column) =>
            {
                column.Spacing(10);

                column.Item().Row((row) =>
                {
                    row.RelativeItem(1).Element(ComposeBody);
                    row.ConstantItem(5);
                    row.RelativeItem(1).Element(ComposeBody);
                });
            });

            page.Footer().Column((column) =>
            {
                column.Spacing(10);

                column.Item().Row((row) =>
                {
                    row.RelativeItem(1).Element(ComposeFooter);
                    row.ConstantItem(5);
                    row.RelativeItem(1).Element(ComposeFooter);
                });
            });

            return;
        }

        if (_split == PageSplit.Horizontal)
        {
            page.Header().Element(ComposeHeader);
            page.Content().Element(ComposeBody);
            page.Footer().Element(ComposeFooter);

            page.Header().Element(ComposeHeader);
            page.Content().Element(ComposeBody);
            page.Footer().Element(ComposeFooter);
            return;
        }

        page.Header().Element(ComposeHeader);
        page.Content().Element(ComposeBody);
        page.Footer().Element(ComposeFooter);
    });


    public IPdfBuilder SetOption(string name, bool value)
    {
        // TryAdd keeps the first value given for a name, so SetOption("show_footer", false)
        // followed by SetOption("show_footer", true) leaves the footer off.
        _options.TryAdd(name, value);
        return this;
    }


    public IPdfBuilder SetOption(IQueryCollection? options)
    {
        // Only entries whose value parses as a boolean are kept, so "show_qrcode=false" turns the
        // option off while "show_qrcode=no" leaves the default. A null collection sets no
        // options.
        foreach (var option in options?
                                .Where(kv => bool.TryParse(kv.Value.ToString(), out _))
                                .ToDictionary(kv => kv.Key, kv => bool.Parse(kv.Value.ToString())) ?? new Dictionary<string, bool>())
        {
            SetOption(option.Key, option.Value);
        }

        return this;
    }


    /// <summary>
    /// Returns the stored value, or `defaultValue` (true unless given) when the option was never
    /// set.
    /// </summary>
    public bool GetOption(string name, bool defaultValue = true)
    {
        if (!_options.TryGetValue(name, out bool result))
            return defaultValue;

        return result;
    }


    public TBuilder ShowBackgroundGraphics(bool showBackgroundGraphics = true)
    {
        // These set the colors inherited from PdfComponent that are used by later compose calls,
        // such as the intro background, so this must run before rendering.
        BackgroundColor = showBackgroundGraphics ? Colors.Grey.Lighten3 : Colors.Transparent;
        ColorForeground = showBackgroundGraphics ? Colors.Blue.Medium : Colors.Black;
        return this as TBuilder;
    }


    public TBuilder Split(PageSplit split)
    {
        _split = split;
        return this as TBuilder;
    }


    public TBuilder With(BusinessSetting businessSetting)
    {
        _businessSetting = businessSetting;
        return this as TBuilder;
    }


    /// <summary>
    /// Virtual so that subclasses can derive extra state from the model when it is attached.
    /// </summary>
    public virtual TBuilder With(TModel model)
    {
        Model = model;
        return this as TBuilder;
    }


    public virtual TBuilder OnProgress(Action<ProgressContext> progress)
    {
        Progress = progress;
        return this as TBuilder;
    }


    /// <summary>
    /// Unlike the TBuilder overloads, this returns IPdfBuilder, so a chain that continues after it
    /// can only use members of that interface.
    /// </summary>
    public IPdfBuilder With(StaffModel? staff)
    {
        Staff = staff;
        return this;
    }


    public TBuilder With(StudentModel? student)
    {
        Student = student;
        return this as TBuilder;
    }

    public TBuilder With(EnrollmentModel? enrollment)
    {
        Enrollment = enrollment;
        return this as TBuilder;
    }


    public IPdfBuilder With(SchoolModel school)
    {
        School = school;
        return this;
    }


    public IPdfBuilder With(CampaignModel campaign)
    {
        Campaign = campaign;
        return this;
    }


    public TBuilder With(AccountModel? account)
    {
        Account = account;
        return this as TBuilder;
    }


    public IPdfBuilder With(byte[]? logo)
    {
        SchoolLogo = logo;
        return this;
    }


    public IPdfBuilder With(GroupModel group)
    {
        Group = group;
        return this;
    }

    public IPdfBuilder With(TermModel term)
    {
        Term = term;
        return this;
    }


    /// <summary>
    /// Renders the whole document to the local path of the given file URI.
    /// </summary>
    public virtual void Export(Uri filePath, CancellationToken token) => this.GeneratePdf(filePath.LocalPath);


    /// <summary>
    /// The token is only passed to Task.Run, so it can stop the work from starting but does not
    /// interrupt a render that is already running.
    /// </summary>
    public virtual Task Export(Stream stream, CancellationToken token) => Task.Run(() =>
    {
        try
        {
            this.GeneratePdf(stream);
        }
        catch (DocumentLayoutException exception)
        {
            // A layout failure, where content cannot be placed on a page, is rethrown as an Error
            // with a localized message and the original exception attached.
            throw new Error(R.Data_is_too_large_to_fit_on_a_single_page_, exception);
        }
    }, token);


    public virtual Stream Stream()
    {
        try
        {
            var stream = new MemoryStream();
            this.GeneratePdf(stream);
            // The position is rewound so the caller can read the PDF from the start; the caller
            // owns the returned stream and must dispose it.
            stream.Position = 0;
            return stream;
        }
        catch (DocumentLayoutException exception)
        {
            throw new Error(R.Data_is_too_large_to_fit_on_a_single_page_, exception);
        }
    }


    public virtual byte[] GetImage()
    {
        try
        {
            // Without a term nothing is rendered, and any rendering failure also returns an empty
            // array instead of throwing.
            if (Term == null)
            {
                return [];
            }

            return this.GenerateImages().FirstOrDefault();
        }
        catch (Exception)
        {
            return [];
        }
    }


    /// <summary>
    /// The token is checked only between yielded page images, so a page that is already being
    /// rendered is finished first.
    /// </summary>
    public virtual async IAsyncEnumerable<byte[]> GetImages([EnumeratorCancellation] CancellationToken token)
    {
        var images = this.GenerateImages();

        foreach (var image in images)
        {
            if (token.IsCancellationRequested)
            {
                break;
            }

            yield return image;
        }
    }


    /// <summary>
    /// Works like Export(Stream), but writes XPS instead of PDF and wraps layout failures the same
    /// way.
    /// </summary>
    public virtual Task GetXps(Stream stream, CancellationToken token) => Task.Run(() =>
    {
        try
        {
            this.GenerateXps(stream);
        }
        catch (DocumentLayoutException exception)
        {
            throw new Error(R.Data_is_too_large_to_fit_on_a_single_page_, exception);
        }
    }, token);

    public virtual string Name => string.Empty;
    public virtual string ModelName => R.Default;

    /// <summary>
    /// Splits on every character that is invalid in file names and joins the pieces with "_",
    /// replacing each such character with an underscore.
    /// </summary>
    private string CleanFileName(string fileName) => string.Join("_", fileName.Split(Path.GetInvalidFileNameChars()));

    /// <summary>
    /// Disposes the account, campaign, group, school, staff, student and term models passed in
    /// through With, so callers must not use those objects after the builder is disposed.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            Account?.Dispose();
            Campaign?.Dispose();
            Group?.Dispose();
            School?.Dispose();
            Staff?.Dispose();
            Student?.Dispose();
            Term?.Dispose();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
