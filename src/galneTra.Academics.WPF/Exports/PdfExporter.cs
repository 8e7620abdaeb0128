/*
 * Renders the sections of a DataExporter model as a PDF, as page images or as XPS, and reports how
 * many non-empty sections were written. Each public entry point links the model's own cancellation
 * source with the caller's token. It then copies the campaign, student, staff, school, group and
 * logo from the model's settings into the builder's properties and calls the matching base method.
 * The compose overrides read those properties, not the settings. ComposeBody resets and counts
 * _totalRows, and each entry point returns that field after the base call, so one export should
 * run at a time per instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using galneTra.Academics.Reporting.Shared;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using static QuestPDF.Helpers.Colors;

namespace galneTra.Academics.WPF.Exports;

/// <summary>
/// Supplies the header, intro and body layouts for PdfBuilder, with the DataExporter as Model and
/// its enumeration as the list of sections.
/// </summary>
public class PdfExporter : PdfBuilder<DataExporter, PdfExporter>
{
    /// <summary>
    /// Null until a non-empty section is composed, which lets callers tell "nothing exported" apart
    /// from a count. It is reset each time the body is composed, so each output reports its own total.
    /// </summary>
    private int? _totalRows;

    public PdfExporter(DataExporter data, ExportSettings settings) : base(settings) { Model = data; }

    public FileFormat Format => FileFormat.Pdf;

    public async Task<int?> Export(Stream stream, CancellationToken cancellation)
    {
        // The linked source cancels when either the model's source or the caller's token cancels;
        // disposing it in finally releases its registrations on both.
        var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(Model.CancellationSource.Token, cancellation);
        try
        {
            var token = cancellationSource.Token;

            // These must be set before the base call because the header and intro read the
            // properties.
            Campaign = Model.Settings.Campaign;
            Student = Model.Settings.Student;
            Staff = Model.Settings.Staff;
            School = Model.Settings.School;
            Group = Model.Settings.Group;
            SchoolLogo = Model.Settings.Logo;

            await base.Export(stream, token);
            // Null when there were no sections or every section was empty.
            return _totalRows;
        }
        finally { cancellationSource?.Dispose(); }
    }

    public async Task<(int? TotalRows, List<byte[]> Output)> GetImages(CancellationToken cancellation)
    {
        var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(Model.CancellationSource.Token, cancellation);
        try
        {
            var token = cancellationSource.Token;

            Campaign = Model.Settings.Campaign;
            Student = Model.Settings.Student;
            Staff = Model.Settings.Staff;
            School = Model.Settings.School;
            Group = Model.Settings.Group;
            SchoolLogo = Model.Settings.Logo;

            // ToListAsync buffers every page before returning, so the caller gets the count and
            // the images together, unlike Preview.
            var output = await base.GetImages(token).ToListAsync(token);
            return (_totalRows, output);
        }
        finally { cancellationSource?.Dispose(); }
    }

    /// <summary>
    /// Returns no count. Because this is an async iterator, the finally block runs only when
    /// enumeration finishes or the consumer disposes the enumerator, so the linked source stays
    /// alive while pages are yielded.
    /// </summary>
    public async IAsyncEnumerable<byte[]> Preview([EnumeratorCancellation] CancellationToken cancellation)
    {
        var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(Model.CancellationSource.Token, cancellation);
        try
        {
            var token = cancellationSource.Token;

            Campaign = Model.Settings.Campaign;
            Student = Model.Settings.Student;
            Staff = Model.Settings.Staff;
            School = Model.Settings.School;
            Group = Model.Settings.Group;
            SchoolLogo = Model.Settings.Logo;

            // Iterate GetImages and yield each output immediately
            await foreach (var output in base.GetImages(token))
                yield return output;
        }
        finally { cancellationSource?.Dispose(); }
    }

    /// <summary>
    /// Same sequence as Export, but the base writes XPS into the stream.
    /// </summary>
    public async Task<int?> GetXps(Stream stream, CancellationToken cancellation)
    {
        var cancellationSource = CancellationTokenSource.CreateLinkedTokenSource(Model.CancellationSource.Token, cancellation);
        try
        {
            var token = cancellationSource.Token;

            Campaign = Model.Settings.Campaign;
            Student = Model.Settings.Student;
            Staff = Model.Settings.Staff;
            School = Model.Settings.School;
            Group = Model.Settings.Group;
            SchoolLogo = Model.Settings.Logo;

            await base.GetXps(stream, token);
            return _totalRows;
        }
        finally { cancellationSource?.Dispose(); }
    }

    #region Private Methods

    private protected override void ComposeHeader(IContainer container)
    {
        // ShowOnce limits the banner to the first page it appears on, not every page.
        container.ShowOnce().Column(co =>
        {
            co.Spacing(10);
            co.Item().BorderBottom(1).BorderColor(BorderColor).Background(BackgroundColor).Row(row =>
            {
                row.AutoItem().PaddingTop(15).PaddingLeft(15).Component(new SchoolComponent(School));
                row.RelativeItem();
                // The logo option defaults to on. A non-null but empty logo array gets a 50 by 50
                // placeholder instead of being dropped.
                if (GetOption("show_school_logo", true) && SchoolLogo != null)
                    row.AutoItem()
                        .PaddingTop(25).PaddingRight(5).AlignCenter()
                        .Width(50)
                        .Image(SchoolLogo.Length != 0
                            ? SchoolLogo
                            : Placeholders.Image(50, 50));
                // Fixed 5-point gap that keeps the logo off the right edge.
                row.ConstantItem(5);
            });
        });
    }

    private protected override void ComposeIntro(IContainer container, StudentModel? student = default, GroupModel? group = default,
        string? title = default, string? subtitle = default, string? footer = default)
    {
        container.Row(row =>
        {
            // Relative items on both sides centre the auto-sized title block.
            row.RelativeItem();
            row.AutoItem().Background(BackgroundColor).PaddingVertical(10).Column(column =>
            {
                column.Item().AlignCenter().BorderBottom(0.5f).BorderColor(BorderColor).PaddingBottom(5)
                    .Text(title)
                    .FontColor(ColorForeground)
                    .FontSize(14)
                    .SemiBold();
                if (subtitle.NotEmpty()) column.Item().AlignCenter().Text(subtitle).FontSize(8).Medium();
                // Uses the builder's Group property set from the settings.
                if (Group != null) column.Item().AlignCenter().Text(Group.FullName).FontSize(13).Medium();
                if (Campaign != null) column.Item().AlignCenter().Text(Campaign.Name).FontSize(8);
            });
            row.RelativeItem();
        });
    }

    private protected override void ComposeBody(IContainer container)
    {
        // Reset so a second export on this instance does not add to the previous total.
        _totalRows = null;
        container.PaddingVertical(20).Column(column =>
        {
            column.Spacing(5);
            foreach (var data in Model)
            {
                // Empty sections get no intro, no table, no page break and no count. For example,
                // with three sections where the second is empty, this writes two intros and two
                // breaks, and _totalRows ends at 2.
                if (!data.IsEmpty().Result)
                {
                    column.Item().Element(e => ComposeIntro(
                            e, Student,
                            title: data.Title,
                            subtitle: data
                                .SubTitle));
                    column.Item().Component(new DataExportComponent(data));
                    // Each section ends with a break, so the next section starts on a fresh page.
                    column.Item().PageBreak();
                    _totalRows = _totalRows is null ? 1 : _totalRows + 1;
                }
            }

            // Placed after the loop, so the signing block appears once, after the last section's
            // page break.
            column.Item().PaddingTop(25).AlignCenter().Element(e => ComposeSigning(e));
        });
    }

    #endregion
}
