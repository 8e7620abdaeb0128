using galneTra.Academics.Finance;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Files;
using galneTra.Platform.Security;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Security;
using galneTra.Platform.Students;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Reporting.Reports.Finance.TuitionReminder
{
    /// <summary>
    /// Builds the tuition reminder PDF for the student linked to the requesting representative
    /// account and returns it as a download.
    /// </summary>
    public class TuitionReminderReport : ReportBase<TuitionReminderBuilder>
    {
        private readonly GroupPaymentPlanController _paymentPlans;
        private readonly TuitionReminderBuilder _builder;
        public override string Number { get; set; }="Certificate.TuitionReminder";

        public TuitionReminderReport(
            GroupPaymentPlanController paymentPlans,
            TuitionReminderBuilder builder,
            Factory factory)
            : base(factory)
        {
            _paymentPlans = paymentPlans;
            _builder = builder;
        }
        public override string Name => R.Tuition_fees_reminder_notice;

        public override string Description => R.Tuition_fees_reminder_notice_Description;

        public override EntityKind[] SupportedEntities
                        => [EntityKind.Of<models.Schools.Student>()];

        public override async Task<IActionResult> GenerateAsync
            (QueryFilter queryFilter, IProgress<int> progress, CancellationToken token)
        {
            var paymentPlans = new List<GroupPaymentPlanModel>();

            // The reference must hold a numeric representative account id, or Parse throws.
            var accountId = long.Parse(queryFilter.Reference!);

            #region Get BeneficiaryRepresentative
            // Takes the first student related to this representative; if several are linked, the
            // query sets no order, so which one comes back is not fixed.
            var student = await _factory
                               .ResolveAsync<models.Schools.StudentQuery>()
                               .Join(_factory.Context.Relationships.Where(el =>
                               el.RepresentativeId == accountId), st => st.Id, r => r.StudentId
                               , (st, r) => st).FirstOrDefaultAsync(token);
            if (student == null)
                return new BadRequestObjectResult(R.CertificateWasNotFound);
            #endregion
            // Later lookups use the student's id, not the representative's, so the filter is
            // rewritten here.
            queryFilter.AccountId = student.Id;
            var enrollment = await _factory.ResolveAsync
                        <Academics.Groups.EnrollmentController>().GetLastAsync
                        (new() { AccountId = student.Id, SchoolId = queryFilter.SchoolId });
            // Finds the term that contains today in the student's last enrollment edition. Its id
            // becomes the filter id that GetEnrollmentDuesAsync reads.
            var term = await _factory.ResolveAsync
                        <Academics.Groups.TermController>().GetFilteredAsync(new Academics.Models.Groups.TermQueryFilter
                        {
                            SchoolId=queryFilter.SchoolId,
                            Date=DateOnly.FromDateTime(DateTime.Now),
                            EditionId = enrollment!.EditionId
                        });
            queryFilter.Id = term!.Id;

            await foreach (var paymentPlan in _paymentPlans.GetEnrollmentDuesAsync(queryFilter))
                paymentPlans.Add(paymentPlan);

            // Student-related values are loaded before rendering, because the builder's header and
            // body read them.
            await Task.WhenAll(GetValuesAsync(student));

            // A student with no dues gets the same not-found error as an unmatched account, so no
            // empty notice is produced.
            if (paymentPlans.Count == 0)
                return new BadRequestObjectResult(R.CertificateWasNotFound);

            var certificate = await (await GenerateAsync(student, queryFilter, paymentPlans))
                        .GetFileAsync(CertificateName);

            return new FileContentResult(certificate, System.Net.Mime.MediaTypeNames.Application.Pdf)
            {
                FileDownloadName = CertificateName
            };
        }
    }
}
