/*
 * Builds fake Student records whose Bogus rules give each one a random hyphenated number, the
 * given account and school ids, Joined status, and approval by that account, timestamped when the
 * record is generated.
 */
using System;
using System.Linq.Expressions;
using Bogus;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Shared.Enums;

namespace galneTra.Data.Generator.Fakes;

public sealed class StudentFaker : Faker<Student>
{
    public StudentFaker(long accountId, long schoolId)
    {
        RuleFor(o => o.Number, e => e.Random.AlphaNumeric(2).ToUpper() + "-" + e.Random.AlphaNumeric(3).ToUpper());
        RuleFor(o => o.AccountId, _ => accountId);
        RuleFor(o => o.SchoolId, _ => schoolId);
        RuleFor(o => o.Status, _ => StudentStatus.Joined);
        RuleFor(o => o.ApprovedBy, _ => accountId);
        RuleFor(o => o.ApprovedOn, _ => DateTimeOffset.UtcNow);
    }
}
