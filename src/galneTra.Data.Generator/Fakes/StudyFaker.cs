/*
 * Builds in-memory sample records for a school platform from fixed tables and random draws, and
 * saves nothing itself. The catalogue methods form a chain. GradingSystems feeds EducationSystems,
 * which finds grading systems by Number; EducationSystems feeds Tracks, which finds systems by
 * Level; each Track feeds Groups. Campaigns from Academics, together with groups, feed Invoices
 * and Enrolls, and RandomActivities feeds RandomBuildings, RandomSchedules and RandomClasses.
 * Nearly every method is a lazy iterator, so its lookups, exceptions and random draws happen only
 * when the caller enumerates it, and happen again on each re-enumeration. Foreign keys copy
 * whatever Ids the inputs hold at that moment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Bogus;
using galneTra.Platform.Models.Accounts;
using galneTra.Platform.Models.Admissions.Enums;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Finance;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Groups.Enums;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Hr.Enums;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Schools.Enums;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Models.Studies.Enums;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using Humanizer;
using Microsoft.Extensions.Logging;

namespace galneTra.Data.Generator.Fakes;

/// <summary>
/// Passes the Factory to BaseAPI. The _logger used in Enrolls is not declared here, so it comes
/// from that base.
/// </summary>
public class StudyFaker : BaseAPI
{
    /// <summary>
    /// The one Bogus source for every alphanumeric code, number and address drawn in this class.
    /// The caller supplies it, so a seeded Faker makes those particular draws repeatable.
    /// </summary>
    private readonly Faker _faker;
    public StudyFaker(Faker faker, Factory factory) : base(factory)
    {
        _faker = faker;
    }

    /// <summary>
    /// Yields six fixed grading systems. EducationSystems finds them again by the Number strings
    /// set here, so renaming a Number makes its First lookup throw InvalidOperationException. Each
    /// enumeration builds new objects, so Ids given to the results of one enumeration are not seen
    /// by another.
    /// </summary>
    public IEnumerable<GradingSystem> GradingSystems()
    {
        // Alpha system with plus and minus letters, averaged as GPA: Passing 50 out of Max 100,
        // with whole-point Precision.
        yield return new GradingSystem
        {
            Name = Lang.Four_Point_Alpha_Grading__A__A___B___B__B___C___C__C___D___D__F_,
            Number = "13L",
            Passing = 50,
            Max = 100,
            Precision = 1,
            Representation = GradeRepresentation.Alpha,
            AverageMethod = GradeAverageMethod.GPA,
            Scales = new List<GradeScale>
            {
                new()
                {
                    // Scales run from the top Max downward. Each pairs a letter and a grade-point
                    // Value with a Max on the 100-point range; for example, B+ carries Value 3.3
                    // with Max 89, and F carries 0 with Max 59.
                    Alpha = "A+",
                    Value = 4,
                    Max = 100,
                    Name = Lang.Excellent
                },
                new()
                {
                    Alpha = "A",
                    Value = 3.9,
                    Max = 96,
                    Name = Lang.Very_Good
                },
                new()
                {
                    Alpha = "A-",
                    Value = 3.7,
                    Max = 92,
                    Name = Lang.Very_Good
                },
                new()
                {
                    Alpha = "B+",
                    Value = 3.3,
                    Max = 89,
                    Name = Lang.Good
                },
                new()
                {
                    Alpha = "B",
                    Value = 3,
                    Max = 86,
                    Name = Lang.Good
                },
                new()
                {
                    Alpha = "B-",
                    Value = 2.7,
                    Max = 82,
                    Name = Lang.Good
                },
                new()
                {
                    Alpha = "C+",
                    Value = 2.3,
                    Max = 79,
                    Name = Lang.Satisfactory
                },
                new()
                {
                    Alpha = "C",
                    Value = 2,
                    Max = 76,
                    Name = Lang.Satisfactory
                },
                new()
                {
                    Alpha = "C-",
                    Value = 1.7,
                    Max = 72,
                    Name = Lang.Satisfactory
                },
                new()
                {
                    Alpha = "D+",
                    Value = 1.3,
                    Max = 69,
                    Name = Lang.Poor
                },
                new()
                {
                    Alpha = "D",
                    Value = 1,
                    Max = 66,
                    Name = Lang.Poor
                },
                new()
                {
                    Alpha = "D-",
                    Value = 0.7,
                    Max = 62,
                    Name = Lang.Poor
                },
                new()
                {
                    Alpha = "F",
                    Value = 0,
                    Max = 59,
                    Name = Lang.Fail
                },
            }
        };

        // Plain-letter variant with five scales and the same passing mark of 50 out of 100.
        yield return new GradingSystem
        {
            Name = Lang.Four_Point_Alpha_Grading__A__B__C__D__F_,
            Number = "5L",
            Passing = 50,
            Max = 100,
            Precision = 1,
            Representation = GradeRepresentation.Alpha,
            AverageMethod = GradeAverageMethod.GPA,
            Scales = new List<GradeScale>
            {
                new()
                {
                    // Same downward order, with one letter per ten points: A at 100, B at 89, C at
                    // 79, D at 69 and F at 59, and Values falling from 4 to 0.
                    Alpha = "A",
                    Value = 4,
                    Max = 100,
                    Name = Lang.Excellent
                },
                new()
                {
                    Alpha = "B",
                    Value = 3,
                    Max = 89,
                    Name = Lang.Very_Good
                },
                new()
                {
                    Alpha = "C",
                    Value = 2,
                    Max = 79,
                    Name = Lang.Good
                },
                new()
                {
                    Alpha = "D",
                    Value = 1,
                    Max = 69,
                    Name = Lang.Fair
                },
                new()
                {
                    Alpha = "F",
                    Value = 0,
                    Max = 59,
                    Name = Lang.Poor
                },
            }
        };

        // Numeric twin of the first alpha system. It keeps the same Max and Value pairs without
        // letters, and its name is the hundred-point Lang format filled with the humanized GPA
        // method name.
        yield return new GradingSystem
        {
            Name = string.Format(Lang.Hundred_Point__0__Numerical_Grading, GradeAverageMethod.GPA.Humanize()),
            Number = "100NGpa",
            Passing = 50,
            Max = 100,
            Precision = 1,
            Representation = GradeRepresentation.Num,
            AverageMethod = GradeAverageMethod.GPA,
            Scales = new List<GradeScale>
            {
                new()
                {
                    // Value still carries grade points for GPA averaging even though the
                    // representation is numeric; for example, Max 76 maps to Value 2.
                    Value = 4,
                    Max = 100,
                    Name = Lang.Excellent
                },
                new()
                {
                    Value = 3.9,
                    Max = 96,
                    Name = Lang.Very_Good
                },
                new()
                {
                    Value = 3.7,
                    Max = 92,
                    Name = Lang.Very_Good
                },
                new()
                {
                    Value = 3.3,
                    Max = 89,
                    Name = Lang.Good
                },
                new()
                {
                    Value = 3,
                    Max = 86,
                    Name = Lang.Good
                },
                new()
                {
                    Value = 2.7,
                    Max = 82,
                    Name = Lang.Good
                },
                new()
                {
                    Value = 2.3,
                    Max = 79,
                    Name = Lang.Satisfactory
                },
                new()
                {
                    Value = 2,
                    Max = 76,
                    Name = Lang.Satisfactory
                },
                new()
                {
                    Value = 1.7,
                    Max = 72,
                    Name = Lang.Satisfactory
                },
                new()
                {
                    Value = 1.3,
                    Max = 69,
                    Name = Lang.Poor
                },
                new()
                {
                    Value = 1,
                    Max = 66,
                    Name = Lang.Poor
                },
                new()
                {
                    Value = 0.7,
                    Max = 62,
                    Name = Lang.Poor
                },
                new()
                {
                    Value = 0,
                    Max = 59,
                    Name = Lang.Fail
                },
            }
        };

        // Twenty-point system averaged by weight: Passing 10, Max 20, and marks in quarter-point
        // steps set by Precision 0.25.
        yield return new GradingSystem
        {
            Name = string.Format(Lang.Twenty_Point__0__Numerical_Grading, GradeAverageMethod.Weighted.Humanize()),
            Number = "20N",
            Passing = 10,
            Max = 20,
            Precision = 0.25,
            Representation = GradeRepresentation.Num,
            AverageMethod = GradeAverageMethod.Weighted,
            Scales = new List<GradeScale>
            {
                new()
                {
                    // These scales set only Max and Name and leave Value unset. Max steps down 20,
                    // 15, 11, 7, 3.
                    Max = 20,
                    Name = Lang.Excellent
                },
                new()
                {
                    Max = 15,
                    Name = Lang.Very_Good
                },
                new()
                {
                    Max = 11,
                    Name = Lang.Good
                },
                new()
                {
                    Max = 7,
                    Name = Lang.Fair
                },
                new()
                {
                    Max = 3,
                    Name = Lang.Poor
                },
            }
        };

        // Ten-point weighted system with Passing 5 and quarter-point Precision. EducationSystems
        // gives it to the kindergarten system.
        yield return new GradingSystem
        {
            Name = string.Format(Lang.Ten_Point__0__Numerical_Grading, GradeAverageMethod.Weighted.Humanize()),
            Number = "10N",
            Passing = 5,
            Max = 10,
            Precision = 0.25,
            Representation = GradeRepresentation.Num,
            AverageMethod = GradeAverageMethod.Weighted,
            Scales = new List<GradeScale>
            {
                new()
                {
                    // Bands step down one point at a time from 10.00, with the lower Max values
                    // ending in .99, for example 8.99 and then 7.99.
                    Name = Lang.Excellent,
                    Max = 10.00,
                },
                new()
                {
                    Name = Lang.Very_Good,
                    Max = 8.99
                },
                new()
                {
                    Name = Lang.Good,
                    Max = 7.99
                },
                new()
                {
                    Name = Lang.Good,
                    Max = 6.99
                },
                new()
                {
                    Name = Lang.Good,
                    Max = 5.99
                },
                new()
                {
                    Name = Lang.Satisfactory,
                    Max = 4.99
                },
                new()
                {
                    Name = Lang.Satisfactory,
                    Max = 3.99
                },
                new()
                {
                    Name = Lang.Satisfactory,
                    Max = 2.99
                },
                new()
                {
                    Name = Lang.Satisfactory,
                    Max = 1.99
                },
                new()
                {
                    Name = Lang.Poor,
                    Max = 0.99
                },
                new()
                {
                    Name = Lang.Fail,
                    Max = 0.99
                },
            }
        };

        // Weighted hundred-point system. EducationSystems finds it as 100N for the college system
        // and the second high school system.
        yield return new GradingSystem
        {
            Name = string.Format(Lang.Hundred_Point__0__Numerical_Grading, GradeAverageMethod.Weighted.Humanize()),
            Number = "100N",
            Passing = 50,
            Max = 100,
            Precision = 1,
            Representation = GradeRepresentation.Num,
            AverageMethod = GradeAverageMethod.Weighted,
            Scales = new List<GradeScale>
            {
                new()
                {
                    // Same Max cut-offs and names as the GPA hundred-point system, but with no
                    // Values, since this system averages by weight.
                    Max = 100,
                    Name = Lang.Excellent
                },
                new()
                {
                    Max = 96,
                    Name = Lang.Very_Good
                },
                new()
                {
                    Max = 92,
                    Name = Lang.Very_Good
                },
                new()
                {
                    Max = 89,
                    Name = Lang.Good
                },
                new()
                {
                    Max = 86,
                    Name = Lang.Good
                },
                new()
                {
                    Max = 82,
                    Name = Lang.Good
                },
                new()
                {
                    Max = 79,
                    Name = Lang.Satisfactory
                },
                new()
                {
                    Max = 76,
                    Name = Lang.Satisfactory
                },
                new()
                {
                    Max = 72,
                    Name = Lang.Satisfactory
                },
                new()
                {
                    Max = 69,
                    Name = Lang.Poor
                },
                new()
                {
                    Max = 66,
                    Name = Lang.Poor
                },
                new()
                {
                    Max = 62,
                    Name = Lang.Poor
                },
                new()
                {
                    Max = 59,
                    Name = Lang.Fail
                },
            }
        };
    }

    /// <summary>
    /// Yields seven education systems, each tied to a grading system that First finds in
    /// gradingSystems by Number. The list must already hold those systems with the Ids that should
    /// be stored, because First throws when a Number is absent and the Id is copied at that moment.
    /// Tracks then finds these systems by Level, and finds the bachelor system also by Number.
    /// </summary>
    public IEnumerable<EducationSystem> EducationSystems(List<GradingSystem> gradingSystems)
    {
        // Three-year cyclic kindergarten, graded on the ten-point system.
        yield return new EducationSystem
        {
            Name = Lang.Kindergarten,
            Number = "Kindergarten",
            Level = EducationLevel.Kindergarten,
            StudySystem = StudySystem.Cyclic,
            Duration = 3,
            GradingSystemId = gradingSystems.First(e => e.Number == "10N").Id
        };
        // Five-year elementary cycle, graded out of 20.
        yield return new EducationSystem
        {
            Name = Lang.Elementary,
            Number = "Elementary",
            Level = EducationLevel.Elementary,
            StudySystem = StudySystem.Cyclic,
            Duration = 5,
            GradingSystemId = gradingSystems.First(e => e.Number == "20N").Id
        };
        // Four-year college cycle with a diploma, graded on the weighted hundred-point system.
        yield return new EducationSystem
        {
            Name = Lang.College,
            Number = "College",
            Level = EducationLevel.College,
            StudySystem = StudySystem.Cyclic,
            Duration = 4,
            GradingSystemId = gradingSystems.First(e => e.Number == "100N").Id,
            Diploma = Lang.Certificat
        };
        // Two Secondary systems share this name and differ only in the Number suffix and the
        // grading. Tracks takes the first Secondary entry, so only this 20-point variant gets the
        // default high school track.
        yield return new EducationSystem
        {
            Name = Lang.High_School,
            Number = Lang.High_School + " 01",
            Level = EducationLevel.Secondary,
            StudySystem = StudySystem.Cyclic,
            Duration = 3,
            Diploma = Lang.Baccalaureate,
            GradingSystemId = gradingSystems.First(e => e.Number == "20N").Id
        };
        // Second Secondary variant, on the weighted 100-point scale. Tracks never picks it,
        // because its Secondary lookup stops at the earlier entry.
        yield return new EducationSystem
        {
            Name = Lang.High_School,
            Number = Lang.High_School + " 02",
            Level = EducationLevel.Secondary,
            StudySystem = StudySystem.Cyclic,
            Duration = 3,
            Diploma = Lang.Baccalaureate,
            GradingSystemId = gradingSystems.First(e => e.Number == "100N").Id
        };
        // Number falls back to an empty string when the Lang resource is null. Tracks finds the
        // bachelor system by comparing Number with Lang.Bachelor.
        yield return new EducationSystem
        {
            Name = Lang.Bachelor,
            Number = Lang.Bachelor ?? "",
            Level = EducationLevel.Tertiary,
            StudySystem = StudySystem.Semestrial,
            Duration = 3,
            Diploma = Lang.Bachelor,
            GradingSystemId = gradingSystems.First(e => e.Number == "5L").Id
        };
        // Two-year semestrial master, graded on the detailed letter scale. Because it is Tertiary,
        // Tracks can draw it for the extra tracks.
        yield return new EducationSystem
        {
            Name = Lang.Master,
            Number = Lang.Master ?? "",
            Level = EducationLevel.Tertiary,
            StudySystem = StudySystem.Semestrial,
            Duration = 2,
            Diploma = Lang.Master,
            GradingSystemId = gradingSystems.First(e => e.Number == "13L").Id
        };
    }

    /// <summary>
    /// Yields five fixed tracks, one per stage, and then extra tertiary tracks when tracksCount is
    /// above five. The number of extras is tracksCount minus five. For example, tracksCount 9 gives
    /// 5 + 4 = 9 tracks, and tracksCount 6 gives six. Each First lookup throws when
    /// educationSystems lacks the level it needs.
    /// </summary>
    public IEnumerable<Track> Tracks(long schoolId, int tracksCount, List<EducationSystem> educationSystems)
    {
        yield return new Track
        {
            SchoolId = schoolId,
            Name = Lang.Kindergarten,
            Number = Lang.Kindergarten,
            EducationSystem = educationSystems.First(e => e.Level == EducationLevel.Kindergarten)
        };
        yield return new Track
        {
            SchoolId = schoolId,
            Name = Lang.Elementary,
            Number = Lang.Elementary,
            EducationSystem = educationSystems.First(e => e.Level == EducationLevel.Elementary)
        };
        yield return new Track
        {
            SchoolId = schoolId,
            Name = Lang.College,
            Number = Lang.College,
            EducationSystem = educationSystems.First(e => e.Level == EducationLevel.College)
        };
        yield return new Track
        {
            SchoolId = schoolId,
            Name = Lang.High_School,
            Number = Lang.High_School,
            EducationSystem = educationSystems.First(e => e.Level == EducationLevel.Secondary)
        };
        // Matches a Tertiary system whose Number equals Lang.Bachelor, which selects the bachelor
        // entry rather than the master one.
        yield return new Track
        {
            SchoolId = schoolId,
            Name = Lang.Bachelor,
            Number = "L",
            EducationSystem = educationSystems.First(e =>
                e.Level == EducationLevel.Tertiary && e.Number == Lang.Bachelor)
        };
        // With five or fewer requested, only the five fixed tracks come out; a smaller count does
        // not trim them.
        if (tracksCount <= 5) yield break;

        // Rectangular table of names and codes: column 0 is the display Name and column 1 the
        // Number.
        var tracksNames = new string[,]
        {
            { Lang.Civil_Engineering, "CE" },
            { Lang.Business_Management, "BM" },
            { Lang.Software_Engineering, "SE" },
            { Lang.Economy, "ECO" },
            { Lang.Industrial_Engineering, "INE" },
            { Lang.Accounting, "ACC" },
            { Lang.Surgery, "CR" },
            { Lang.Gynecology, "GNC" }
        };

        for (var i = 0; i < tracksCount - 5; i++)
        {
            // Length on a rectangular array counts every cell, 8 rows times 2 = 16, so Length / 2
            // - 1 is 7. Indexes 0 to 6 are taken in order. From the eighth extra track on, a row
            // is drawn from 0 to 7 inclusive, so names and codes can repeat, and the last row
            // appears only when drawn.
            var nameIndex = i < tracksNames.Length / 2 - 1 ? i : _faker.Random.Number(0, tracksNames.Length / 2 - 1);
            // EducationSystem is drawn from all Tertiary systems, so an extra track can sit on
            // either the bachelor or the master system.
            yield return new Track
            {
                SchoolId = schoolId,
                Name = tracksNames[nameIndex, 0],
                Number = tracksNames[nameIndex, 1],
                EducationSystem = Randomizer.Random(educationSystems.Where(e =>
                    e.Level == EducationLevel.Tertiary))
            };
        }
    }

    /// <summary>
    /// Yields the class groups of one track. Under a French UI culture the French layout is used
    /// for every track. Otherwise the groups follow the StudySystem of the track's education
    /// system, one per year or module up to Duration. The track must have its EducationSystem
    /// loaded, and track.Id is copied as it stands.
    /// </summary>
    public IEnumerable<Group> Groups(Track track)
    {
        if (CultureInfo.CurrentUICulture.Language() == SupportedLanguage.Fr)
            foreach (var group in GroupsFrenchSystem(track))
                yield return group;
        else
            switch (track.EducationSystem.StudySystem)
            {
                // Semestrial systems get one module group per unit of Duration, each worth 6
                // credits; a three-year bachelor gives modules 1 to 3.
                case StudySystem.Semestrial:
                {
                    for (var i = 1; i <= track.EducationSystem.Duration; i++)
                        yield return new Group
                        {
                            TrackId = track.Id,
                            Name = string.Format(Lang.Module__0_, i),
                            Number = track.Number + " " + string.Format(Lang.Module__0_, i),
                            Level = i,
                            Credit = 6,
                            Capacity = 30
                        };
                    yield break;
                }
                // Cyclic systems get one grade per year, named with the feminine ordinal in title
                // case. The Number is prefixed with the track's Number, so groups of different
                // tracks get different Numbers.
                case StudySystem.Cyclic:
                {
                    for (var i = 1; i <= track.EducationSystem.Duration; i++)
                    {
                        yield return new Group
                        {
                            TrackId = track.Id,
                            Name = $"{i.Ordinalize(GrammaticalGender.Feminine).Titleize()} {Lang.Grade}",
                            Number = $"{track.Number} {i.Ordinalize(GrammaticalGender.Feminine).Titleize()} {Lang.Grade}",
                            Level = i,
                            Credit = 0,
                            PreviewGroupId = default,
                            Capacity = 30
                        };
                    }

                    yield break;
                }
                // Any other StudySystem value throws only when enumeration reaches this point, not
                // when Groups is called.
                default:
                    throw new ArgumentOutOfRangeException();
            }
    }

    /// <summary>
    /// Maps the fixed stages to French class names. Level keeps counting across stages: 1–3
    /// kindergarten, 4–8 elementary, 9–12 college, 13–15 high school. Any other level falls through
    /// to the same StudySystem switch as Groups, where Level restarts at 1.
    /// </summary>
    public IEnumerable<Group> GroupsFrenchSystem(Track track)
    {
        if (track.EducationSystem.Level == EducationLevel.Kindergarten)
        {
            // Groups here leave Credit unset and have no track prefix in Number, so tracks of the
            // same stage produce the same Numbers.
            yield return new Group
            {
                TrackId = track.Id,
                Name = "Petite Section",
                Number = "P1",
                Level = 1,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "Moyenne Section",
                Number = "P2",
                Level = 2,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "Grande Section",
                Number = "P3",
                Level = 3,
                Capacity = 30
            };
            yield break;
        }

        if (track.EducationSystem.Level == EducationLevel.Elementary)
        {
            // Elementary continues the numbering from kindergarten, so CP is Level 4 rather than
            // 1.
            yield return new Group
            {
                TrackId = track.Id,
                Name = "CP",
                Number = "CP",
                Level = 4,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "CE1",
                Number = "CE1",
                Level = 5,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "CE2",
                Number = "CE2",
                Level = 6,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "CM1",
                Number = "CM1",
                Level = 7,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "CM2",
                Number = "CM2",
                Level = 8,
                Capacity = 30
            };
            yield break;
        }

        if (track.EducationSystem.Level == EducationLevel.College)
        {
            // College years count down from 6ème to 3ème while Level keeps rising from 9 to 12.
            yield return new Group
            {
                TrackId = track.Id,
                Name = "6ème",
                Number = "6ème",
                Level = 9,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "5ème",
                Number = "5ème",
                Level = 10,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "4ème",
                Number = "4ème",
                Level = 11,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "3ème",
                Number = "3ème",
                Level = 12,
                Capacity = 30
            };
            yield break;
        }

        if (track.EducationSystem.Level == EducationLevel.Secondary)
        {
            yield return new Group
            {
                TrackId = track.Id,
                Name = "2nde",
                Number = "2nde",
                Level = 13,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "1ère",
                Number = "1ère",
                Level = 14,
                Capacity = 30
            };
            yield return new Group
            {
                TrackId = track.Id,
                Name = "Terminale",
                Number = "Terminale",
                Level = 15,
                Capacity = 30
            };
            yield break;
        }

        // Levels not matched above reach this switch, which mirrors the non-French branch of
        // Groups.
        switch (track.EducationSystem.StudySystem)
        {
            case StudySystem.Semestrial:
            {
                for (var i = 1; i <= track.EducationSystem.Duration; i++)
                    yield return new Group
                    {
                        TrackId = track.Id,
                        Name = string.Format(Lang.Module__0_, i),
                        Number = track.Number + " " + string.Format(Lang.Module__0_, i),
                        Level = i,
                        Credit = 6,
                        Capacity = 30
                    };
                yield break;
            }
            case StudySystem.Cyclic:
            {
                for (var i = 1; i <= track.EducationSystem.Duration; i++)
                {
                    yield return new Group
                    {
                        TrackId = track.Id,
                        Name = $"{i.Ordinalize(GrammaticalGender.Feminine).Titleize()} {Lang.Grade}",
                        Number = $"{track.Number} {i.Ordinalize(GrammaticalGender.Feminine).Titleize()} {Lang.Grade}",
                        Level = i,
                        Credit = 0,
                        PreviewGroupId = default,
                        Capacity = 30
                    };
                }

                yield break;
            }
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Yields number academic years, oldest first. Each runs from month 10, day 1, to month 7, day
    /// 1, of the next year, and is split into three terms. For example, with number 3 in month 6 or
    /// earlier of year Y, the years are Y-3/Y-2, Y-2/Y-1 and Y-1/Y; in a later month of Y the last
    /// one is Y/Y+1. A number of zero or less yields nothing.
    /// </summary>
    public IEnumerable<Campaign> Academics(long schoolId, int number, CancellationToken token)
    {
        // The year comes from the UTC clock, while the resulting DateTime values have Unspecified
        // kind.
        var yearStart = new DateTime(DateTimeOffset.UtcNow.Year - number - 1, 10, 1);
        var yearEnd = new DateTime(yearStart.Year + 1, 7, 1);
        // Month 7 onward counts as the new school year, so the whole series moves forward one
        // year.
        if (DateTimeOffset.UtcNow.Month > 6)
        {
            yearStart = yearStart.AddYears(1);
            yearEnd = yearEnd.AddYears(1);
        }

        for (var countYear = 1; countYear <= number; countYear++)
        {
            // Each start moves forward a year before its yield, which is why the base start sits
            // number + 1 years back while the first campaign starts number years back.
            yearStart = yearStart.AddYears(1);
            yearEnd = yearEnd.AddYears(1);
            yield return new Campaign
            {
                SchoolId = schoolId,
                Name = string.Format(Lang.Academic_Campaign__0_____1_, yearStart.Year, yearEnd.Year),
                StartOn = yearStart,
                EndsOn = yearEnd,
                Terms = new List<Term>
                {
                    new()
                    {
                        // Three consecutive terms: start to start + 3 months, + 3 to + 6, and + 6
                        // to the campaign end, for example months 10 → 1 → 4 → 7. Each EndsOn
                        // equals the next term's StartOn.
                        Name = string.Format(Lang._0__Quarter, 1.ToOrdinalWords().Titleize()),
                        StartOn = yearStart,
                        EndsOn = yearStart.Date.AddMonths(3)
                    },
                    new()
                    {
                        Name = string.Format(Lang._0__Quarter, 2.ToOrdinalWords().Titleize()),
                        StartOn = yearStart.Date.AddMonths(3),
                        EndsOn = yearStart.Date.AddMonths(6)
                    },
                    new()
                    {
                        Name = string.Format(Lang._0__Quarter, 3.ToOrdinalWords().Titleize()),
                        StartOn = yearStart.Date.AddMonths(6),
                        EndsOn = yearEnd
                    },
                }
            };
        }
    }

    /// <summary>
    /// Yields billing plans for one group in one campaign. A number of 3 gives monthly, quarterly
    /// and scholar plans; any other number gives only monthly and scholar plans, with a higher
    /// monthly fee. Every plan links only the given group, and every plan and item Number is a
    /// fresh random draw.
    /// </summary>
    public IEnumerable<BillingPlan> Invoices(Group group, Campaign campaign, int number, CancellationToken token)
    {
        // Get on the current UI culture supplies the country and currency pair stamped on every
        // Money below.
        var (country, currency) = CultureInfo.CurrentUICulture.Get();
        // Only the exact value 3 selects the three-plan set; 0, 2 or 4 all take the else branch.
        if (number == 3)
        {
            // Monthly plan: 1500 for registration plus one 2500 item due a month after the start.
            // The item name ends with the start month formatted as MMM in the current culture, and
            // a missing StartOn becomes the default value. Item Numbers in this plan are two
            // four-character parts joined by a hyphen.
            yield return new BillingPlan
            {
                Name = Lang.Monthly_Plan,
                CampaignId = campaign.Id,
                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                Groups = new List<GroupBillingPlan>
                {
                    new()
                    {
                        GroupId = group.Id,
                    }
                },
                Items = new List<InvoiceItem>()
                {
                    new()
                    {
                        // DueOn copies campaign.StartOn as it is, so it stays null when the
                        // campaign has no start.
                        Name = Lang.Registration_fees,
                        DueOn = campaign.StartOn,
                        Amount = new Money
                        {
                            Value = 1500,
                            Country = country,
                            Currency = currency
                        },
                        Number = _faker.Random.AlphaNumeric(4).ToUpper() + "-" +
                                 _faker.Random.AlphaNumeric(4).ToUpper()
                    },
                    new()
                    {
                        Name = Lang.Monthly_fee_ + campaign.StartOn.GetValueOrDefault().ToString("MMM"),
                        DueOn = campaign.StartOn.GetValueOrDefault().AddMonths(1),
                        Amount = new Money
                        {
                            Value = 2500,
                            Country = country,
                            Currency = currency
                        },
                        Number = _faker.Random.AlphaNumeric(4).ToUpper() + "-" +
                                 _faker.Random.AlphaNumeric(4).ToUpper()
                    },
                }
            };
            // Quarterly plan: 1500 for registration and a 5500 item due three months after the
            // start. Item Numbers here are a single four-character code.
            yield return new BillingPlan
            {
                Name = Lang.Quarterly_Plan,
                CampaignId = campaign.Id,
                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                Groups = new List<GroupBillingPlan>
                {
                    new()
                    {
                        GroupId = group.Id,
                    }
                },
                Items = new List<InvoiceItem>()
                {
                    new()
                    {
                        Name = Lang.Registration_fees,
                        DueOn = campaign.StartOn,
                        Amount = new Money
                        {
                            Value = 1500,
                            Country = country,
                            Currency = currency
                        },
                        Number = _faker.Random.AlphaNumeric(4).ToUpper()
                    },
                    new()
                    {
                        Name = Lang.Quarterly_fees_ + campaign.StartOn.GetValueOrDefault().ToString("MMM"),
                        DueOn = campaign.StartOn.GetValueOrDefault().AddMonths(3),
                        Amount = new Money
                        {
                            Value = 5500,
                            Country = country,
                            Currency = currency
                        },
                        Number = _faker.Random.AlphaNumeric(4).ToUpper()
                    },
                }
            };
            // Scholar plan bills only the 1500 registration.
            yield return new BillingPlan
            {
                Name = Lang.Scholar,
                CampaignId = campaign.Id,
                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                Groups = new List<GroupBillingPlan>
                {
                    new()
                    {
                        GroupId = group.Id,
                    }
                },
                Items = new List<InvoiceItem>()
                {
                    new()
                    {
                        Name = Lang.Registration_fees,
                        DueOn = campaign.StartOn,
                        Amount = new Money
                        {
                            Value = 1500,
                            Country = country,
                            Currency = currency
                        },
                        Number = _faker.Random.AlphaNumeric(4).ToUpper()
                    },
                }
            };
        }
        else
        {
            // The fallback monthly plan charges 3500 for the month instead of 2500, and no
            // quarterly plan is created.
            yield return new BillingPlan
            {
                Name = Lang.Monthly_Plan,
                CampaignId = campaign.Id,
                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                Groups = new List<GroupBillingPlan>
                {
                    new()
                    {
                        GroupId = group.Id,
                    }
                },
                Items = new List<InvoiceItem>()
                {
                    new()
                    {
                        Name = Lang.Registration_fees,
                        DueOn = campaign.StartOn,
                        Amount = new Money
                        {
                            Value = 1500,
                            Country = country,
                            Currency = currency
                        },
                        Number = _faker.Random.AlphaNumeric(4).ToUpper()
                    },
                    new()
                    {
                        Name = Lang.Monthly_fee_ + campaign.StartOn.GetValueOrDefault().ToString("MMM"),
                        DueOn = campaign.StartOn.GetValueOrDefault().AddMonths(1),
                        Amount = new Money
                        {
                            Value = 3500,
                            Country = country,
                            Currency = currency
                        },
                        Number = _faker.Random.AlphaNumeric(4).ToUpper()
                    },
                }
            };
            // Registration-only plan, the same as the one in the three-plan set.
            yield return new BillingPlan
            {
                Name = Lang.Scholar,
                CampaignId = campaign.Id,
                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                Groups = new List<GroupBillingPlan>
                {
                    new()
                    {
                        GroupId = group.Id,
                    }
                },
                Items = new List<InvoiceItem>()
                {
                    new()
                    {
                        Name = Lang.Registration_fees,
                        DueOn = campaign.StartOn,
                        Amount = new Money
                        {
                            Value = 1500,
                            Country = country,
                            Currency = currency
                        },
                        Number = _faker.Random.AlphaNumeric(4).ToUpper()
                    },
                }
            };
        }
    }

    // Assign promotion as the index of the campaign and every group
    public IEnumerable<Enrollment> Enrolls(Track track, List<Group> groups, List<Student> students,
        List<Campaign> campaigns, long accountId)
    {
        // Sorting by StartOn puts campaigns oldest first; campaigns with a null start sort before
        // every dated one.
        campaigns = campaigns.OrderBy(e => e.StartOn).ToList();
        // Keeps the first group for each Level and sorts by Level, so groups[0] is the entry year.
        // The loop needs at least as many levels as there are campaigns.
        groups = groups.DistinctBy(e => e.Level).OrderBy(e => e.Level).ToList();
        
        // The result of Div is read as one promotion per campaign, by position, so it must contain
        // at least campaigns.Count entries.
        var promotions = students.Div(campaigns.Count).ToList();
        // Index 1 is the promotion that entered most recently, in the newest campaign only. Index
        // campaigns.Count is the promotion that entered in the oldest campaign.
        for (var index = 1; index <= campaigns.Count; index++)
        {
            // Reading the element inside try sends an out-of-range error to the console and the
            // logger. The plain read after it raises the same exception again.
            try
            {
                _ = promotions[index - 1];
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                _logger.LogError(exception, exception.Message);
            }

            var promotion = promotions[index - 1];
            if (index > campaigns.Count) continue;
            // Walks the promotion's history from its current level down to its first. With 3
            // campaigns and index 2, rotation 2 pairs the newest campaign with groups[1], and
            // rotation 1 pairs the middle campaign with groups[0]. With index 3, the newest
            // campaign gets groups[2] and the oldest gets groups[0]. Each promotion therefore
            // moves up one level per campaign.
            for (var rotation = index; rotation > 0; rotation--)
            {
                // Count - (index - rotation + 1) steps back from the newest campaign by the number
                // of levels that rotation lies below index.
                var campaign = campaigns[campaigns.Count - (index - rotation + 1)];
                // Same probe as above, for the group of this level; it also calls Debugger.Break
                // before writing the error out.
                try
                {
                    _ = groups[rotation - 1];
                }
                catch (Exception exception)
                {
                    System.Diagnostics.Debugger.Break();
                    Console.WriteLine(exception);
                    _logger.LogError(exception, exception.Message);
                }

                var levelGroup = groups[rotation - 1];
                // A null entry in groups skips that year for the promotion.
                if (levelGroup is null) continue;

                // Every student in the promotion gets an approved enrollment, dated at the
                // campaign start and approved by accountId. PlanId comes from a random billing
                // plan of the group whose Plan belongs to this campaign, so BillingPlans needs
                // Plan loaded. The ?. leaves PlanId null when Random yields null.
                foreach (var student in promotion)
                    yield return new Enrollment
                    {
                        StudentId = student.Id,
                        Status = EnrollmentStatus.Approved,
                        GroupId = levelGroup.Id,
                        CampaignId = campaign.Id,
                        PlanId = levelGroup.BillingPlans
                            .Where(o => o.Plan.CampaignId == campaign.Id)
                            .Random()?.Id,
                        Number = _faker.Random.AlphaNumeric(2).ToUpper() + "-" +
                                 _faker.Random.AlphaNumeric(3).ToUpper(),
                        ApprovedOn = campaign.StartOn,
                        ApprovedBy = accountId
                    };
            }
        }
    }

    /// <summary>
    /// Draws count distinct disciplines from a fixed list of 14, each with two-hour sessions six
    /// times a week, and attaches one course for the given group to each. Unlike most methods here
    /// it builds the list eagerly, so the courses are already attached when the caller receives it.
    /// </summary>
    public IEnumerable<Discipline> Disciplines(Group group, int count, CancellationToken token)
    {
        var disciplines = new (string Name, string Number)[]
        {
            (Lang.History, "H-101"),
            (Lang.Geography, "G-101"),
            (Lang.Algebra, "MATH-101"),
            (Lang.Philology, "PHI"),
            (Lang.Optical, "OP"),
            (Lang.Management, "MNG"),
            (Lang.Immunology, "IMNG"),
            (Lang.Geometry, "MATH-GEO"),
            (Lang.Cryogenics, "CRGN"),
            (Lang.Art, "AET-101"),
            (Lang.Biochemistry, "BIO-CHM"),
            (Lang.Biology, "BIO"),
            (Lang.Chemistry, "CHM"),
            (Lang.Thermophysical, "THR-PHY")
        };

        var result = new List<Discipline>();
        // Take stops at count, or at all 14 entries when count is larger; a count of zero or less
        // gives an empty result.
        foreach (var (name, number) in disciplines.ToList().Shuffle().Take(count))
        {
            result.Add(new Discipline
            {
                Name = name,
                Number = number,
                SessionDuration = TimeSpan.FromHours(2),
                SessionsPerWeek = 6
            });
        }

        // RandomCourses is lazy and maps one discipline to one course, so First forces exactly
        // that course. Its DisciplineId copies discipline.Id as it stands at this moment.
        foreach (var discipline in result)
        {
            discipline.Courses.Add(RandomCourses(group, new List<Discipline> { discipline }, token).First());
        }

        return result;
    }

    /// <summary>
    /// Yields one morning schedule that repeats on weekdays across the whole range. It then yields
    /// two single-day afternoon schedules for each date that EachWeek produces, starting from the
    /// value returned by OnNextBusinessDay. An empty discipline list yields nothing; otherwise
    /// every drawn discipline must have staff, because the teacher is read from discipline.Staffs.
    /// </summary>
    public IEnumerable<Schedule> RandomSchedules(List<Discipline> disciplines, List<Activity> activities,
        List<Room> rooms, DateTimeOffset startOn, DateTimeOffset endsOn)
    {
        if (disciplines.Count == 0)
            yield break;
        var discipline = disciplines.Random();
        // The one staff member drawn here is teacher, grader and supervisor at once.
        var staffs = discipline.Staffs.Random();
        // The morning slot runs from 8:00 to 10:00, Monday to Friday, from startOn to endsOn. Its
        // activity comes from those that take attendance without grading. RoomId or ActivityId
        // falls back to 0 when nothing is drawn.
        yield return new Schedule
        {
            TeacherId = staffs.Id,
            Graders = new List<Staff> { staffs },
            Supervisors = new List<Staff> { staffs },
            RoomId = rooms.Random()?.Id ?? 0,
            ActivityId = activities.Where(a => !a.IsGraded && a.IsAttendanceTaken).Random()?.Id ?? 0,
            RRule = new RRule
            {
                ByDay = new[]
                {
                    DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday
                },
                StartAt = new TimeOnly(8, 0, 0),
                EndsAt = new TimeOnly(10, 0, 0),
                StartOn = startOn,
                EndsOn = endsOn
            },
            DisciplineId = discipline.Id
        };
        // Each iteration draws a new discipline and staff member, and both afternoon sessions
        // reuse that pair.
        foreach (var weekDay in startOn.OnNextBusinessDay().EachWeek())
        {
            discipline = disciplines.Random();
            staffs = discipline.Staffs.Random();
            // Graded session from 14:00 to 16:00, with StartOn and EndsOn both set to that one
            // date. Room and activity Ids are read without a fallback, so rooms and graded
            // activities must not be empty. With the set from RandomActivities, the graded pool is
            // Evaluation and Homework.
            yield return new Schedule
            {
                TeacherId = staffs.Id,
                Graders = new List<Staff> { staffs },
                Supervisors = new List<Staff> { staffs },
                RoomId = rooms.Random().Id,
                ActivityId = activities.Where(e => e.IsGraded).Random().Id,
                RRule = new RRule
                {
                    ByDay = new[]
                    {
                        DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday
                    },
                    StartAt = TimeSpan.FromHours(14).ToTimeOnly(),
                    EndsAt = TimeSpan.FromHours(16).ToTimeOnly(),
                    StartOn = weekDay,
                    EndsOn = weekDay
                },
                DisciplineId = discipline.Id
            };
            // Second graded session, 16:00 to 18:00 on the same date, with its own room and
            // activity draw but the same teacher and discipline.
            yield return new Schedule
            {
                TeacherId = staffs.Id,
                Graders = new List<Staff> { staffs },
                Supervisors = new List<Staff> { staffs },
                RoomId = rooms.Random().Id,
                ActivityId = activities.Where(e => e.IsGraded).Random().Id,
                RRule = new RRule
                {
                    ByDay = new[]
                    {
                        DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday
                    },
                    StartAt = TimeSpan.FromHours(16).ToTimeOnly(),
                    EndsAt = TimeSpan.FromHours(18).ToTimeOnly(),
                    StartOn = weekDay,
                    EndsOn = weekDay
                },
                DisciplineId = discipline.Id
            };
        }
    }

    /// <summary>
    /// Yields number class entries for one discipline and campaign. Each gets a random activity, a
    /// total of 2–8 hours, a daily cap of 1–4 hours (both ranges inclusive) and a morning
    /// preference. ActivityId becomes 0 when nothing is drawn from activities.
    /// </summary>
    public IEnumerable<Class> RandomClasses(Discipline discipline, Campaign campaign, List<Activity> activities,
        int number)
    {
        for (var count = 1; count <= number; count++)
            yield return new Class()
            {
                DisciplineId = discipline.Id,
                ActivityId = activities.Random()?.Id ?? 0,
                CampaignId = campaign.Id,
                TotalTime = TimeSpan.FromHours(_faker.Random.Number(2, 8)),
                MaxDaily = TimeSpan.FromHours(_faker.Random.Number(1, 4)),
                TimePreference = TimePreference.MORNING
            };
    }

    /// <summary>
    /// Turns each discipline into a required course for the group, with a coefficient from 1 to 6
    /// inclusive. The Select is lazy, so every enumeration builds new Course objects and draws new
    /// coefficients.
    /// </summary>
    public IEnumerable<Course> RandomCourses(Group group, IEnumerable<Discipline> disciplines, CancellationToken token)
    {
        return disciplines.Select(discipline => new Course
        {
            GroupId = group.Id,
            DisciplineId = discipline.Id,
            Coefficient = _faker.Random.Number(1, 6),
            Requirement = Requirement.REQUIRED
        });
    }

    /// <summary>
    /// Builds a single building that copies the school's name and street address, with a random
    /// building number, and gives it one or more rooms per activity. Lecture takes ten general
    /// rooms with capacity 35. The two practical activities named here each take one lab with
    /// capacity 25, and any other activity takes one general room with capacity 35.
    /// </summary>
    public IEnumerable<Building> RandomBuildings(School school, IEnumerable<Activity> activities,
        CancellationToken token)
    {
        // Fifty general labels, each an index followed by one random uppercase character; for
        // example, index 7 with a drawn K fills the Room format with 7K.
        var rooms = new Queue<string>(Enumerable.Range(0, 50)
            .Select(e => string.Format(Lang.Room__0_,
                e.ToString() + _faker.Random.AlphaNumeric(1).ToUpper())));
        // Ten lab labels built the same way with a TP prefix, used only by the two practical
        // activities matched below.
        var labs = new Queue<string>(Enumerable.Range(0, 10).Select(e => string.Format(Lang.Room__0_,
            $"TP {e}" + _faker.Random.AlphaNumeric(1).ToUpper())));
        // Rooms created below read building.Id, so they carry whatever Id this new building holds
        // at that moment.
        var building = new Building
        {
            SchoolId = school.Id,
            Name = school.Name,
            Number = _faker.Address.BuildingNumber() + _faker.Random.AlphaNumeric(2),
            Address = new Address
            {
                Country = school.Address.Country,
                City = school.Address.City,
                Street = school.Address.Street,
                Zip = school.Address.Zip,
                Building = _faker.Address.BuildingNumber()
            },
            Rooms = new List<Room>()
        };
        // Activity names are compared with Lang strings, so matching follows the current UI
        // culture's resources. Labels are taken from the queues, so each label goes to one
        // activity only.
        foreach (var activity in activities)
            if (activity.Name == Lang.Lecture)
                foreach (var room in Rooms(building.Id, rooms.Dequeue(10).ToArray(), activity, 10, 35))
                    building.Rooms.Add(room);
            else if (activity.Name == Lang.Practical_Drawing)
                foreach (var room in Rooms(building.Id, labs.Dequeue(1).ToArray(), activity, 1, 25))
                    building.Rooms.Add(room);
            else if (activity.Name == Lang.Practical_Informatic)
                foreach (var room in Rooms(building.Id, labs.Dequeue(1).ToArray(), activity, 1, 25))
                    building.Rooms.Add(room);
            else
                foreach (var room in Rooms(building.Id, rooms.Dequeue(1).ToArray(), activity, 1, 35))
                    building.Rooms.Add(room);
        // Rooms that share a Name are reduced to the first one. Duplicates can come from Rooms
        // when it gets fewer labels than rooms to create.
        building.Rooms = building.Rooms.DistinctBy(r => r.Name).ToList();
        return new List<Building>
        {
            building,
        };
    }

    /// <summary>
    /// Yields six fixed activity kinds with random cool colours. The flags drive other methods: the
    /// morning slot in RandomSchedules picks ungraded activities that take attendance, its
    /// afternoon slots pick graded ones, and RandomBuildings matches Lecture by name. Only
    /// Excursions needs no room, and only Evaluation and Homework need no staff.
    /// </summary>
    public IEnumerable<Activity> RandomActivities(long schoolId)
    {
        // Lecture is the only activity that neither grades nor takes attendance, so
        // RandomSchedules never picks it.
        yield return new Activity
        {
            SchoolId = schoolId,
            Name = Lang.Lecture,
            Color = Randomizer.RandomCoolColorString(),
            Description = Lang.Lecture,
            IsGraded = false,
            IsAttendanceTaken = false,
            IsStaffRequired = true,
            IsRoomRequired = true
        };
        yield return new Activity
        {
            SchoolId = schoolId,
            Name = Lang.Practical_course,
            Color = Randomizer.RandomCoolColorString(),
            Description = Lang.Practical_course,
            IsGraded = false,
            IsAttendanceTaken = true,
            IsStaffRequired = true,
            IsRoomRequired = true
        };
        yield return new Activity
        {
            SchoolId = schoolId,
            Name = Lang.Excursions,
            Color = Randomizer.RandomCoolColorString(),
            Description = Lang.Excursions,
            IsGraded = false,
            IsAttendanceTaken = true,
            IsStaffRequired = true,
            IsRoomRequired = false
        };
        yield return new Activity
        {
            SchoolId = schoolId,
            Name = Lang.Revision,
            Color = Randomizer.RandomCoolColorString(),
            Description = Lang.Revision,
            IsGraded = false,
            IsAttendanceTaken = true,
            IsStaffRequired = true,
            IsRoomRequired = true
        };
        // Evaluation and Homework are the graded kinds and form the pool for afternoon schedules.
        yield return new Activity
        {
            SchoolId = schoolId,
            Name = Lang.Evaluation,
            Color = Randomizer.RandomCoolColorString(),
            Description = Lang.Evaluation,
            IsGraded = true,
            IsAttendanceTaken = true,
            IsStaffRequired = false,
            IsRoomRequired = true
        };
        yield return new Activity
        {
            SchoolId = schoolId,
            Name = Lang.Homework,
            Color = Randomizer.RandomCoolColorString(),
            Description = Lang.Homework,
            IsGraded = true,
            IsAttendanceTaken = true,
            IsStaffRequired = false,
            IsRoomRequired = true
        };
    }

    /// <summary>
    /// Yields number lessons, named and described by their index, with start dates spread evenly
    /// over the campaign: lesson k starts (k - 1) × span / number days after StartOn. For example,
    /// a 273-day campaign with number 3 gives offsets of 0, 91 and 182 days, so no lesson lands on
    /// EndsOn. With number 0 or less the loop never runs, so the division is never reached.
    /// </summary>
    public IEnumerable<Lesson> RandomLessons(Discipline discipline, Campaign campaign, int number,
        CancellationToken token)
    {
        for (var count = 1; count <= number; count++)
        {
            // AddDays accepts fractional days, so a span that does not divide evenly gives start
            // times after midnight; for example, 273 / 2 puts the second lesson 136.5 days in, at
            // midday. A missing StartOn or EndsOn becomes its default value before the
            // subtraction.
            yield return new Lesson
            {
                DisciplineId = discipline.Id,
                CampaignId = campaign.Id,
                Name = string.Format(Lang.Lesson__0_, count),
                Description = string.Format(Lang.Lesson__0_, count),
                StartOn = campaign.StartOn.GetValueOrDefault().AddDays((count - 1) *
                    (campaign.EndsOn.GetValueOrDefault() - campaign.StartOn.GetValueOrDefault()).TotalDays / number)
            };
        }
    }

    /// <summary>
    /// Makes number rooms in the building for one activity. Room i gets label i, and once the
    /// labels run out it gets a random label from the array, so names can repeat. Every room gets
    /// the same capacity and is linked to that single activity.
    /// </summary>
    private IEnumerable<Room> Rooms(long buildingId, string[] roomsLabels, Activity activity, int number, int capacity)
    {
        for (var i = 0; i < number; i++)
            yield return new Room
            {
                BuildingId = buildingId,
                Name = roomsLabels.Length > i ? roomsLabels[i] : roomsLabels.Random(),
                Capacity = capacity,
                Activities = new List<Activity> { activity }
            };
    }
}
