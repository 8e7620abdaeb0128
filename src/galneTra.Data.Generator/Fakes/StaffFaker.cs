/*
 * Builds fake Staff records through Bogus rules registered in the constructor, which each Generate
 * call then applies. Every record gets the given account and school ids and is marked approved by
 * that same account. Each record also gets a fresh JobPosition filled from the local label arrays,
 * Bogus company, lorem and date data, and a separate AddressFaker.
 */
using System;
using System.Linq.Expressions;
using Bogus;
using Bogus.DataSets;
using galneTra.Platform.Geo;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Hr.Enums;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Shared.Enums;

namespace galneTra.Data.Generator.Fakes;

public sealed class StaffFaker : Faker<Staff>
{
    public StaffFaker(long accountId, long schoolId)
    {
        var qualifications = new[] { Lang.Doctoral_Degree, Lang.Master_s_Degree, Lang.Bachelor_s_Degree, Lang.High_School_Diploma };
        var positions = new[]
        {
            Lang.Professor, Lang.Teacher, Lang.Instructor, Lang.Lecturer, Lang.Department_Head, Lang.CEO, Lang.CFO,
            Lang.Academic_Director, Lang.Secretary
        };

        var departments = new[]
        {
            Lang.Department_of_Mathematics, Lang.Department_of_Marketing, Lang.Department_of_Physics, Lang.IT_department
        };

        RuleFor(o => o.AccountId, _ => accountId);
        RuleFor(o => o.SchoolId, _ => schoolId);
        // Two then three random alphanumerics, uppercased and joined by a hyphen, such as
        // "A7-K3Q"; nothing stops two records from getting the same number.
        RuleFor(o => o.Number, e => e.Random.AlphaNumeric(2).ToUpper() + "-" + e.Random.AlphaNumeric(3).ToUpper());
        RuleFor(o => o.ApprovedBy, _ => accountId);
        // The lambda runs for each generated record, so the timestamp is taken at generation time,
        // not when the constructor runs.
        RuleFor(o => o.ApprovedOn, _ => DateTimeOffset.UtcNow);
        
        // StartOn falls 1 to 11 years before now and EndsOn 1 to 11 years after, so a contract
        // always spans the present.
        RuleFor(o => o.JobPosition, e => new JobPosition
        {
            Name = e.PickRandom(positions),
            Qualification = e.PickRandom(qualifications),
            Department = e.PickRandom(departments),
            EmployerName = e.Company.CompanyName(),
            Description = e.Lorem.Paragraphs(1, "\n\n"),
            Address = new AddressFaker().Generate(),
            Status = e.Random.Enum<JobContractType>(),
            StartOn = (DateTimeOffset?)e.Date.Past(10, DateTime.Now.AddYears(-1)),
            EndsOn = (DateTimeOffset?)e.Date.Future(10, DateTime.Now.AddYears(+1))
        });
    }
}
