/*
 * Produces one merged PDF of student identity cards. GenerateAsync accepts only student-entity
 * filters. It gathers ids from the filter's single EntityId and its Ids list, and picks the
 * registered builder whose ModelName matches the filter's Search text. It loads those students
 * with account, school and enrollments, and reuses that one builder for each student in turn. Each
 * card is exported to its own byte array, and the arrays are merged into a single download. An
 * unsupported entity or an empty student result yields a 400 response.
 */
using galneTra.Portal.Sdk.Licensing;
using galneTra.Academics.Reporting.Shared.Definition;
using galneTra.Academics.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.ViewModels.Finances.Pricings;
using galneTra.Academics.ViewModels.Schools;
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Reporting.Reports.IdentityCards;

public class IdentityCardReport(
    IEnumerable<IIdentityCardBuilder> builders,
    BusinessSetting businessSetting,
    LicenseController license,
    StudentController students,
    SchoolController schools,
    Factory factory) : ReportBase<IIdentityCardBuilder>(factory)
{
    private readonly IEnumerable<IIdentityCardBuilder> _builders = builders;
    private readonly BusinessSetting _businessSetting = businessSetting;

    private readonly SchoolController _schools = schools;
    private readonly LicenseController _license = license;
    private readonly StudentController _students = students;
    public override string Name => R.Student_Identity_Card;
    public override string Description => R.Student_Identity_Card_Description;
    public override string Number { get; set; } = "Student.IdentityCard";

    public override EntityKind[] SupportedEntities =>
    [
        EntityKind.Of<Academics.Models.Schools.Student>()
    ];

    /// <summary>
    /// Builder model names, sorted; these are the names GenerateAsync compares, ignoring case, with
    /// queryFilter.Search.
    /// </summary>
    public override string[] SupportedModels => _builders
        .Select(b => b.ModelName)
        .Order()
        .ToArray();


    public override async Task<IActionResult> GenerateAsync(
        QueryFilter queryFilter,
        IProgress<int>? progress,
        CancellationToken token)
    {
        if (SupportedEntities.Contains(queryFilter.Entity))
        {
            // An empty or missing EntityId starts the list empty; for example, EntityId 5 with Ids
            // [7, 9] gives [5, 7, 9].
            List<long> studentIds = queryFilter.EntityId is not { IsEmpty: false } entityId ? [] : [entityId];
            studentIds.AddRange(queryFilter.Ids.Select(id => (long)id));

            // First throws when no builder's ModelName matches Search, so an unknown model name
            // ends in an exception here rather than in the BadRequestResult below.
            var builder = _builders.First(e => string.Equals(e.ModelName, queryFilter.Search, StringComparison.OrdinalIgnoreCase));

            // Take caps the rows at the id count; a repeated id still matches only one row. With
            // no OrderBy, the cards follow the query's result order rather than the order of the
            // id list.
            var students = await _repository.Of<Academics.Models.Schools.Student>()
                .Include(e => e.Account)
                .Include(e => e.School)
                .Include(e => e.Enrollments).ThenInclude(e => e.Campaign)
                .Where(e => studentIds.Contains(e.Id))
                .Take(studentIds.Count)
                .ToListAsync(token);

            if (students.Any())
            {
                // School and logo come from the first loaded student and are applied to every card
                // in the batch.
                var school = _mapper.Map<SchoolModel>(students[0].School);
                var logo = await GetFile(students[0].School?.LogoId, token);

                var documents = new List<byte[]>();

                foreach (var student in students)
                {
                    // The one builder is set up again with a single student and that student's
                    // photo before each export, so each card becomes its own document.
                    builder.WithStudents([_mapper.Map<StudentModel>(student)], [await GetFile(student.Account?.PhotoId, token)]);
                    builder.With(logo).With(school);
                    builder.SetOption(_httpContextAccessor.HttpContext?.Request.Query);

                    using var document = new MemoryStream();
                    await builder.Export(document, token);
                    documents.Add(document.ToArray());
                }

                // Merge combines the per-student byte arrays into the single file returned below.
                var documentAll = await documents.Merge();

                return new FileContentResult(documentAll, "application/pdf")
                {
                    FileDownloadName = $"{R.Student_Identity_Card}.pdf"
                };
            }
        }

        return new BadRequestResult();
    }
}
