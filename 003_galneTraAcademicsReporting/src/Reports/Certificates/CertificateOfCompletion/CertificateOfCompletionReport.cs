using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Enums;

namespace galneTra.Academics.Reporting.Reports.Certificates.CertificateOfCompletion;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ViewModels.Finances;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Reporting.Reports.Metrics;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.API;
using galneTra.Platform.Files;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Infrastructure.Files.Attachments.Extensions;
using galneTra.Platform.Standard.ViewModels;
using galneTra.Security;
using galneTra.Security.Standard.Enums;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Standard.Extensions.Users;


public class CertificateOfCompletionReport : ReportBase<CertificateOfCompletionBuilder>
{
    private readonly CertificateOfCompletionBuilder _builder;

    public override string Number { get; set; } = "Certificate.Completion";

    public CertificateOfCompletionReport(
        CertificateOfCompletionBuilder builder,
        Factory factory
    ) : base(factory)
    {
        _builder = builder;
    }

    public override string Name => R.Certificate_Of_Completion;
    public override string Description => R.Certificate_Of_Completion_Description;

    public override EntityKind[] SupportedEntities => [EntityKind.Of<Student>()];


    public override async Task<IActionResult> GenerateAsync(
        QueryFilter queryFilter, IProgress<int> progress,
        CancellationToken token)
    {
        // The certificate is always built for the signed-in user's own student record.
        var accountId = User.GetId();
        // Only the newest enrollment is loaded with the student, whatever its status; FirstAsync
        // throws when the account has no student record.
        var student = await _factory.Query<Student>()
            .Include(student => student.Account)

            .Include(student => student.Enrollments.OrderByDescending(enrollment => enrollment.Id)
                .Take(1))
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
            .OrderByDescending(account => account.Id)
            .FirstAsync(account => account.AccountId == accountId, token);

        // The latest enrollment is queried again through the repository to get its campaign, which
        // then decides which principal signs.
        var request = QueryRequest.Of<Enrollment>()
            .LatestFirst().Take(1);
        request.Equal(nameof(Enrollment.StudentId), student.Id);
        var enrollment = await _factory.Repository<Enrollment>()
            .First(request, token);
        // Takes the newest principal of that campaign; FirstAsync throws if none is registered,
        // and JobPosition is included because the builder prints its name.
        var staff = await _factory.Query<Staff>()
            .Include(staff => staff.Account)
            .Include(staff => staff.JobPosition)
            .Include(staff => staff.Level)
            .AsSplitQuery()
            .OrderByDescending(status => status.Id)
            .AsNoTracking()
            .Where(staff => staff.CampaignId == enrollment.CampaignId && staff.JobPosition.Privilege == Roles.Principal)
            .FirstAsync(token);
        // The principal's signature image is passed as a PDF item, together with the same staff
        // record used in the certifying sentence.
        return View(queryFilter,
            _builder.ReportBuilder(student,
                options: ReportView.PdfItems(
                    new ReportItem(_factory.Translate(R.The_Principal),
                        attachment: _factory.Image(staff.SignBase64)), false),
                staff),
            R.The_Principal, token: token);
    }
}
