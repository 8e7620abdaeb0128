using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Reports.Metrics;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Students.Shared;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.API;
using galneTra.Platform.Files;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Infrastructure.Files.Attachments.Extensions;
using galneTra.Security;
using galneTra.Security.Standard.Enums;
using galneTra.Platform.Standard.Extensions.Users;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Enums;
using galneTra.Platform.Standard.ViewModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfDeregistration;

public class CertificateOfDeregistrationReport : ReportBase<CertificateOfDeregistrationBuilder>
{
    private readonly FinanceController _finances;
    private readonly CertificateOfDeregistrationBuilder _builder;

    public override string Number { get; set; } = "Certificate.Deregistration";

    public CertificateOfDeregistrationReport(
        FinanceController finances, CertificateOfDeregistrationBuilder builder,
        Factory factory
    ) : base(factory)
    {
        _finances = finances;

        _builder = builder;
    }

    public override string Name => R.Certificate_of_de_registration;
    public override string Description => R.Certificate_of_de_registration_Description;

    public override EntityKind[] SupportedEntities => [EntityKind.Of<Student>()];

    public override string[] SupportedModels => [];

    public override async Task<IActionResult> GenerateAsync(
        QueryFilter queryFilter, IProgress<int> progress,
        CancellationToken token)
    {
        // The certificate is always for the signed-in user's own student record, not for an entity
        // chosen in the query filter.
        var accountId = User.GetId();
        // The filtered include keeps at most the newest enrollment, and only if that one is
        // deregistered; an older deregistration is not loaded when a newer enrollment exists.
        var student = await _factory.Query<Student>()
            .Include(student => student.Account)
            .Include(student => student.Enrollments.OrderByDescending(enrollment => enrollment.Id)
                .Take(1)
                .Where(enrollment => enrollment.Status == EnrollmentStatus.Deregistered))
                .ThenInclude(enrollment => enrollment.Campaign)
            .Include(student => student.Gender)
            .Include(student => student.Nationality)
            .Include(student => student.NationalIdentity)
            .Include(student => student.Photo)
            .Include(student => student.Reference)
            .Include(student => student.ResidenceLocation)

            .Include(student => student.Parent).ThenInclude(parent => parent.Account)
            .Include(student => student.Parent).ThenInclude(parent => parent.MaritalStatus)
            .Include(student => student.Parent).ThenInclude(parent => parent.ResidenceLocation)
            .Include(student => student.Parent).ThenInclude(parent => parent.Employment)
            .Include(student => student.Parent).ThenInclude(parent => parent.Nationality)
            .Include(student => student.Parent).ThenInclude(parent => parent.NationalIdentity)
            .Include(student => student.Parent).ThenInclude(parent => parent.ReferenceCampaign)
            .AsSplitQuery()
            .AsNoTracking()
            .Where(account => account.AccountId == accountId)
            .OrderByDescending(account => account.Id)
            .FirstOrDefaultAsync(token);

        // First throws when no loaded enrollment is deregistered with a campaign ending in the
        // future, and student is null here when no record matches the account.
        var enrollment = student.Enrollments
            .Where(enrollment => enrollment.Status == EnrollmentStatus.Deregistered &&
                                 enrollment.Campaign?.EndsOn > DateTimeOffset.Now)
            .First();
        // Picks the newest principal of the enrollment's campaign; FirstAsync throws if that
        // campaign has no principal, and JobPosition must be included because the builder reads
        // its name.
        var staff = await _factory.Query<Staff>()
            .Include(staff => staff.Account)
            .Include(staff => staff.JobPosition)
            .Include(staff => staff.Level)
            .AsSplitQuery()
            .OrderByDescending(status => status.Id)
            .AsNoTracking()
            .Where(staff => staff.CampaignId == enrollment.CampaignId && staff.JobPosition.Privilege == Roles.Principal)
            .FirstAsync(token);
        // The principal's signature image goes in as a PDF item, and the same staff is handed to
        // the builder for the certifying sentence.
        return View(queryFilter,
            _builder.ReportBuilder(student,
                options: ReportView.PdfItems(
                    new ReportItem(_factory.Translate(R.The_Principal),
                        attachment: _factory.Image(staff.SignBase64)), false),
                staff),
            R.The_Principal, token: token);
    }
}
