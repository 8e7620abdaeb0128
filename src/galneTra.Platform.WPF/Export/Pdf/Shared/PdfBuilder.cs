/*
 * Assembles a school document with QuestPDF and exports it as PDF, images or XPS. Callers set the
 * context models and display options through fluent setters, then call one export method. QuestPDF
 * then calls Compose, which lays out each page as a header (ComposeHeader), a body (ComposeBody,
 * which draws ComposeIntro and ComposeSigning) and a footer (ComposeFooter). Every compose step
 * reads the same protected fields, so all models must be set before exporting. Derived builders
 * override the virtual compose steps to change a page's content.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Resources;
using galneTra.App.Sdk;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Admissions.Enrollments;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Campaigns.Terms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Schools;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.WPF.Export.Pdf.Components;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Server;
using QuestPDF.Drawing.Exceptions;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using Path = System.IO.Path;
using FileDialog = System.Windows.Forms.FileDialog;

namespace galneTra.Platform.WPF.Export.Pdf.Shared;

/// <summary>
/// TBuilder is the type the fluent setters return, so a derived class passes itself to keep chained
/// calls typed to the subclass.
/// </summary>
public abstract class PdfBuilder<TModel, TBuilder> : PdfComponent, IPdfBuilder where TBuilder : class
{
    /// <summary>
    /// These flags default to one full-width A4 portrait page. They are read only while Compose
    /// runs, so changing them after an export affects only later exports.
    /// </summary>
    private protected bool _splitVertically = false;
    private protected bool _landscape = false;

    private protected AccountModel Account = default!;
    private protected CampaignModel Campaign = default!;
    private protected GroupModel Group = default!;
    private protected TModel Model = default!;
    private protected Action<ProgressContext>? Progress;
    private protected SchoolModel School = default!;
    private protected byte[] SchoolLogo = default!;
    private protected WpfSettings Settings;
    private protected StaffModel Staff = default!;
    private protected StudentModel Student = default!;
    private protected EnrollmentModel Enrollment = default!;
    private protected TermModel Term = default!;
    /// <summary>
    /// When true, the footer shows the SDK link. When false, it shows only the spacers.
    /// </summary>
    private protected bool _showFooter = true;
    private protected bool _showQrCode = true;
    private protected bool _showSchoolLogo = true;

    /// <summary>
    /// These QuestPDF settings are static, so every document built in the process uses the
    /// community license, skips the glyph check and rasterizes images at 600 DPI, not just this
    /// builder.
    /// </summary>
    public PdfBuilder(WpfSettings settings)
    {
        Settings = settings;

        QuestPDF.Settings.CheckIfAllTextGlyphsAreAvailable = false;
        QuestPDF.Settings.License = LicenseType.Community;
        
        DocumentSettings.Default.ImageRasterDpi = 600;
        DocumentSettings.Default.ImageCompressionQuality = ImageCompressionQuality.VeryHigh;
    }

    public DocumentMetadata GetMetadata()
    {
        // Title and Subject take the same text, built from the group and the term's campaign and
        // cleaned as a file name. With no group the text starts with " - ".
        return new DocumentMetadata
        {
            Title = FileHelper.CleanFileName($"{Group?.FullName} - {Term?.Campaign?.Name}"),
            Subject = FileHelper.CleanFileName($"{Group?.FullName} - {Term?.Campaign?.Name}"),
            Keywords = Lang.AppName,
            Author = Settings?.Account?.FullName,
            Creator = Settings?.Account?.FullName,
            Producer = Lang.AppName,
            CreationDate = DateTime.Now,
            ModifiedDate = DateTime.Now
        };
    }
    
    public void Compose(IDocumentContainer container)
    {
        container.Page(page =>
        {
            page.Margin(10);

            // The page is always A4, with 10 points of margin on every side.
            page.Size(_landscape ? PageSizes.A4.Landscape() : PageSizes.A4.Portrait());
            page.DefaultTextStyle(x => x.FontFamily(_fontFamily));

            // Split mode draws the header, body and footer twice, side by side in equal halves
            // with a 5-point gap, so each sheet holds two identical copies. The header and content
            // bands also get vertical borders.
            if (_splitVertically)
            {
                page.Header().BorderColor(BorderColor).BorderVertical(1).Column(column =>
                {
                    column.Spacing(10);

                    column.Item().Row(row =>
                    {
                        row.RelativeItem().Element(ComposeHeader);
                        row.ConstantItem(5);
                        row.RelativeItem().Element(ComposeHeader);
                    });
                });
                
                page.Content().BorderColor(BorderColor).BorderVertical(1).Column(column =>
                {
                    column.Spacing(10);

                    column.Item().Row(row =>
                    {
                        row.RelativeItem().Element(ComposeBody);
                        row.ConstantItem(5);
                        row.RelativeItem().Element(ComposeBody);
                    });
                });

                page.Footer().Column(column =>
                {
                    column.Spacing(10);

                    column.Item().Row(row =>
                    {
                        row.RelativeItem().Element(ComposeFooter);
                        row.ConstantItem(5);
                        row.RelativeItem().Element(ComposeFooter);
                    });
                });
            }
            else
            {
                page.Header().Element(ComposeHeader);
                page.Content().Element(ComposeBody);
                page.Footer().Element(ComposeFooter);
            }
        });
    }

    private protected virtual void ComposeHeader(IContainer container)
    {
        // The row runs: school details, flexible gap, optional logo, flexible gap, then campaign
        // details. The two RelativeItems share the free width equally, so the logo sits near the
        // middle.
        container.Row(row =>
        {
            row.AutoItem().Padding(15).Component<SchoolComponent>(new SchoolComponent(School));
            row.RelativeItem();
            
            // The logo is drawn only when the option is on and the bytes are non-empty. A null or
            // empty array skips it instead of handing QuestPDF an empty image.
            if (_showSchoolLogo && SchoolLogo is { Length: > 0 })
            {
                row.AutoItem().PaddingLeft(5).Width(50).Image(SchoolLogo);
            }
            
            {
                row.RelativeItem();
                row.AutoItem().Padding(15).Component<CampaignComponent>(new CampaignComponent(Term, Campaign, Group));
            }
        });
    }

    private protected virtual void ComposeIntro(IContainer container, StudentModel? student = null, GroupModel? group = null, string? title = null, string? subtitle = null, string? footer = null)
    {
        // The intro box is centred between two equal flexible spacers.
        container.Row(row =>
        {
            row.RelativeItem();
            
            // A non-null student argument selects the student intro, with the builder's own
            // Student taking precedence over the argument. Otherwise the group intro uses the
            // given group, or the builder's Group when none is given.
            row.AutoItem().Background(BackgroundColor).PaddingVertical(10).Component<PdfComponent>(
                student.NotNull() 
                    ? new StudentIntroComponent(Student ?? student!, title: title, subtitle: subtitle, footer: footer)
                    : new GroupIntroComponent(group ?? Group, title: title, subtitle: subtitle, footer: footer)
            );
            
            row.RelativeItem();
        });
    }

    private protected virtual void ComposeBody(IContainer container)
    {
        container.PaddingVertical(20).Column(column =>
        {
            column.Spacing(5);
            
            column.Item().Element(e => ComposeIntro(e, Student));
            
            column.Item().PaddingRight(10).AlignRight().Text($"{Lang.Average} {13:N2} /20").FontSize(12).SemiBold().FontColor(ColorForeground);

            // The signing block is titled with the principal's job position, so School and its
            // Principal chain must be set.
            column.Item().PaddingTop(25).AlignCenter().Element(e => ComposeSigning(e, School.Principal.JobPosition.Name));
        });
    }
    
    private protected virtual void ComposeSigning(IContainer container, string? title = null)
    {
        // The signature uses the staff member set through With(StaffModel) and the school's
        // address.
        container.Component(new SigningComponent(Staff, School.Address, title));
    }
    
    private protected virtual void ComposeFooter(IContainer container)
    {
        container.Row(row =>
        {
            row.RelativeItem();
            
            // The two RelativeItems around the link keep it centred, even when the link is hidden
            // and only the QR code remains on the right.
            if (_showFooter)
            {
                row.AutoItem().AlignCenter().AlignBottom().Text(e =>
                {
                    e.Hyperlink(SdkSetting.Uri.AbsoluteUri, SdkSetting.Uri.AbsoluteUri);
                });
            }
            
            row.RelativeItem();

            if (_showQrCode)
            {
                // QuestPDF's Image takes a byte array here, so the resource stream is copied into
                // memory first. The QR image is reloaded from the application's resources every
                // time the footer is composed.
                using var stream = new MemoryStream();
	            
                StreamResourceInfo? resource = null;

                // Any failure to locate the resource is swallowed, so the page is still produced,
                // just without the QR code.
                try
                {
                    resource = System.Windows.Application.GetResourceStream(new Uri($"pack://application:,,,/galneTra;component/Resources/icons/qrcode.png"));
                }
                catch
                {
	                // ignored
                }
	            
                if (resource is not null)
                {
                    using var resourceStream = resource.Stream;
                    resourceStream.CopyTo(stream);
                
                    row.AutoItem().PaddingTop(10).Width(50).Image(stream.ToArray());
                }
            }
        });
    }

    public TBuilder ShowQrCode(bool showQrCode = true)
    {
        _showQrCode = showQrCode;
        
        // The setters return this as TBuilder. If the instance is not a TBuilder, the cast yields
        // null and the next chained call throws.
        return this as TBuilder;
    }
    
    public TBuilder ShowFooter(bool showFooter = true)
    {
        _showFooter = showFooter;
        
        return this as TBuilder;
    }
    
    public TBuilder ShowBackgroundGraphics(bool showBackgroundGraphics = true)
    {
        // When off, the background is fully transparent (alpha 00) and the accent text falls back
        // to black.
        BackgroundColor = showBackgroundGraphics ? "#eeeeee" : "#00000000";
        ColorForeground = showBackgroundGraphics ? $"#2196f3" : "#000000";
        
        return this as TBuilder;
    }
    
    public TBuilder ShowSchoolLogo(bool showSchoolLogo = true)
    {
        _showSchoolLogo = showSchoolLogo;

        return this as TBuilder;
    }

    public TBuilder SplitVertically(bool splitVertically = true)
    {
        _splitVertically = splitVertically;

        return this as TBuilder;
    }
    
    public TBuilder Landscape(bool landscape = true)
    {
        _landscape = landscape;
        
        return this as TBuilder;
    }

    /// <summary>
    /// This is virtual so a derived builder can derive extra state from its own model when it is
    /// set.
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

    public TBuilder With(StaffModel staff)
    {
        Staff = staff;

        return this as TBuilder;
    }

    public TBuilder With(StudentModel student)
    {
        Student = student;

        return this as TBuilder;
    }
    
    public TBuilder With(EnrollmentModel enrollment)
    {
        Enrollment = enrollment;

        return this as TBuilder;
    }

    public TBuilder With(SchoolModel school)
    {
        School = school;

        return this as TBuilder;
    }

    public TBuilder With(CampaignModel campaign)
    {
        Campaign = campaign;

        return this as TBuilder;
    }

    public TBuilder With(AccountModel account)
    {
        Account = account;

        return this as TBuilder;
    }

    public TBuilder With(byte[] logo)
    {
        SchoolLogo = logo;

        return this as TBuilder;
    }

    public TBuilder With(GroupModel group)
    {
        Group = group;

        return this as TBuilder;
    }

    public TBuilder With(TermModel term)
    {
        Term = term;

        return this as TBuilder;
    }

    /// <summary>
    /// Writes synchronously to the URI's local path. Layout exceptions pass through unwrapped, and
    /// the token is ignored.
    /// </summary>
    public virtual void Export(Uri filePath, CancellationToken token)
    {
        this.GeneratePdf(filePath.LocalPath);
    }
    
    public virtual Task Export(Stream stream, CancellationToken token)
    {
        // Generation runs on the thread pool. The token only stops the task from starting; it does
        // not stop a generation already running.
        return Task.Run(() =>
        {
            try
            {
                this.GeneratePdf(stream);
            }
            catch (DocumentLayoutException e)
            {
                // QuestPDF throws DocumentLayoutException when content cannot be placed. Here it
                // is rethrown as the app's Error, with a localized message and the original as the
                // inner exception.
                throw new Error(Lang.Data_is_too_large_to_fit_on_a_single_page_, e);
            }
        }, token);
    }
    
    public virtual bool Export(CancellationToken token)
    {
        var filePath = string.Empty;

        // In development the dialog is skipped and the file always goes to Model.pdf in Downloads,
        // overwriting any earlier one.
        if (Platform.Models.Settings.SettingBase.IsDev)
        {
            filePath = $"{KnownFolders.Downloads.AbsolutePath}/Model.pdf";
        }
        else
        {
            // SaveFileDialog needs a single-threaded apartment, so it runs on a dedicated STA
            // thread. Join blocks the caller until the dialog closes and filePath is set.
            var thread = new Thread(() =>
            {
                var save = new SaveFileDialog
                {
                    Title = @$"{Lang.Choose_a_name}",
                    Filter = @"pdf files (*.pdf)|*.pdf|All files (*.*)|*.*",
                    DefaultExt = "pdf",
                    FileName = FileHelper.CleanFileName($"{Group?.FullName} - {Campaign?.Name}")
                };
            
                save.ShowDialog();
            
                filePath = save.FileName;
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
        }

        // A cancelled dialog leaves FileName empty, so the method returns false without writing
        // anything.
        if (string.IsNullOrEmpty(filePath)) return false;
        
            this.GeneratePdf(filePath);
        return true;
    }
    
    public virtual byte[] GetImage()
    {
        try
        {
            // With no term set there is nothing to render, so an empty array is returned. Any
            // generation error is logged and also gives an empty array, so callers must check the
            // length.
            if (Term is null)
            {
                return [];
            }
            var image = this.GenerateImages().FirstOrDefault();
            
            return image!;
        }
        catch (Exception exc)
        {
            Loggy.Log(exc);
            return [];
        }
    }

    public virtual async IAsyncEnumerable<byte[]> GetImages([EnumeratorCancellation] CancellationToken token)
    {
        // GenerateImages renders all pages before the first one is yielded. The token is checked
        // only between yields, so it stops delivery but not rendering.
        var images = this.GenerateImages();
        
        foreach (var image in images)
        {
            if (token.IsCancellationRequested) break;
            yield return image;
        }
    }

    public virtual Task GetXps(Stream stream, CancellationToken token)
    {
        // Behaves like the stream PDF export: it runs on the thread pool and wraps layout overflow
        // in the same localized Error.
        return Task.Run(() =>
        {
            try
            {
                this.GenerateXps(stream);
            }
            catch (DocumentLayoutException e)
            {
                throw new Error(Lang.Data_is_too_large_to_fit_on_a_single_page_, e);
            }
        }, token);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Only the explicit Dispose path releases the context models. Each one is null-checked
        // because any of them may never have been set.
        if (!disposing) return;
        
        Account?.Dispose();
        Campaign?.Dispose();
        Group?.Dispose();
        School?.Dispose();
        Staff?.Dispose();
        Student?.Dispose();
        Term?.Dispose();
    }

    public void Dispose()
    {
        // Suppressing finalization avoids a second, finalizer-driven call once the models have
        // been disposed.
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
