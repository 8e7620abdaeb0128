/*
 * Builds the tuition reminder for one student. It loads the student, collects that student's
 * enrollment dues, passes them with the student's school, group, campaign and logo to the builder,
 * renders into memory and returns the PDF as a download. A missing student and an empty set of
 * dues both end in a 400 result with the same message. The builder is a field and is configured
 * again on each call.
 */
using galneTra.Academics.Finance;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Finances;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Files;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Reporting.Reports.Finance.TuitionReminder
{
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
        /// <summary>
        /// Also names the download, which is this text followed by ".pdf".
        /// </summary>
        public override string Name => R.Tuition_fees_reminder_notice;

        public override string Description => R.Tuition_fees_reminder_notice_Description;

        public override EntityKind[] SupportedEntities
                        => [EntityKind.Of<Models.Schools.Student>()];

        public override async Task<IActionResult> GenerateAsync
            (QueryFilter queryFilter, IProgress<int> progress, CancellationToken token)
        {
            var paymentPlans = new List<GroupPaymentPlanModel>();

            var student = await LoadStudentAsync(queryFilter.AccountId, queryFilter.StudentId, token);
            // An unknown student stops the report before any dues are queried.
            if (student == null)
                return new BadRequestObjectResult(R.CertificateWasNotFound);

            // Later lookups use the student's id, so the filter is rewritten here.
            queryFilter.StudentId = student.Entity.Id;

            // The dues stream is buffered into a list so emptiness can be checked and the builder
            // can enumerate it several times: to sort it, draw each box and sum the two totals.
            await foreach (var paymentPlan in _paymentPlans.GetEnrollmentDuesAsync(queryFilter))
                paymentPlans.Add(paymentPlan);

            // A student with no dues gets the same not-found message as a missing student.
            if (paymentPlans.Count == 0)
                return new BadRequestObjectResult(R.CertificateWasNotFound);

            // Student-related values are handed over before rendering, because the builder's header
            // and body read them.
            _builder.With(paymentPlans).With(student.Student).With(student.Enrollment);
            // These values are handed over only when they were loaded.
            if (student.School is not null) _builder.With(student.School);
            if (student.Group is not null) _builder.With(student.Group);
            if (student.Campaign is not null) _builder.With(student.Campaign);
            _builder.With(await GetFile(student.Entity.School?.LogoId, token));
            // Query string values become builder options, such as show_school_logo, which the
            // header reads.
            _builder.SetOption(_httpContextAccessor.HttpContext?.Request.Query);

            var certificateName = $"{Name}.pdf";
            // The PDF is rendered fully in memory; ToArray copies the whole buffer no matter where
            // the stream position is.
            using var certificate = new MemoryStream();
            await _builder.Export(certificate, token);

            return new FileContentResult(certificate.ToArray(), System.Net.Mime.MediaTypeNames.Application.Pdf)
            {
                FileDownloadName = certificateName
            };
        }
    }
}
