/*
 * Lays out one classic school report card per student in a single QuestPDF document, with a page
 * break between students. Callers first feed per-student BulletinContext entries, a grading system
 * and a discipline order through the chainable setters. Those three fields are read only inside
 * the ComposeHeader, ComposeBody and ComposeFooter overrides of the PdfBuilder base, so they must
 * be set before the document is composed. For each context, the body sorts the context's rank
 * entries into discipline, term and campaign ranks and passes them to private block composers for
 * the school, student, marks, averages and signature blocks. Three small style helpers keep the
 * marks table cells uniform.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Evaluations.Assiduity;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;


using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.Academics.Reporting.Reports.Bulletins.Models;

/// <summary>
/// Reproduces the block-based school bulletin (Relevé de Notes) layout:
/// header block → school info block → student info block → marks table → assiduity and averages block
/// → distinctions, sanctions and signatures block → footer block.
/// </summary>
internal class BulletinBuilderClassic
    : PdfBuilder<MarkModel, BulletinBuilderClassic>, IBulletinBuilder
{
    // --- state ---

    private readonly HashSet<BulletinContext> _contexts = [];
    /// <summary>
    /// The grading system turns each discipline average into a grade and an appreciation in the
    /// marks table. It stays null until the matching With overload is called, and every discipline
    /// row reads it once.
    /// </summary>
    private GradingSystemModel? _gradingSystem;
    /// <summary>
    /// Starts empty, so until the second With overload runs every discipline gets index -1. The
    /// marks table then keeps the order in which disciplines first appear among the marks, because
    /// GroupBy keeps first-occurrence order and OrderBy is stable.
    /// </summary>
    private Id[] _disciplines = [];

    /// <summary>
    /// The settings object goes straight to the PdfBuilder base, and only the two options below are
    /// changed here. Other switches, such as show_rank and show_school_logo, are read later with a
    /// default of true given at each GetOption call.
    /// </summary>
    public BulletinBuilderClassic(ExportSettings settings)
        : base(settings)
    {
        // The footer and QR code are turned off by default for this layout; ComposeFooter is still
        // defined should the option be turned back on.
        SetOption("show_footer", false);
        SetOption("show_qrcode", false);
    }

    #region Overrides

    /// <summary>
    /// The layout name shown for this builder comes from the R resources rather than from a literal
    /// in this class.
    /// </summary>
    public override string ModelName => R.Classic;

    #endregion

    #region Chainable setters

    /// <summary>
    /// Contexts go into a HashSet, so a context equal to one already held, by whatever equality
    /// BulletinContext defines, is dropped and never yields a second report card. Each remaining
    /// context becomes one student page in ComposeBody, in the set's enumeration order. That order
    /// also sets the report card numbers.
    /// </summary>
    public IBulletinBuilder Add(BulletinContext context)
    {
        // The builder itself is returned so the setters can be chained in any order before
        // generation. Nothing is rendered at this point.
        _contexts.Add(context);
        return this;
    }

    /// <summary>
    /// The last grading system passed wins, because the field is simply overwritten. Every
    /// discipline row of every student uses this one system.
    /// </summary>
    public IBulletinBuilder With(GradingSystemModel gradingSystem)
    {
        _gradingSystem = gradingSystem;
        return this;
    }

    /// <summary>
    /// The activities argument is accepted to satisfy the interface but is not stored; only the
    /// discipline order is kept.
    /// </summary>
    public IBulletinBuilder With(Id[] activities,
                                 Id[] disciplines)
    {
        // This array sets the row order of the marks table; disciplines absent from it sort first,
        // because Array.IndexOf returns -1 for them.
        _disciplines = disciplines;
        return this;
    }

    #endregion

    #region Document blocks

    /// <summary>
    /// The header has three equal columns: up to four institutional lines on the left, the report
    /// card title and term name in the middle, and up to four lines plus the campaign name on the
    /// right. It reads only school, term and campaign values and no per-student data, so it is
    /// identical for every student in the document.
    /// </summary>
    private protected override void ComposeHeader(IContainer container)
    {
        // Every header line is optional; a null setting or a blank line simply leaves that line
        // out.
        var documentHeader = School?.Organization?.Setting?.DocumentHeader;
        // Each of the three RelativeItem calls has no weight, so each takes one equal share. The
        // left, centre and right blocks therefore get a third of the width whatever their text
        // length, and long lines wrap inside their own third.
        container.PaddingBottom(2)
                 .Row(row =>
                 {
                     // LEFT block
                     row.RelativeItem()
                        .Column(left =>
                        {
                            // Font weight and size step down from line to line: the first left
                            // line is 8 point bold, the second and third are 7 point semi-bold,
                            // and the fourth is plain 7 point. The null-conditional access means a
                            // missing DocumentHeader skips all four lines instead of throwing.
                            if (!string.IsNullOrWhiteSpace(documentHeader?.LeftLine1))
                                left.Item()
                                    .Text(documentHeader.LeftLine1)
                                    .FontSize(8)
                                    .Bold()
                                    .FontFamilyFallback();

                            if (!string.IsNullOrWhiteSpace(documentHeader?.LeftLine2))
                                left.Item()
                                    .Text(documentHeader.LeftLine2)
                                    .FontSize(7)
                                    .SemiBold()
                                    .FontFamilyFallback();

                            if (!string.IsNullOrWhiteSpace(documentHeader?.LeftLine3))
                                left.Item()
                                    .Text(documentHeader.LeftLine3)
                                    .FontSize(7)
                                    .SemiBold()
                                    .FontFamilyFallback();

                            if (!string.IsNullOrWhiteSpace(documentHeader?.LeftLine4))
                                left.Item()
                                    .Text(documentHeader.LeftLine4)
                                    .FontSize(7)
                                    .FontFamilyFallback();
                        });

                     // CENTER block: report card title
                     row.RelativeItem()
                        .AlignCenter()
                        .AlignMiddle()
                        .Padding(3)
                        .Column(center =>
                        {
                            // The title resource is upper-cased with ToUpper, which uses the
                            // current culture's casing rules. The result is printed at 10 points,
                            // one point smaller than the term name below it.
                            center.Item()
                                  .AlignCenter()
                                  .Text(R.Report_Card.ToUpper())
                                  .FontSize(10)
                                  .Bold()
                                  .FontFamilyFallback();

                            // Unlike the side lines, the term name has no blank check, so the
                            // centre block always writes this second item even when no term is
                            // set.
                            center.Item()
                                  .AlignCenter()
                                  .Text(Term?.Name)
                                  .FontSize(11)
                                  .Bold()
                                  .FontFamilyFallback();
                        });

                     // RIGHT block
                     row.RelativeItem()
                        .AlignRight()
                        .AlignMiddle()
                        .Column(right =>
                        {
                            // The right-hand lines mirror the left ones, but the first is 8 point
                            // without bold and the rest are plain 7 point. Each item is aligned
                            // right so short lines hug the outer edge.
                            if (!string.IsNullOrWhiteSpace(documentHeader?.RightLine1))
                                right.Item()
                                     .AlignRight()
                                     .Text(documentHeader.RightLine1)
                                     .FontSize(8)
                                     .FontFamilyFallback();

                            if (!string.IsNullOrWhiteSpace(documentHeader?.RightLine2))
                                right.Item()
                                     .AlignRight()
                                     .Text(documentHeader.RightLine2)
                                     .FontSize(7)
                                     .FontFamilyFallback();

                            if (!string.IsNullOrWhiteSpace(documentHeader?.RightLine3))
                                right.Item()
                                     .AlignRight()
                                     .Text(documentHeader.RightLine3)
                                     .FontSize(7)
                                     .FontFamilyFallback();

                            if (!string.IsNullOrWhiteSpace(documentHeader?.RightLine4))
                                right.Item()
                                     .AlignRight()
                                     .Text(documentHeader.RightLine4)
                                     .FontSize(7)
                                     .FontFamilyFallback();

                            // The campaign name closes the right block at 9 point bold. Unlike the
                            // four setting lines, it is written without a blank check.
                            right.Item()
                                 .AlignRight()
                                 .Text(Campaign?.Name)
                                 .FontSize(9)
                                 .Bold()
                                 .FontFamilyFallback();
                        });
                 });
    }

    /// <summary>
    /// For each context, the body stacks five blocks: school info, student info, marks table,
    /// absence and averages, then distinctions and signatures. All ranks come from the same
    /// context.Ranks list and are told apart only by which of TermId, DisciplineId and CampaignId
    /// are set. That yields four kinds of entry: discipline entries for the current term, the
    /// overall entry for the current term, every overall term entry, and the campaign-wide entry.
    /// </summary>
    private protected override void ComposeBody(IContainer container)
    {
        container.PaddingVertical(1)
                 .Column(column =>
                 {
                     // Two points of spacing separate the stacked blocks. The page break added at
                     // the end of each student is also an item of this column.
                     column.Spacing(2);

                     var contexts = _contexts.ToList();
                     // Contexts are copied to a list so each one has a stable index; the index
                     // drives the page break test and the report card number shown on the student
                     // block.
                     foreach (var (context, index) in contexts.Select((c, i) => (c, i)))
                     {
                         // The student is passed to ComposeStudentInfo without a null check, and
                         // that method reads student.Number directly, so each context has to carry
                         // a student.
                         var student = context.Student;
                         // A null mark collection becomes an empty list, so the marks table still
                         // renders its headers and a totals row of zero coefficient and 0.00.
                         var studentMarks = context.Marks?.ToList() ?? [];
                         // A missing assiduity summary is replaced by a default instance so the
                         // absence table never dereferences null.
                         var assiduity = context.Assiduity ?? new AssiduitySummary();

                         // Build discipline rank dictionary keyed by discipline Id
                         var disciplineRanks = context.Ranks
                                                      .Where(r => r.DisciplineId.HasValue
                                                               && r.TermId == Term?.Id)
                                                      .ToDictionary(
                                                          r => r.DisciplineId!.Value,
                                                          r => r.Rank?.Rank    ?? 0);

                         // Find the rank for the current term (used for totals, lower section)
                         var rank = context.Ranks
                                           .FirstOrDefault(r => r.TermId.HasValue
                                                             && r.TermId == Term?.Id
                                                             && r.DisciplineId == null)
                                           ?.Rank ?? new StudentRank();

                         // Build ordered list of all term ranks
                         var termRanks = context.Ranks
                                                .Where(r => r.TermId.HasValue
                                                         && r.DisciplineId == null)
                                                .OrderBy(r => r.Rank?.StartOn)
                                                .ToList();

                         // The school block reads only shared school values, so it is repeated
                         // unchanged at the top of every student's page.
                         column.Item().Element(ComposeSchoolInfo);
                         // The zero-based loop index, not a student field, becomes the report card
                         // number, so the numbering follows the order in which the contexts are
                         // enumerated. For example, the third context prints 03 before the slash.
                         column.Item().Element(e => ComposeStudentInfo(
                                                    e, student, index,
                                                    context.Photo));
                         // disciplineRanks, built above with ToDictionary, links each discipline
                         // to its rank, and ToDictionary throws on a duplicate key. Ranks may
                         // therefore hold at most one entry per discipline for the current term.
                         // The class size passed here is the TotalStudents of the overall term
                         // rank, not of the discipline entry. With a discipline rank of 4 and a
                         // class of 32, the Rang cell reads 4/32. An entry whose Rank object is
                         // null is stored as 0 and printed as a dash.
                         column.Item().Element(e => ComposeMarksTable(
                                                    e,
                                                    studentMarks,
                                                    disciplineRanks,
                                                    rank.TotalStudents,
                                                    _disciplines));
                         // The current term rank feeds the class results column. termRanks lists
                         // every term's overall entry, ordered by the start date on its Rank.
                         // Entries whose Rank is null have no start date and sort first, because
                         // OrderBy's default comparer puts a null key before any value.
                         column.Item().Element(e => ComposeBottomSection(
                                                    e,
                                                    rank,
                                                    assiduity,
                                                    termRanks));

                         // The campaign rank is the entry with a campaign Id and neither a term
                         // nor a discipline; without one, a default StudentRank keeps the annual
                         // cells from reading null.
                         var campaignRank =
                             context.Ranks
                                    .FirstOrDefault(r => r.CampaignId.HasValue
                                                      && r.TermId     == null
                                                      && r.DisciplineId == null)
                                    ?.Rank ?? new StudentRank();
                         // The annual average and annual rank cells read only campaignRank. When
                         // no campaign-wide entry exists, the default StudentRank built above is
                         // used, and its Avg and TotalStudents decide whether those cells show
                         // anything.
                         column.Item().Element(e => ComposeLowerSection(
                                                    e,
                                                    rank,
                                                    campaignRank));

                         // A page break is added after every student except the last, giving one
                         // page per student with no trailing blank page.
                         if (index < contexts.Count - 1)
                             column.Item().PageBreak();
                     }
                 });
    }

    /// <summary>
    /// The footer is one Text call: the legal notice resource, then Environment.NewLine, then the
    /// application link. The spaces written around the newline end up at the end of the first line
    /// and the start of the second.
    /// </summary>
    private protected override void ComposeFooter(IContainer container)
    {
        // When the business setting or its AppLink is null, the interpolation inserts an empty
        // string, so the second footer line holds only the leading space.
        container.AlignCenter()
                 .PaddingVertical(2)
                 .Text($"{R.Bulletin_Legal_Footer} {Environment.NewLine} {_businessSetting?.AppLink?.AbsoluteUri}")
                 .FontSize(7)
                 .Italic()
                 .FontFamilyFallback();
    }

    #endregion

    #region Helper block composers

    /// <summary>
    /// The school block is one bordered row with three parts: an optional logo, the school name
    /// with postal address and phone, and a fixed-width column of code, status and email boxes.
    /// Every school value is read through null-conditional chains, so a missing organization or
    /// address gives null values rather than a null reference at the point of access.
    /// </summary>
    private void ComposeSchoolInfo(IContainer container)
    {
        // This block sets its default text to 8 point Roboto directly, while the student, marks
        // and bottom blocks use _fontFamily, so changing the shared font family does not reach
        // this block.
        container.Padding(2)
                 .DefaultTextStyle(x => x.FontSize(8).FontFamily("Roboto"))
                 .Border(1)
                 .BorderColor(BorderColor)
                 .Column(col =>
                 {
                     // Within the row, the logo is an auto-sized item capped at 200 by 40 points,
                     // and the box column takes a constant 180 points. The name and address column
                     // gets whatever width is left, so a wide logo narrows it.
                     col.Item()
                        .Row(row =>
                        {
                            // The logo is drawn only when the option is on and the image has
                            // bytes; an empty array is treated as no logo.
                            if (GetOption("show_school_logo", true)
                                && SchoolLogo is { Length: > 0, })
                                row.AutoItem()
                                   .MaxWidth(200)
                                   .MaxHeight(40)
                                   .PaddingRight(5)
                                   .Image(SchoolLogo)
                                   .FitArea();

                            // The name column is centred vertically against the logo and box
                            // column, so a short name sits midway down the block rather than at
                            // its top.
                            row.RelativeItem()
                               .AlignMiddle()
                               .Column(info =>
                               {
                                   info.Item()
                                       .Text(text =>
                                       {
                                           text.Span(R.School_Name + " : ")
                                               .SemiBold();
                                           text.Span(School?.Organization?.Name)
                                               .Bold()
                                               .FontSize(9);
                                       });

                                   // Address and phone share one row split into two equal halves,
                                   // with the phone half aligned right. Only the phone label and
                                   // value are semi-bold; the address is plain.
                                   info.Item()
                                       .PaddingTop(1)
                                       .Row(addrRow =>
                                       {
                                           addrRow.RelativeItem()
                                                  .Text(text =>
                                                  {
                                                      text.Span(R.Postal_Address + " : ");
                                                      text.Span(School?.Organization?.Address?.Street);
                                                  });

                                           addrRow.RelativeItem()
                                                  .AlignRight()
                                                  .Text(text =>
                                                  {
                                                      text.Span(R.Phone_Number + " : ")
                                                          .SemiBold();
                                                      text.Span(School?.Organization?.Address?.Phone)
                                                          .SemiBold();
                                                  });
                                       });
                               });

                            // The fixed 180 point width keeps the code, status and email boxes the
                            // same size whatever the school name length.
                            row.ConstantItem(180)
                               .PaddingLeft(10)
                               .Column(box =>
                               {
                                   // Each of the three boxes draws its own one point border in
                                   // BorderColor, so they stack as separate framed lines inside
                                   // the 180 point column rather than as one shared frame.
                                   box.Item()
                                      .Border(1)
                                      .BorderColor(BorderColor)
                                      .PaddingHorizontal(4)
                                      .PaddingVertical(1)
                                      .Text(text =>
                                      {
                                          text.Span(R.Code + " : ")
                                              .SemiBold();
                                          text.Span(School?.Organization?.Number)
                                              .Bold();
                                      });

                                   box.Item()
                                      .Border(1)
                                      .BorderColor(BorderColor)
                                      .PaddingHorizontal(4)
                                      .PaddingVertical(1)
                                      .Text(text =>
                                      {
                                          text.Span(R.Status_Label + " : ");
                                          // Fields with no data source print a blank line to be
                                          // filled in by hand.
                                          text.Span(_inputPlaceholder)
                                              .SemiBold();
                                      });

                                   box.Item()
                                      .Border(1)
                                      .BorderColor(BorderColor)
                                      .PaddingHorizontal(4)
                                      .PaddingVertical(1)
                                      .Text(text =>
                                      {
                                          // The email value is both semi-bold and underlined, the
                                          // only underlined text in the school block.
                                          text.Span(R.Email + " : ");
                                          text.Span(School?.Organization?.Address?.Email)
                                              .SemiBold()
                                              .Underline();
                                      });
                               });
                        });
                 });
    }

    /// <summary>
    /// The student block is a four-column table of four rows, with three text cells per row plus
    /// one photo cell spanning all four rows. index is the zero-based position of the context in
    /// the body loop, and photo comes from the context.
    /// </summary>
    private void ComposeStudentInfo(
        IContainer container,
        StudentModel student,
        int index,
        byte[]? photo = null)
    {
        // Default text here is 8 point in _fontFamily. Individual spans override the size, as the
        // student name does at 11 points.
        container.PaddingVertical(1)
                 .Border(1)
                 .BorderColor(BorderColor)
                 .DefaultTextStyle(x => x.FontSize(8).FontFamily(_fontFamily))
                 .Table(table =>
                  {
                      // 4 columns: [identity] [birth & nationality] [status] [photo]
                      table.ColumnsDefinition(columns =>
                      {
                          // The four relative widths add up to 11, so the identity column takes
                          // 4/11 of the width and the photo column 1.5/11.
                          columns.RelativeColumn(4);
                          columns.RelativeColumn(3);
                          columns.RelativeColumn(2.5f);
                          columns.RelativeColumn(1.5f);
                      });

                      // Row 1: Student name | Gender | Repeater | Photo (spans rows 1-4)
                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                                 {
                                     // The full name has no label and no empty-string fallback,
                                     // unlike the later fields, which fall back to an empty string
                                     // when Account is null.
                                     text.Span(student.Account?.FullName)
                                         .Bold()
                                         .FontSize(11);
                                 });

                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                                 {
                                     text.Span(R.Gender_Label + " : ")
                                         .SemiBold();
                                     // When Account is null, the whole chain, including GetName,
                                     // short-circuits to null, and the empty-string fallback
                                     // leaves only the label visible.
                                     text.Span(student.Account?.Gender.GetName() ?? "");
                                 });

                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                                 {
                                     text.Span(R.Repeater + " : ")
                                         .SemiBold();
                                     text.Span(_inputPlaceholder);
                                 });

                      // Spanning four rows, the photo cell takes the fourth column of rows 1 to 4,
                      // so each later row supplies only three cells; adding or removing a cell in
                      // those rows shifts every following cell.
                      table.Cell()
                           .RowSpan(4)
                           .Padding(2)
                           .AlignCenter()
                           .AlignMiddle()
                           .Border(1)
                           .BorderColor(BorderColor)
                           .Padding(3)
                           .MinHeight(50)
                           .Element(cell =>
                            {
                                // Without the option or without photo bytes, a grey PHOTO label
                                // keeps the frame at its 50 point height.
                                if (GetOption(KnownPdfOptions.ShowStudentPhoto)
                                    && photo is { Length: > 0, })
                                    cell.Image(photo)
                                        .FitArea();
                                else
                                    cell.Height(50)
                                        .AlignCenter()
                                        .AlignMiddle()
                                        .Text("PHOTO")
                                        .FontSize(7)
                                        .FontColor(
                                         Colors.Grey.Medium);
                            });

                      // Row 2: Matricule | Né(e) le | Scholar
                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                                 {
                                     text.Span(R.Matricule + " : ")
                                         .SemiBold();
                                     // The matricule comes from the student itself rather than
                                     // from Account, so it prints even when the account is
                                     // missing. It falls back to an empty string when Number is
                                     // null.
                                     text.Span(student.Number ?? "")
                                         .Bold();
                                 });

                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                                 {
                                     text.Span(R.Born_on + " ")
                                         .SemiBold();
                                     // The birth date passes through ToShortDate. As with gender,
                                     // a null Account skips the call and prints an empty value.
                                     text.Span(student.Account?.DateOfBirth.ToShortDate() ?? "")
                                         .Bold();
                                 });

                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                                 {
                                     text.Span(R.Scholar + " : ")
                                         .SemiBold();
                                     text.Span(_inputPlaceholder);
                                 });

                      // Row 3: Group | Lieu de naissance | Boarder
                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                           {
                               text.Span(R.Group + " : ")
                                   .SemiBold();
                               // The group comes from the builder's shared Group, not from the
                               // student, so every student page in one document shows the same
                               // group name.
                               text.Span(Group?.FullName ?? "")
                                   .Bold();
                           });

                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                                 {
                                     text.Span(R.Place_of_Birth + " :");
                                     // The place of birth printed here is the city of the student
                                     // account's address, read through the same null-conditional
                                     // chain as the other account fields.
                                     text.Span(student.Account?.Address?.City ?? "")
                                         .Bold();
                                 });

                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                                 {
                                     text.Span(R.Boarder + " : ")
                                         .SemiBold();
                                     text.Span(_inputPlaceholder);
                                 });

                      // Row 4: N° d'enregistrement | Nationalité | Assigned
                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text($"{R.Report_Card_Number} {index + 1:D2}/{Group?.StudentsCount}");

                      // Row 4 opens with the report card number, which formats index + 1 with D2
                      // over the group's StudentsCount. The first context in a group of 35 prints
                      // 01/35 and the twelfth prints 12/35. From the hundredth context on, the
                      // number grows to three digits, since D2 only pads.
                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                           {
                               text.Span(R.Nationality_Label + " :")
                                   .SemiBold();
                               // Nationality follows the gender pattern: GetName on the account's
                               // value, with an empty string when Account is null.
                               text.Span(student.Account?.Nationality.GetName() ?? "")
                                   .Bold();
                           });

                      table.Cell()
                           .PaddingHorizontal(2)
                           .PaddingVertical(1)
                           .Text(text =>
                           {
                               text.Span(R.Assigned_Label + " :")
                                   .SemiBold();
                               text.Span(_inputPlaceholder);
                           });
                  });
    }

    /// <summary>
    /// Groups the student's marks by discipline, averages each group, and writes one nine-cell row
    /// per discipline followed by a partial totals row. disciplineFilter only orders the rows. A
    /// discipline missing from it is still shown, sorted first, and a discipline listed in it but
    /// without marks gets no row.
    /// </summary>
    private void ComposeMarksTable(
        IContainer container,
        IReadOnlyCollection<MarkModel> marks,
        IReadOnlyDictionary<Id, int> disciplineRanks,
        int totalStudents,
        Id[] disciplineFilter)
    {
        // Order by the position in the DisciplineIds array
        var disciplines = marks
                         .GroupBy(e => e.DisciplineId)
                         .Select(g =>
                          {
                              // Name, weight and teacher come from the first mark of each group,
                              // so all marks of one discipline are expected to share them.
                              var first = g.First();
                              // Each row object keeps the discipline Id for the rank lookup and
                              // the ordering, and keeps the group's marks sorted by exam date.
                              // first.Discipline is read without a null check, so every mark needs
                              // its Discipline set.
                              return new
                              {
                                  DisciplineId =
                                      g.Key,
                                  DisciplineName =
                                      first.Discipline.Name,
                                  Weight = first.Weight,
                                  Marks =
                                      g.OrderBy(e => e.ExamDate)
                                       .ToList(),
                                  Teacher =
                                      first.Corrector?.RemovePrefix(
                                          R.Graded_by),
                              };
                          })
                         .OrderBy(d => Array.IndexOf(disciplineFilter,
                                                     d.DisciplineId))
                         .ToList();

        // The whole table sits on BackgroundColor. Data cells set no background of their own, so
        // they show the same colour as the header and totals cells, and the table's bottom border
        // closes the totals row.
        container.BorderBottom(1)
                 .BorderColor(BorderColor)
                 .Background(BackgroundColor)
                 .DefaultTextStyle(x => x.FontSize(7.5f).FontFamily(_fontFamily))
                 .Table(table =>
                  {
                      // 9 columns
                      table.ColumnsDefinition(columns =>
                      {
                          // The widths must stay at nine columns to match the nine cells written
                          // for each discipline row.
                          columns.RelativeColumn(3.5f); // 0 Disciplines
                          // The nine relative widths add up to 17.2. The discipline column
                          // therefore gets about a fifth of the table width (3.5/17.2), and the
                          // Coef and Rang columns about six percent each.
                          columns.RelativeColumn(1.5f); // 1 Moy./20
                          columns.RelativeColumn(1f);   // 2 Coef
                          columns.RelativeColumn(1.5f); // 3 Total note
                          columns.RelativeColumn(1f);   // 4 Rang
                          columns.RelativeColumn(1.2f); // 5 Grade
                          columns.RelativeColumn(3f);   // 6 NOMS & PRENOMS (merged)
                          columns.RelativeColumn(2.5f); // 7 APPRECIATIONS (merged)
                          columns.RelativeColumn(2f);   // 8 SIGNATURES (merged)
                      });

                      // === Header rows ===
                      // Row 1: column header text spanning 2 rows + merged section titles
                      table.Header(header =>
                      {
                          // Column 0: Disciplines (rowspan 2)
                          header.Cell()
                                .RowSpan(2)
                                .Element(HeaderCellStyle)
                                .AlignMiddle()
                                .Text(R.Disciplines)
                                .SemiBold();

                          // Column 1: Moy./20 (rowspan 2)
                          header.Cell()
                                .RowSpan(2)
                                .Element(HeaderCellStyle)
                                .AlignCenter()
                                .AlignMiddle()
                                .Text(R.Avg_out_of_20)
                                .SemiBold();

                          // Column 2: Coef (rowspan 2)
                          header.Cell()
                                .RowSpan(2)
                                .Element(HeaderCellStyle)
                                .AlignCenter()
                                .AlignMiddle()
                                .Text(R.Coefficient)
                                .SemiBold();

                          // Column 3: Total note (rowspan 2)
                          header.Cell()
                                .RowSpan(2)
                                .Element(HeaderCellStyle)
                                .AlignCenter()
                                .AlignMiddle()
                                .Text(R.Weighted_Mark)
                                .SemiBold();

                          // Column 4: Rang (rowspan 2)
                          header.Cell()
                                .RowSpan(2)
                                .Element(HeaderCellStyle)
                                .AlignCenter()
                                .AlignMiddle()
                                .Text(R.Rank)
                                .SemiBold()
                                .Italic();

                          // Column 5: annual average (rowspan 2)
                          header.Cell()
                                .RowSpan(2)
                                .Element(HeaderCellStyle)
                                .AlignCenter()
                                .AlignMiddle()
                                .Text(R.Annual_Avg)
                                .SemiBold()
                                .Italic();

                          // NOMS & PRENOMS (colspan 3 = NOMS & PRENOMS + APPRECIATIONS + SIGNATURES)
                          header.Cell()
                                .ColumnSpan(3)
                                .Element(HeaderCellStyle)
                                .AlignCenter()
                                .Text(R.Teachers_Header)
                                .SemiBold();

                          // Sub-row for 3 merged section titles
                          header.Cell()
                                .Element(HeaderCellStyle)
                                .AlignCenter()
                                .Text(R.Full_Name)
                                .FontSize(6)
                                .SemiBold();

                          // The six two-row cells fill columns 0 to 5 of both header rows, and the
                          // teachers title spans columns 6 to 8 of the first. These three cells
                          // therefore land in the free slots 6, 7 and 8 of the second row, because
                          // cells without a position go into the first free slot.
                          header.Cell()
                                .Element(HeaderCellStyle)
                                .AlignCenter()
                                .Text(R.Appreciations)
                                .FontSize(6)
                                .SemiBold();

                          // Because these cells are declared inside table.Header, QuestPDF repeats
                          // both header rows at the top of each page when a long marks table
                          // breaks across pages.
                          header.Cell()
                                .Element(HeaderCellStyle)
                                .AlignCenter()
                                .Text(R.Signatures)
                                .FontSize(6)
                                .SemiBold();
                      });

                      // Totals are summed inside the row loop, so they only ever cover the
                      // disciplines shown.
                      int    totalCoefficient = 0;
                      // Both totals accumulate unrounded values, so the printed total can differ
                      // from the sum of the printed rows. For example, two rows whose weighted
                      // mark is 24.333… each print 24.33, yet the total is 48.666… and prints
                      // 48.67.
                      double totalWeighted    = 0d;

                      // Rows are written in the order built above, and each iteration both writes
                      // its nine cells and adds to the totals. Skipping a row here therefore also
                      // drops it from the totals.
                      foreach (var discipline in disciplines)
                      {
                          // A discipline with no marks averages 0 instead of throwing, since
                          // Average on an empty sequence throws.
                          var avg = discipline.Marks.Count > 0
                                        ? discipline.Marks.Average(e => e.Score)
                                        : 0d;
                          // Worked through for marks 12, 13.5 and 11 in one discipline: the
                          // average is 12.1666…, printed as 12.17. With a coefficient of 2, the
                          // weighted mark is 24.333…, printed as 24.33. The grade below is looked
                          // up for 12.1666….
                          var coefficient = discipline.Weight;
                          // The weighted mark is the plain average times the coefficient; for
                          // example an average of 12.50 with coefficient 3 gives 37.50.
                          var weighted    = avg * coefficient;

                          // totalCoefficient is an int, so the weights are summed as integers. A
                          // discipline with weight 0 still gets a row but adds nothing to either
                          // total.
                          totalCoefficient += coefficient;
                          totalWeighted    += weighted;

                          // The grade and appreciation come from the grading system for the
                          // unrounded average, not the two-decimal value printed.
                          var (grade, appreciation) = _gradingSystem.Grade(avg);

                          // Discipline name
                          table.Cell()
                               .Element(DataCellStyle)
                               .Text(discipline.DisciplineName)
                               .SemiBold();
                          // Moy./20
                          table.Cell()
                               .Element(DataCellStyle)
                               .AlignCenter()
                               .Text($"{avg:F2}")
                               .Bold();
                          // Coef
                          table.Cell()
                               .Element(DataCellStyle)
                               .AlignCenter()
                               .Text(coefficient.ToString());
                          // Total note
                          table.Cell()
                               .Element(DataCellStyle)
                               .AlignCenter()
                               .Text($"{weighted:F2}");
                          // Rang
                          table.Cell()
                               .Element(DataCellStyle)
                               .AlignCenter()
                               .Text(GetOption("show_rank", true)
                                     && disciplineRanks.TryGetValue(discipline.DisciplineId, out var rank)
                                     && rank > 0
                                         ? $"{rank}/{totalStudents}"
                                         : "—")
                               .Italic();
                          // Grade
                          table.Cell()
                               .Element(DataCellStyle)
                               .AlignCenter()
                               .Text(grade)
                               .Italic();

                          // NOMS & PRENOMS — teacher name
                          table.Cell()
                               .Element(DataCellStyle)
                               .Text(discipline.Teacher ?? string.Empty)
                               .Italic();

                          // APPRECIATIONS — grading system appreciation
                          table.Cell()
                               .Element(DataCellStyle)
                               .AlignCenter()
                               .Text(appreciation)
                               .Italic();

                          // SIGNATURES — empty per column design
                          table.Cell()
                               .Element(DataCellStyle)
                               .Text(string.Empty);
                      }

                      // === Totals row ===
                      table.Cell()
                           .Element(TotalCellStyle)
                           .Text(R.Total)
                           .SemiBold();
                      // The average column of the totals row is left empty; only the coefficient
                      // sum and weighted sum are printed, and the last five columns get no cell.
                      table.Cell()
                           .Element(TotalCellStyle);
                      // The coefficient sum lands in column 2 and the weighted sum in column 3,
                      // directly under the Coef and Total note columns, because the label and the
                      // empty average cell fill columns 0 and 1 first.
                      table.Cell()
                           .Element(TotalCellStyle)
                           .AlignCenter()
                           .Text(totalCoefficient.ToString())
                           .SemiBold();
                      // For example rows of 37.50 with coefficient 3 and 24.00 with coefficient 2
                      // give a coefficient total of 5 and a weighted total of 61.50.
                      table.Cell()
                           .Element(TotalCellStyle)
                           .AlignCenter()
                           .Text($"{totalWeighted:F2}")
                           .SemiBold();
                  });
    }

    /// <summary>
    /// The bottom section is a bordered row of three equal columns. The first holds absence hours
    /// for the term, the second each term's general average and rank, and the third the class
    /// average, highest and lowest averages for the current term.
    /// </summary>
    private void ComposeBottomSection(
        IContainer container,
        StudentRank rank,
        AssiduitySummary assiduity,
        IReadOnlyList<RankContext> termRanks)
    {
        // Default text is 7 point in _fontFamily for all three columns. The column titles repeat
        // the 7 point size explicitly and add bold or semi-bold.
        container.PaddingVertical(1)
                 .Border(1)
                 .BorderColor(BorderColor)
                 .DefaultTextStyle(x => x.FontSize(7).FontFamily(_fontFamily))
                 .Row(row =>
                  {
                      // Left column: assiduity summary
                      row.RelativeItem()
                         .BorderRight(1)
                         .BorderColor(BorderColor)
                         .Padding(3)
                         .Column(col =>
                          {
                              // Assiduity table
                              col.Item()
                                 .PaddingBottom(2)
                                 .Text($"{R.Hours_of_Absence} {Term?.Name}")
                                 .FontSize(7)
                                 .Bold();

                              // The absence table is a relative label column and a 40 point value
                              // column. Cells are written in label-then-value pairs, so each pair
                              // forms one row: Total, Justified and Unjustified, in that order.
                              col.Item()
                                 .Table(absTable =>
                                  {
                                      absTable.ColumnsDefinition(c =>
                                      {
                                          c.RelativeColumn(1);
                                          c.ConstantColumn(40);
                                      });
                                      absTable.Cell()
                                              .Border(1)
                                              .BorderColor(BorderColor)
                                              .Padding(1)
                                              .Text(R.Total);
                                      // The total is printed as stored in the summary and is not
                                      // recomputed from the justified and unjustified rows. The
                                      // three numbers use plain ToString with no formatting.
                                      absTable.Cell()
                                              .Border(1)
                                              .BorderColor(BorderColor)
                                              .Padding(1)
                                              .AlignCenter()
                                              .Text(assiduity.Total.ToString())
                                              .SemiBold();

                                      absTable.Cell()
                                              .Border(1)
                                              .BorderColor(BorderColor)
                                              .Padding(1)
                                              .Text(R.Justified);
                                      absTable.Cell()
                                              .Border(1)
                                              .BorderColor(BorderColor)
                                              .Padding(1)
                                              .AlignCenter()
                                              .Text(assiduity.Justified.ToString());

                                      absTable.Cell()
                                              .Border(1)
                                              .BorderColor(BorderColor)
                                              .Padding(1)
                                              .Text(R.Unjustified);
                                      absTable.Cell()
                                              .Border(1)
                                              .BorderColor(BorderColor)
                                              .Padding(1)
                                              .AlignCenter()
                                              .Text(assiduity
                                                  .Unjustified.ToString());
                                  });
                          });

                      // Middle column: general averages
                      row.RelativeItem()
                         .BorderRight(1)
                         .BorderColor(BorderColor)
                         .Padding(3)
                         .Column(col =>
                          {
                              // The averages column is titled with a fixed resource and, unlike
                              // the absence and class result titles, does not append the term
                              // name.
                              col.Item()
                                 .PaddingBottom(2)
                                 .Text(R.General_Averages)
                                 .FontSize(7)
                                 .Bold();

                              // Columns are sized 3 to 1.2 to 1.2. The first header cell is left
                              // blank so the term names line up under it, with the Avg and Rank
                              // titles over the two narrow columns.
                              col.Item()
                                 .Table(avgTable =>
                                  {
                                      avgTable.ColumnsDefinition(c =>
                                      {
                                          c.RelativeColumn(3);
                                          c.RelativeColumn(1.2f);
                                          c.RelativeColumn(1.2f);
                                      });
                                      avgTable.Cell()
                                              .Border(1)
                                              .BorderColor(BorderColor)
                                              .Padding(1)
                                              .Text(string.Empty);
                                      avgTable.Cell()
                                              .Border(1)
                                              .BorderColor(BorderColor)
                                              .Padding(1)
                                              .AlignCenter()
                                              .Text(R.Avg)
                                              .Italic();
                                      avgTable.Cell()
                                              .Border(1)
                                              .BorderColor(BorderColor)
                                              .Padding(1)
                                              .AlignCenter()
                                              .Text(R.Rank)
                                              .Italic();
                                      // One row is written per entry in termRanks, in start-date
                                      // order. With no overall term entries, the table shows only
                                      // its header row.
                                      foreach (var termRank in termRanks)
                                      {
                                          // The current term row is bolded; when the term is null,
                                          // no row is highlighted.
                                          var isCurrent = Term is not null
                                                          && termRank.TermId
                                                       == Term.Id;
                                          // tRank can be null for an entry with no Rank object.
                                          // The average cell then prints empty and the rank cell
                                          // prints a dash.
                                          var tRank = termRank.Rank;
                                          avgTable.Cell()
                                                  .Border(1)
                                                  .BorderColor(BorderColor)
                                                  .Padding(1)
                                                  .Text(text =>
                                                  {
                                                      var span = text.Span(termRank.Name ?? string.Empty)
                                                                     .Italic();
                                                      if (isCurrent)
                                                          span.Bold();
                                                  });
                                          avgTable.Cell()
                                                  .Border(1)
                                                  .BorderColor(BorderColor)
                                                  .Padding(1)
                                                  .AlignCenter()
                                                  .Text(text =>
                                                  {
                                                      // Avg is a string here and is printed exactly as
                                                      // held, with no numeric formatting, so its decimals
                                                      // depend on whatever produced the rank.
                                                      var span = text.Span(tRank?.Avg ?? string.Empty);
                                                      if (isCurrent)
                                                          span.Bold();
                                                  });
                                          avgTable.Cell()
                                                  .Border(1)
                                                  .BorderColor(BorderColor)
                                                  .Padding(1)
                                                  .AlignCenter()
                                                  .Text(text =>
                                                  {
                                                      // The rank needs ranks enabled and a positive class
                                                      // size; otherwise a dash avoids printing a rank over
                                                      // zero students.
                                                      var span = text.Span(GetOption("show_rank", true) &&
                                                                 tRank is not null &&
                                                                 tRank.TotalStudents >
                                                                 0
                                                                     ? $"{tRank.Rank}/{tRank.TotalStudents}"
                                                                     : "—");
                                                      if (isCurrent)
                                                          span.Bold();
                                                  });
                                      }
                                  });
                          });

                      // Right column: class results
                      row.RelativeItem()
                         .Padding(4)
                         .Column(col =>
                          {
                              col.Item()
                                 .PaddingBottom(3)
                                 .Text($"{R.Class_Results} {Term?.Name}")
                                 .FontSize(7)
                                 .SemiBold();

                              // The class table pairs a relative label column with a 55 point
                              // value column. The first two rows have a bottom rule and the last
                              // has none, so the table ends without a line under the lowest
                              // average.
                              col.Item()
                                 .Table(classTable =>
                                  {
                                      classTable.ColumnsDefinition(c =>
                                      {
                                          c.RelativeColumn(1);
                                          c.ConstantColumn(55);
                                      });
                                      classTable.Cell()
                                                .BorderBottom(1)
                                                .BorderColor(BorderColor)
                                                .Padding(1)
                                                .Text(R.Class_Average);
                                      // Only the class average falls back to a dash. The highest
                                      // and lowest averages below are passed to Text as they are.
                                      classTable.Cell()
                                                .BorderBottom(1)
                                                .BorderColor(BorderColor)
                                                .Padding(1)
                                                .AlignRight()
                                                .Text(rank.AvgClass ?? "—")
                                                .SemiBold();
                                      classTable.Cell()
                                                .BorderBottom(1)
                                                .BorderColor(BorderColor)
                                                .Padding(1)
                                                .Text(R.Highest_Average);
                                      classTable.Cell()
                                                .BorderBottom(1)
                                                .BorderColor(BorderColor)
                                                .Padding(1)
                                                .AlignRight()
                                                .Text(rank.AvgFirst)
                                                .SemiBold();
                                      classTable.Cell()
                                                .Padding(1)
                                                .Text(R.Lowest_Average);
                                      classTable.Cell()
                                                .Padding(1)
                                                .AlignRight()
                                                .Text(rank.AvgLast)
                                                .SemiBold();
                                  });
                          });
                  });
    }

    /// <summary>
    /// Builds a five-column table: term distinctions and sanctions, the annual average with the
    /// class council decision, and annual distinctions with the principal's signature, with blank
    /// columns between them. All checkboxes print empty for filling in by hand. Only the annual
    /// average, annual rank, head teacher name, principal name, city and generation date come from
    /// data.
    /// </summary>
    private void ComposeLowerSection(
        IContainer container,
        StudentRank rank,   // rank for this term
        StudentRank campaignRank) // rank across the whole campaign
    {
        // MaxHeight caps this section at 120 points, so any rows added to its boxes have to fit
        // within that height alongside the existing ones.
        container.PaddingVertical(1)
                 .DefaultTextStyle(x => x.FontSize(7).FontFamily(_fontFamily))
                 .MaxHeight(120)
                 .Table( // Distinctions/Sanctions | Annual Avg/Decision | Annual Distinctions/Signature
                  table =>
                  {
                      table.ColumnsDefinition(c =>
                      {
                          // The two 5 point constant columns are empty gaps; each row must supply
                          // five cells, including the two blank separator cells.
                          c.RelativeColumn(3);
                          // The three relative widths, 3, 4 and 3.5, share the width left after
                          // the two 5 point gaps. The middle column therefore gets 4/10.5 of that
                          // remainder.
                          c.ConstantColumn(5);
                          c.RelativeColumn(4);
                          c.ConstantColumn(5);
                          c.RelativeColumn(3.5f);
                      });
                      // col 0: term distinctions and sanctions
                      table.Cell()
                           .Column(col =>
                            {
                                // The term distinctions box comes first in the left column, and
                                // the sanctions box below it is stretched to fill the remaining
                                // height.
                                col.Item()
                                   .Border(1)
                                   .BorderColor(BorderColor)
                                   .Padding(3)
                                   .Column(distCol =>
                                    {
                                        distCol.Item()
                                               .PaddingBottom(2)
                                               .Text(
                                                $"{R.Distinctions} {Term?.Name}")
                                               .FontSize(7)
                                               .Bold();

                                        // The distinctions table is a relative label column beside
                                        // a 15 point box column, the same two-column shape used by
                                        // the sanctions and annual tables.
                                        distCol.Item()
                                               .Table(distTable =>
                                                {
                                                    distTable.ColumnsDefinition(
                                                        c =>
                                                        {
                                                            c.RelativeColumn(1);
                                                            c.ConstantColumn(15);
                                                        });
                                                    // Cells go in label-then-box pairs. Adding a label
                                                    // without its box cell would shift every later box
                                                    // into the label column.
                                                    distTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .Text(R
                                                                .Honor_Roll);
                                                    // The box is a literal character drawn as text, not
                                                    // a form field, so marking it means writing on the
                                                    // printed page.
                                                    distTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .AlignCenter()
                                                             .Text("☐");
                                                    distTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .Text(R
                                                                .Encouragements);
                                                    distTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .AlignCenter()
                                                             .Text("☐");
                                                    distTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .Text(R
                                                                .Commendation);
                                                    distTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .AlignCenter()
                                                             .Text("☐");
                                                });
                                    });

                                // ExtendVertical makes this box fill the rest of the column so the
                                // three columns line up at the bottom.
                                col.Item()
                                   .ExtendVertical()
                                   .PaddingTop(2)
                                   .Border(1)
                                   .BorderColor(BorderColor)
                                   .Padding(3)
                                   .Column(sancCol =>
                                    {
                                        sancCol.Item()
                                               .PaddingBottom(2)
                                               .Text(
                                                $"{R.Sanctions} {Term?.Name}")
                                               .FontSize(7)
                                               .Bold();

                                        // The sanctions table repeats the distinctions pattern
                                        // with four label-and-box pairs, covering work and conduct
                                        // warnings and blames.
                                        sancCol.Item()
                                               .Table(sancTable =>
                                                {
                                                    sancTable.ColumnsDefinition(
                                                        c =>
                                                        {
                                                            c.RelativeColumn(1);
                                                            c.ConstantColumn(15);
                                                        });
                                                    sancTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .Text(R
                                                                .Work_Warning);
                                                    sancTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .AlignCenter()
                                                             .Text("☐");
                                                    sancTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .Text(R
                                                                .Conduct_Warning);
                                                    sancTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .AlignCenter()
                                                             .Text("☐");
                                                    sancTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .Text(R
                                                                .Work_Blame);
                                                    sancTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .AlignCenter()
                                                             .Text("☐");
                                                    sancTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .Text(R
                                                                .Conduct_Blame);
                                                    sancTable.Cell()
                                                             .Border(1)
                                                             .BorderColor(
                                                              BorderColor)
                                                             .Padding(1)
                                                             .AlignCenter()
                                                             .Text("☐");
                                                });
                                    });
                            });

                      // col 1: separator
                      table.Cell(); // separator

                      // col 2: annual decision + campaign summary stacked
                      table.Cell()
                           .Column(col =>
                            {
                                // The middle column stacks the framed annual average table over
                                // the decision box, which is stretched to the bottom.
                                col.Item()
                                   .Border(1)
                                   .BorderColor(BorderColor)
                                   .Padding(3)
                                   .Column(annCol =>
                                    {
                                        annCol.Item()
                                              .PaddingBottom(2)
                                              .AlignCenter()
                                              .Text(R
                                                 .Annual_General_Average)
                                              .FontSize(7)
                                              .Bold();

                                        annCol.Item()
                                              .Table(annTable =>
                                               {
                                                   annTable.ColumnsDefinition(c =>
                                                   {
                                                       c.RelativeColumn(1);
                                                       c.ConstantColumn(40);
                                                   });
                                                   annTable.Cell()
                                                           .Border(1)
                                                           .BorderColor(
                                                            BorderColor)
                                                           .Padding(2)
                                                           .Text(R
                                                              .Annual_General_Avg);
                                                   // The campaign average is a string printed as held.
                                                   // It is empty when the campaign rank has no average,
                                                   // including the default rank used when no
                                                   // campaign-wide entry exists.
                                                   annTable.Cell()
                                                           .Border(1)
                                                           .BorderColor(
                                                            BorderColor)
                                                           .Padding(2)
                                                           .AlignCenter()
                                                           .Text(campaignRank
                                                                .Avg    ??
                                                                 string
                                                                   .Empty)
                                                           .Bold();
                                                   annTable.Cell()
                                                           .Border(1)
                                                           .BorderColor(
                                                            BorderColor)
                                                           .Padding(2)
                                                           .Text(R
                                                              .Annual_General_Rank);
                                                   // The annual rank stays empty rather than dashed
                                                   // when ranks are hidden or the class size is zero.
                                                   annTable.Cell()
                                                           .Border(1)
                                                           .BorderColor(
                                                            BorderColor)
                                                           .Padding(2)
                                                           .AlignCenter()
                                                           .Text(GetOption(
                                                            "show_rank", true) &&
                                                                 campaignRank !=
                                                                 null &&
                                                                 campaignRank
                                                                    .TotalStudents >
                                                                 0
                                                                     ? $"{campaignRank.Rank}/{campaignRank.TotalStudents}"
                                                                     : string
                                                                       .Empty)
                                                           .Bold();
                                               });
                                    });

                                // ExtendVertical lets the decision box grow to the column's full
                                // remaining height so its bottom border lines up with the
                                // sanctions box on the left.
                                col.Item()
                                   .ExtendVertical()
                                   .PaddingTop(2)
                                   .Border(1)
                                   .BorderColor(BorderColor)
                                   .Padding(3)
                                   .Column(decCol =>
                                    {
                                        // The title joins the Decision resource in bold with the
                                        // class council resource lower-cased by ToLower, which
                                        // follows the current culture.
                                        decCol.Item()
                                              .AlignCenter()
                                              .Text(text =>
                                                    {
                                                        text.Span(
                                                            R
                                                               .Decision +
                                                            " ")
                                                            .Bold();
                                                        text.Span(R
                                                           .Class_Council
                                                           .ToLower());
                                                    });

                                        // The dotted line sits in a cell at least 25 points tall,
                                        // leaving room to write the council's decision by hand.
                                        decCol.Item()
                                              .MinHeight(25)
                                              .AlignCenter()
                                              .AlignMiddle()
                                              .Text("………………………………………")
                                              .Italic();

                                        decCol.Item()
                                              .AlignCenter()
                                              .Text(text =>
                                               {
                                                   text.Span(
                                                           R
                                                              .Name_Signature_of +
                                                           " ")
                                                      .FontSize(6)
                                                      .SemiBold();
                                                   text.Span(R
                                                          .Head_Teacher)
                                                      .FontSize(6)
                                                      .SemiBold();
                                               });

                                        // The name under the head teacher label comes from the
                                        // shared Staff account, so it is the same on every student
                                        // page.
                                        decCol.Item()
                                              .AlignCenter()
                                              .Text(Staff?.Account
                                                  ?.FullName)
                                              .FontSize(8)
                                              .Bold();
                                        // An empty item at least 20 points tall leaves room under
                                        // the name for a handwritten signature.
                                        decCol.Item()
                                              .MinHeight(20);
                                    });
                            });

                      // col 4: annual distinctions/sanctions + final signature
                      table.Cell(); // separator

                      // The right column mirrors the left one: a framed annual distinctions table
                      // on top and a signature box stretched to the bottom.
                      table.Cell()
                           .Column(col =>
                            {
                                col.Item()
                                   .Border(1)
                                   .BorderColor(BorderColor)
                                   .Padding(3)
                                   .Column(annDistCol =>
                                    {
                                        annDistCol.Item()
                                                  .PaddingBottom(2)
                                                  .Text(
                                                   R
                                                      .Annual_Distinctions_and_Sanctions)
                                                  .FontSize(7)
                                                  .Bold();

                                        // The annual table lists three label-and-box pairs. Its
                                        // third label reuses the work blame resource from the term
                                        // sanctions table.
                                        annDistCol.Item()
                                                  .Table(annDistTable =>
                                                   {
                                                       annDistTable.ColumnsDefinition(
                                                           c =>
                                                           {
                                                               c.RelativeColumn(1);
                                                               c.ConstantColumn(
                                                                   15);
                                                           });
                                                       annDistTable.Cell()
                                                                   .Border(1)
                                                                   .BorderColor(
                                                                    BorderColor)
                                                                   .Padding(1)
                                                                   .Text(R
                                                                      .Honor_Roll);
                                                       annDistTable.Cell()
                                                                   .Border(1)
                                                                   .BorderColor(
                                                                    BorderColor)
                                                                   .Padding(1)
                                                                   .AlignCenter()
                                                                   .Text("☐");
                                                       annDistTable.Cell()
                                                                   .Border(1)
                                                                   .BorderColor(
                                                                    BorderColor)
                                                                   .Padding(1)
                                                                   .Text(R
                                                                      .Commendation);
                                                       annDistTable.Cell()
                                                                   .Border(1)
                                                                   .BorderColor(
                                                                    BorderColor)
                                                                   .Padding(1)
                                                                   .AlignCenter()
                                                                   .Text("☐");
                                                       annDistTable.Cell()
                                                                   .Border(1)
                                                                   .BorderColor(
                                                                    BorderColor)
                                                                   .Padding(1)
                                                                   .Text(R
                                                                      .Work_Blame);
                                                       annDistTable.Cell()
                                                                   .Border(1)
                                                                   .BorderColor(
                                                                    BorderColor)
                                                                   .Padding(1)
                                                                   .AlignCenter()
                                                                   .Text("☐");
                                                   });
                                    });

                                // ExtendVertical stretches the signature box to the bottom so all
                                // three columns end at the same height.
                                col.Item()
                                   .ExtendVertical()
                                   .PaddingTop(2)
                                   .Border(1)
                                   .BorderColor(BorderColor)
                                   .Padding(3)
                                   .Column(signCol =>
                                    {
                                        // The box title joins the signature-and-stamp resource
                                        // with the principal resource, both 7 point bold, centred
                                        // on one line.
                                        signCol.Item()
                                               .AlignCenter()
                                               .Text(text =>
                                                {
                                                    text.Span(
                                                            R
                                                               .Name_Signature_and_Stamp_of +
                                                            " ")
                                                       .FontSize(7)
                                                       .Bold();
                                                    text.Span(R
                                                           .School_Principal)
                                                       .FontSize(7)
                                                       .Bold();
                                                });

                                        // An empty item at least 20 points tall, placed between
                                        // the title and the printed name, leaves space for the
                                        // signature and stamp.
                                        signCol.Item()
                                               .MinHeight(20);

                                        // The principal's name is read through the school
                                        // organization. It is shared by every page and is not
                                        // taken from the student's context.
                                        signCol.Item()
                                               .AlignCenter()
                                               .Text(School?.Organization
                                                   ?.Principal
                                                   ?.Account
                                                   ?.FullName)
                                               .FontSize(8)
                                               .Bold();

                                        // The date is the time of generation, not a term or
                                        // campaign date, so a copy printed again shows the new
                                        // day.
                                        signCol.Item()
                                               .PaddingTop(5)
                                               .AlignRight()
                                               .Text(
                                                $"{R.Done_at} {School?.Organization?.Address?.City}, le {DateTime.Now:dd MMM yyyy}")
                                               .FontSize(7)
                                               .Italic();
                                    });
                            });
                  });
    }

    #endregion

    #region Cell style helpers

    /// <summary>
    /// HeaderCellStyle and TotalCellStyle apply the same border, background, 5 point padding,
    /// vertical centring and font fallback. They are separate methods, so changing one does not
    /// change the other.
    /// </summary>
    private IContainer HeaderCellStyle(IContainer e) =>
        e.Border(1)
         .BorderColor(BorderColor)
         .Background(BackgroundColor)
         .Padding(5)
         .AlignMiddle()
         .FontFamilyFallback();

    /// <summary>
    /// Data cells use the same border and padding as header cells but set no background, so they
    /// show the table's own BackgroundColor.
    /// </summary>
    private IContainer DataCellStyle(IContainer e) =>
        e.Border(1)
         .BorderColor(BorderColor)
         .Padding(5)
         .AlignMiddle()
         .FontFamilyFallback();

    private IContainer TotalCellStyle(IContainer e) =>
        e.Border(1)
         .BorderColor(BorderColor)
         .Background(BackgroundColor)
         .Padding(5)
         .AlignMiddle()
         .FontFamilyFallback();

    /// <summary>
    /// A constant blank line used in every cell meant to be filled in by hand.
    /// </summary>
    private const string _inputPlaceholder = "____";

    #endregion

    /// <summary>
    /// Returns an empty array when there is nothing to encode, so callers
    /// receive an empty set instead of a null or error marker.
    /// </summary>
    public override byte[] GetImage() => _contexts.Any() ? base.GetImage() : [];
}
