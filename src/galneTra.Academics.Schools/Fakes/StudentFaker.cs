/*
 * Builds fake Student objects, registering one rule in the constructor that generates each Number.
 */
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Models.Shared.Definition;

namespace galneTra.Academics.Schools.Fakes;

public sealed class StudentFaker : Fake<Student>
{
    public StudentFaker()
    {
        // Number takes a form like "A7-K3Q": two uppercased alphanumerics, a hyphen, then three
        // more.
        RuleFor(o => o.Number, e => e.Random.AlphaNumeric(2).ToUpper() + "-" + e.Random.AlphaNumeric(3).ToUpper());
    }
}
