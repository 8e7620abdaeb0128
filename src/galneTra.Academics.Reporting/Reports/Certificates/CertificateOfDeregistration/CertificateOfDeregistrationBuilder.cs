/*
 * Lays out a certificate of de-registration with QuestPDF, as a PdfBuilder over BalanceModel whose
 * overridden header, intro and body hooks fill the containers they are given. It uses the same row
 * and column layout as the completion certificate builder but tolerates a missing campaign or
 * group: the campaign block and the program section appear only when that data is present. The
 * body states when the student left and that no financial obligations remain, then the purpose of
 * issue, and ends with the principal's signing block.
 */
using System;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Finances.Shared;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.Standard.Extensions;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfDeregistration;

public class CertificateOfDeregistrationBuilder : PdfBuilder<BalanceModel, CertificateOfDeregistrationBuilder>
{
    public CertificateOfDeregistrationBuilder(ExportSettings settings) : base(settings)
    {
    }

    /// <summary>
    /// With a campaign, the two spacers center the logo between the school and campaign blocks.
    /// Without one, only the first spacer is added, so the logo, if any, is pushed against the
    /// right edge.
    /// </summary>
    private protected override void ComposeHeader(IContainer container)
    {
        container.Row(row =>
        {
            row.AutoItem().Padding(15).Component(new SchoolComponent(School));

            row.RelativeItem();


            // Draws the logo only when the show_school_logo option is on, which is the default,
            // and the logo bytes are non-empty.
            if (GetOption("show_school_logo", true))
            {
                var logo = SchoolLogo;
                if (logo?.Length > 0)
                {
                    row.AutoItem().PaddingLeft(5).Width(50).Image(SchoolLogo);
                }
            }

            if (Campaign is not null)
            {
                row.RelativeItem();
                row.AutoItem().Padding(15).Component(new CampaignComponent(Term, Campaign, Group));
            }
        });
    }

    /// <summary>
    /// The title is always the de-registration resource string. A missing subtitle falls back to
    /// the campaign's start and end years joined by a slash, or to an empty string with no
    /// campaign.
    /// </summary>
    private protected override void ComposeIntro(IContainer container, StudentModel student = null,
        GroupModel group = null, string title = null, string subTitle = null, string footer = null)
    {
        container.Row(row =>
        {
            row.RelativeItem();

            row.AutoItem().Background(BackgroundColor)
                .Component(new TitleComponent(
                    title: R.Certificate_of_de_registration,
                    subTitle: subTitle ?? $"{Campaign?.StartOn?.Year}{(Campaign == null ? string.Empty : "/")}{Campaign?.EndsOn?.Year}"));

            row.RelativeItem();
        });
    }


    private protected override void ComposeBody(IContainer container)
    {
        container.Padding(10).Column(column =>
        {
            column.Spacing(5);


            // Passing Campaign?.Name means the year-range fallback applies only when the campaign
            // or its name is null.
            column.Item().Element(e => ComposeIntro(
                                    e, Student,
                                    title: R
                                        .Certificate_of_de_registration,
                                    subTitle: Campaign?.Name));

            // The placeholders take the staff job position name, passed through Sentencize, and
            // the school's organization name, which may be null.
            column.Item().AlignLeft().PaddingLeft(10).Text(
                    string.Format(R.Hereby_certifies_that_the_person_, Staff.JobPosition.Name.Sentencize(), School.Organization?.Name))
                .FontSize(12).FontColor(ColorForeground);

            column.Item().Component(
                new StudentPresentationComponent(Student));

            column.Item().Padding(10).LineHorizontal(1)
                .LineColor(Colors.Grey.Lighten3);

            // The program heading and group presentation are written only when both the group's
            // track and the campaign exist. Otherwise the body goes straight from the divider line
            // to the de-registration statement.
            if (Group?.Track is not null && Campaign != null)
            {
                column.Item().AlignLeft().PaddingLeft(10).Text(
                        $"{R.Student_enrolled_in_the_following_program_}")
                    .FontSize(12).FontColor(ColorForeground);

                column.Item().Component(
                    new GroupPresentationComponent(Group?.Track, Group,
                        Campaign));
            }


            // Both sentences share one text block, separated by Environment.NewLine. The effective
            // date is the enrollment's EditedOn as day, full month name and four-digit year,
            // lowercased so the month name reads in lower case. With no enrollment it falls back
            // to the current local time in the same format. Formatting and casing follow the
            // current culture.
            column.Item().AlignLeft().PaddingLeft(10)
                .Text($"{
                    string.Format(R.has_been_de_registered_from__0__effective_on__1__,
                        School.Organization?.Name, Enrollment?.EditedOn.ToString("dd MMMM yyyy").ToLower() ?? DateTime.Now.ToString("dd MMMM yyyy").ToLower())
                }{Environment.NewLine}{string.Format(R.And_is_in_good_standing_and_has_no_outstanding_financial_obligations_to__0__, School.Organization?.Name)}")
                .FontSize(12).FontColor(ColorForeground);

            // This sentence names the student by Student.FullName.
            column.Item().AlignLeft().PaddingLeft(10)
                .Text($"{string.Format(R.This_certification_is_issued_upon_the_request_of_the_above_mention_for_whatever_legal_purpose_it_may_serve_him_best_,
                    Student.FullName)}").FontSize(12)
                .FontColor(ColorForeground);


            // Centers the principal's signing block, with 25 points of top padding.
            column.Item().AlignCenter().PaddingTop(25).Element(e => ComposeSigning(
                e, R.The_Principal));
        });
    }
}
