/*
 * Builds in-memory seed objects for the academic domain: grading systems, education systems,
 * tracks, groups, yearly campaigns with terms, payment plans, enrollments, disciplines with
 * courses, schedules, classes, buildings with rooms, activities and lessons. Most methods are lazy
 * iterators, so nothing is created until the result is enumerated, and each new enumeration builds
 * new objects with new random draws. The outputs chain: GradingSystems feeds EducationSystems,
 * which feeds Tracks, whose tracks feed Groups, and groups with campaigns feed Plans and Enrolls.
 * Links are made either through navigation objects or by copying an input's Id when the item is
 * produced, so that Id holds whatever value the input carries at that moment. All randomness comes
 * from the shared _faker field and from Random() and Shuffle() extensions.
 */
using System.Globalization;
using Bogus;
using galneTra.Academics.ViewModels.Branches;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Schools.Enums;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Academics.Models.Schedules;
using galneTra.Platform.Models.Calendar;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Shared;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Humanizer;
using galneTra.Academics.ViewModels.Resources;
using Randomizer = galneTra.Platform.Standard.Helpers.Randomizer;

namespace galneTra.Academics.Studies.Fakes
{
    /// <summary>
    /// Provides methods to generate fake data for study-related entities (e.g., grading systems, education systems, tracks).
    /// </summary>
    public class StudyFaker(Fake faker, Factory factory) : BaseAPI(factory)
    {
        /// <summary>
        /// Single random source shared by every method here; each draw advances the same sequence,
        /// so the order in which callers enumerate the generators changes which codes, numbers and
        /// picks come out.
        /// </summary>
        private readonly Faker _faker = faker;

        /// <summary>
        /// Generates a list of fake grading systems for various educational frameworks (e.g., French, American).
        /// </summary>
        /// <returns>List of <see cref="GradingSystem"/> objects with localized names and grade scales.</returns>
        public IEnumerable<GradingSystem> GradingSystems()
        {
            // Letter scale with thirteen bands listed from highest Max down; each Max is the top
            // of a band and the next entry's Max bounds the band below, and Value carries the
            // 4.0-point equivalent paired with the Gpa average method. EducationSystems finds this
            // one by Number "13L" for the Master system.
            yield return new GradingSystem
            {
                Name = R.Four_Point_Alpha_Grading__A__A___B___B__B___C___C__C___D___D__F_,
                Number = "13L",
                Passing = 50,
                Max = 100,
                Precision = 1,
                Representation = GradeRepresentation.Alpha,
                AverageMethod = GradeAverageMethod.Gpa,
                Scales = new ObservableHashSet<GradeScale>
                {
                    new() { Alpha = "A+", Value = 4, Max = 100, Name = R.Excellent },
                    new() { Alpha = "A", Value = 3.9, Max = 96, Name = R.Very_Good },
                    new() { Alpha = "A-", Value = 3.7, Max = 92, Name = R.Very_Good },
                    new() { Alpha = "B+", Value = 3.3, Max = 89, Name = R.Good },
                    new() { Alpha = "B", Value = 3, Max = 86, Name = R.Good },
                    new() { Alpha = "B-", Value = 2.7, Max = 82, Name = R.Good },
                    new() { Alpha = "C+", Value = 2.3, Max = 79, Name = R.Satisfactory },
                    new() { Alpha = "C", Value = 2, Max = 76, Name = R.Satisfactory },
                    new() { Alpha = "C-", Value = 1.7, Max = 72, Name = R.Satisfactory },
                    new() { Alpha = "D+", Value = 1.3, Max = 69, Name = R.Poor },
                    new() { Alpha = "D", Value = 1, Max = 66, Name = R.Poor },
                    new() { Alpha = "D-", Value = 0.7, Max = 62, Name = R.Poor },
                    new() { Alpha = "F", Value = 0, Max = 59, Name = R.Fail }
                }
            };

            // Numeric /20 scale that alone sets Country and is built with a collection expression
            // instead of an explicit ObservableHashSet. No education system below looks up its
            // Number, so it is only produced, never linked.
            yield return new GradingSystem
            {
                Name = "Côte d'Ivoire – Barème MENA /20",
                Number = "20N-CIV",
                Passing = 10,
                Max = 20,
                Precision = 0.25,
                Representation = GradeRepresentation.Numeric,
                AverageMethod = GradeAverageMethod.Avg,
                Country = Country.CIV,
                Scales =
                [
                    new GradeScale { Max = 20, Name = R.Excellent },
                    new GradeScale { Max = 17.99, Name = R.Very_Good },
                    new GradeScale { Max = 15.99, Name = R.Good },
                    new GradeScale { Max = 13.99, Name = R.Fairly_Good },
                    new GradeScale { Max = 11.99, Name = R.Passable_Label },
                    new GradeScale { Max = 9.99, Name = R.Insufficient },
                    new GradeScale { Max = 7.99, Name = R.Weak },
                    new GradeScale { Max = 5.99, Name = R.Mediocre_Label }
                ]
            };

            // Five-band letter scale whose Number "5L" is the one EducationSystems attaches to the
            // Bachelor system, which in turn is the system Tracks uses for its fixed university
            // track.
            yield return new GradingSystem
            {
                Name = R.Four_Point_Alpha_Grading__A__B__C__D__F_,
                Number = "5L",
                Passing = 50,
                Max = 100,
                Precision = 1,
                Representation = GradeRepresentation.Alpha,
                AverageMethod = GradeAverageMethod.Gpa,
                Scales = new ObservableHashSet<GradeScale>
                {
                    new() { Alpha = "A", Value = 4, Max = 100, Name = R.Excellent },
                    new() { Alpha = "B", Value = 3, Max = 89, Name = R.Very_Good },
                    new() { Alpha = "C", Value = 2, Max = 79, Name = R.Good },
                    new() { Alpha = "D", Value = 1, Max = 69, Name = R.Fair },
                    new() { Alpha = "F", Value = 0, Max = 59, Name = R.Poor }
                }
            };

            // Same thresholds and point values as the "13L" scale, but with numeric representation
            // and no letters; the name is formatted with the humanized Gpa enum, so its text
            // follows the current UI culture. No education system looks up "100NGpa".
            yield return new GradingSystem
            {
                Name = string.Format(R.Hundred_Point__0__Numerical_Grading, GradeAverageMethod.Gpa.Humanize()),
                Number = "100NGpa",
                Passing = 50,
                Max = 100,
                Precision = 1,
                Representation = GradeRepresentation.Numeric,
                AverageMethod = GradeAverageMethod.Gpa,
                Scales = new ObservableHashSet<GradeScale>
                {
                    new() { Value = 4, Max = 100, Name = R.Excellent },
                    new() { Value = 3.9, Max = 96, Name = R.Very_Good },
                    new() { Value = 3.7, Max = 92, Name = R.Very_Good },
                    new() { Value = 3.3, Max = 89, Name = R.Good },
                    new() { Value = 3, Max = 86, Name = R.Good },
                    new() { Value = 2.7, Max = 82, Name = R.Good },
                    new() { Value = 2.3, Max = 79, Name = R.Satisfactory },
                    new() { Value = 2, Max = 76, Name = R.Satisfactory },
                    new() { Value = 1.7, Max = 72, Name = R.Satisfactory },
                    new() { Value = 1.3, Max = 69, Name = R.Poor },
                    new() { Value = 1, Max = 66, Name = R.Poor },
                    new() { Value = 0.7, Max = 62, Name = R.Poor },
                    new() { Value = 0, Max = 59, Name = R.Fail }
                }
            };

            // Nine-band letter scale with Avg averaging and no point Value on its bands; like
            // "100NGpa", it is not referenced by any Number lookup in EducationSystems.
            yield return new GradingSystem
            {
                Name = R.WAEC_WASSCE_Grading_System,
                Number = "WAEC",
                Passing = 50,
                Max = 100,
                Precision = 1,
                Representation = GradeRepresentation.Alpha,
                AverageMethod = GradeAverageMethod.Avg,
                Scales = new ObservableHashSet<GradeScale>
                {
                    new() { Alpha = "A1", Max = 100, Name = R.Excellent },
                    new() { Alpha = "B2", Max = 74, Name = R.Very_Good },
                    new() { Alpha = "B3", Max = 69, Name = R.Good },
                    new() { Alpha = "C4", Max = 64, Name = R.Credit },
                    new() { Alpha = "C5", Max = 59, Name = R.Credit },
                    new() { Alpha = "C6", Max = 54, Name = R.Credit },
                    new() { Alpha = "D7", Max = 49, Name = R.Pass },
                    new() { Alpha = "E8", Max = 44, Name = R.Pass },
                    new() { Alpha = "F9", Max = 39, Name = R.Failure }
                }
            };

            // Twenty-point scale with Passing at half of Max and 0.25 precision; EducationSystems
            // links both the Elementary system and the "High School 01" system to it through
            // Number "20N".
            yield return new GradingSystem
            {
                Name = string.Format(R.Twenty_Point__0__Numerical_Grading, GradeAverageMethod.Avg.Humanize()),
                Number = "20N",
                Passing = 10,
                Max = 20,
                Precision = 0.25,
                Representation = GradeRepresentation.Numeric,
                AverageMethod = GradeAverageMethod.Avg,
                Scales = new ObservableHashSet<GradeScale>
                {
                    new() { Max = 20, Name = R.Excellent },
                    new() { Max = 15, Name = R.Very_Good },
                    new() { Max = 11, Name = R.Good },
                    new() { Max = 7, Name = R.Fair },
                    new() { Max = 3, Name = R.Poor }
                }
            };

            // Ten-point scale with passing mark 5; its Number "10N" is what the Kindergarten
            // education system resolves to.
            yield return new GradingSystem
            {
                Name = string.Format(R.Ten_Point__0__Numerical_Grading, GradeAverageMethod.Avg.Humanize()),
                Number = "10N",
                Passing = 5,
                Max = 10,
                Precision = 0.25,
                Representation = GradeRepresentation.Numeric,
                AverageMethod = GradeAverageMethod.Avg,
                Scales = new ObservableHashSet<GradeScale>
                {
                    new() { Name = R.Excellent, Max = 10 },
                    new() { Name = R.Very_Good, Max = 8.99 },
                    new() { Name = R.Good, Max = 7.99 },
                    new() { Name = R.Good, Max = 6.99 },
                    new() { Name = R.Good, Max = 5.99 },
                    new() { Name = R.Satisfactory, Max = 4.99 },
                    new() { Name = R.Satisfactory, Max = 3.99 },
                    new() { Name = R.Satisfactory, Max = 2.99 },
                    new() { Name = R.Satisfactory, Max = 1.99 },
                    new() { Name = R.Poor, Max = 0.99 },
                    new() { Name = R.Fail, Max = 0.99 }
                }
            };

            // Hundred-point numeric scale with the same Max thresholds as "13L" but no letters or
            // points; both College and "High School 02" resolve to it through Number "100N".
            yield return new GradingSystem
            {
                Name = string.Format(R.Hundred_Point__0__Numerical_Grading, GradeAverageMethod.Avg.Humanize()),
                Number = "100N",
                Passing = 50,
                Max = 100,
                Precision = 1,
                Representation = GradeRepresentation.Numeric,
                AverageMethod = GradeAverageMethod.Avg,
                Scales = new ObservableHashSet<GradeScale>
                {
                    new() { Max = 100, Name = R.Excellent },
                    new() { Max = 96, Name = R.Very_Good },
                    new() { Max = 92, Name = R.Very_Good },
                    new() { Max = 89, Name = R.Good },
                    new() { Max = 86, Name = R.Good },
                    new() { Max = 82, Name = R.Good },
                    new() { Max = 79, Name = R.Satisfactory },
                    new() { Max = 76, Name = R.Satisfactory },
                    new() { Max = 72, Name = R.Satisfactory },
                    new() { Max = 69, Name = R.Poor },
                    new() { Max = 66, Name = R.Poor },
                    new() { Max = 62, Name = R.Poor },
                    new() { Max = 59, Name = R.Fail }
                }
            };
        }

        /// <summary>
        /// Generates a list of fake education systems with associated grading systems.
        /// </summary>
        /// <param name="gradingSystems">List of grading systems to associate with education systems.</param>
        /// <returns>List of <see cref="EducationSystem"/> objects linked to grading systems.</returns>
        public IEnumerable<EducationSystem> EducationSystems(List<GradingSystem> gradingSystems)
        {
            // Each system finds its grading system with First on Number, so the list must contain
            // every Number used here ("10N", "20N", "100N", "5L", "13L"); a missing one throws
            // InvalidOperationException only when enumeration reaches that item. Only the Id is
            // copied, so the grading systems need their final Ids before this is enumerated for
            // the link to hold.
            yield return new EducationSystem
            {
                Name = R.Kindergarten,
                Number = "Kindergarten",
                Level = EducationLevel.Kindergarten,
                StudySystem = StudySystem.PerClass,
                Duration = 3,
                GradingSystemId = gradingSystems.First(e => e.Number == "10N").Id
            };

            // Five-year per-class system; with Groups outside French culture this becomes five
            // groups, Level 1 to 5.
            yield return new EducationSystem
            {
                Name = R.Elementary,
                Number = "Elementary",
                Level = EducationLevel.Elementary,
                StudySystem = StudySystem.PerClass,
                Duration = 5,
                GradingSystemId = gradingSystems.First(e => e.Number == "20N").Id
            };

            // Four-year per-class system, the first entry to carry a Diploma.
            yield return new EducationSystem
            {
                Name = R.College,
                Number = "College",
                Level = EducationLevel.College,
                StudySystem = StudySystem.PerClass,
                Duration = 4,
                Diploma = R.Certificat,
                GradingSystemId = gradingSystems.First(e => e.Number == "100N").Id
            };

            // First of two High School systems sharing Name and Level but differing in Number
            // suffix and grading scale; Tracks picks the first HighSchool-level match, so its
            // fixed High School track always receives this "01" system.
            yield return new EducationSystem
            {
                Name = R.High_School,
                Number = $"{R.High_School} 01",
                Level = EducationLevel.HighSchool,
                StudySystem = StudySystem.PerClass,
                Duration = 3,
                Diploma = R.Baccalaureate,
                GradingSystemId = gradingSystems.First(e => e.Number == "20N").Id
            };

            // Second High School system on the hundred-point scale; Tracks never selects it, since
            // First stops at the "01" entry above.
            yield return new EducationSystem
            {
                Name = R.High_School,
                Number = $"{R.High_School} 02",
                Level = EducationLevel.HighSchool,
                StudySystem = StudySystem.PerClass,
                Duration = 3,
                Diploma = R.Baccalaureate,
                GradingSystemId = gradingSystems.First(e => e.Number == "100N").Id
            };

            // Number equals the Bachelor resource string, which Tracks matches together with
            // University level to choose this system over Master. PerModule makes Groups produce
            // modules with credits instead of ordinal grades.
            yield return new EducationSystem
            {
                Name = R.Bachelor,
                Number = $"{R.Bachelor}",
                Level = EducationLevel.University,
                StudySystem = StudySystem.PerModule,
                Duration = 3,
                Diploma = R.Bachelor,
                GradingSystemId = gradingSystems.First(e => e.Number == "5L").Id
            };
            
            // Two-year university system on the "13L" letter scale; it is reachable from Tracks
            // only through the random university pick used for the extra tracks.
            yield return new EducationSystem
            {
                Name = R.Master,
                Number = $"{R.Master}",
                Level = EducationLevel.University,
                StudySystem = StudySystem.PerModule,
                Duration = 2,
                Diploma = R.Master,
                GradingSystemId = gradingSystems.First(e => e.Number == "13L").Id
            };
        }

        /// <summary>
        /// Generates a list of fake tracks for a school.
        /// </summary>
        /// <param name="schoolId">ID of the school.</param>
        /// <param name="tracksCount">Number of random tracks to generate.</param>
        /// <param name="educationSystems">List of education systems to associate with tracks.</param>
        /// <returns>List of <see cref="Track"/> objects.</returns>
        public IEnumerable<Track> Tracks(long schoolId, int tracksCount, List<EducationSystem> educationSystems)
        {
            // Five fixed tracks come first, one per level, each holding its education system as a
            // navigation object rather than an Id. Each lookup uses First, so an input list
            // lacking a level throws when that track is reached.
            yield return new Track
            {
                SchoolId = schoolId,
                Name = R.Kindergarten,
                Number = R.Kindergarten,
                EducationSystem = educationSystems.First(e => e.Level == EducationLevel.Kindergarten)
            };

            // Fixed Elementary track; its system supplies the Duration and StudySystem used by
            // Groups.
            yield return new Track
            {
                SchoolId = schoolId,
                Name = R.Elementary,
                Number = R.Elementary,
                EducationSystem = educationSystems.First(e => e.Level == EducationLevel.Elementary)
            };

            // Fixed College track; under French culture GroupsFrenchSystem turns it into the 6ème
            // to 3ème groups.
            yield return new Track
            {
                SchoolId = schoolId,
                Name = R.College,
                Number = R.College,
                EducationSystem = educationSystems.First(e => e.Level == EducationLevel.College)
            };

            // Fixed High School track; First on level picks the "01" High School system because it
            // is listed before "02".
            yield return new Track
            {
                SchoolId = schoolId,
                Name = R.High_School,
                Number = R.High_School,
                EducationSystem = educationSystems.First(e => e.Level == EducationLevel.HighSchool)
            };

            // The University filter alone would also match Master, so the added Number test pins
            // this track to the Bachelor system; Number "L" is the short code that Groups prefixes
            // to its module numbers.
            yield return new Track
            {
                SchoolId = schoolId,
                Name = R.Bachelor,
                Number = "L",
                EducationSystem = educationSystems
                    .First(e => e.Level == EducationLevel.University && e.Number == R.Bachelor)
            };
           
            // Any tracksCount of five or less, including zero or negative, still yields the five
            // fixed tracks and nothing more.
            if (tracksCount <= 5)
                yield break;

            // Eight rows of name and short code in a two-dimensional array; Length counts all
            // cells, 16, so Length / 2 is the row count, 8.
            string[,] tracksNames =
            {
                { R.Civil_Engineering, "CE" },
                { R.Business_Management, "BM" },
                { R.Software_Engineering, "SE" },
                { R.Economy, "ECO" },
                { R.Industrial_Engineering, "INE" },
                { R.Accounting, "ACC" },
                { R.Surgery, "CR" },
                { R.Gynecology, "GNC" }
            };
            
            // The loop adds tracksCount - 5 tracks. For example, tracksCount 8 yields 5 fixed
            // tracks plus 3 here, 8 in all.
            for (var i = 0; i < tracksCount - 5; i++)
            {
                // While i is below 7 (rows minus one) rows are taken in order; after that a row
                // from 0 to 7 is drawn, since Bogus treats the upper bound as inclusive. With
                // tracksCount 15, i runs 0..9: rows 0..6 in order, then three random rows, so
                // names and codes can repeat and the eighth row only appears by draw.
                var trackIndex = i < tracksNames.Length / 2 - 1 ? i : _faker.Random.Number(0, tracksNames.Length / 2 - 1);
                
                // Each extra track gets a random University-level system, so it can be Bachelor or
                // Master and the group structure Groups builds for it differs accordingly.
                yield return new Track
                {
                    SchoolId = schoolId,
                    Name = tracksNames[trackIndex, 0],
                    Number = tracksNames[trackIndex, 1],
                    EducationSystem = educationSystems.Where(e => e.Level == EducationLevel.University).Random()
                };
            }
        }

        /// <summary>
        /// Generates a list of fake groups for a track based on education system.
        /// </summary>
        /// <param name="track">The track to generate groups for.</param>
        /// <param name="educationSystem">education system to match levels..</param>
        /// <returns>List of <see cref="Group"/> objects.</returns>
        public IEnumerable<Group> Groups(Track track, EducationSystem educationSystem = null)
        {
            // Culture is read from the current UI thread culture each time enumeration starts, not
            // when the method is called.
            var culture = CultureInfo.CurrentUICulture.Language();
            
            // Under French UI culture the educationSystem argument is ignored completely and the
            // groups come from track.EducationSystem through GroupsFrenchSystem.
            if (culture == SupportedLanguage.French)
            {
                // Forwards each French group one by one, keeping this method lazy.
                foreach (var g in GroupsFrenchSystem(track))
                {
                    yield return g;
                }

                // Stops here so the generic ordinal or module groups below are never added after
                // the French ones.
                yield break;
            }
            
            // The explicit argument wins over the track's own system; when neither is set the
            // property read below throws NullReferenceException.
            var lang = educationSystem ?? track.EducationSystem;
            
            // Per-class systems yield one group per year of Duration, Level 1..Duration, zero
            // credit, capacity 30. For an English culture and Duration 3 that is "1st", "2nd",
            // "3rd" followed by the Grade resource, with the track's Number prefixed in Number. A
            // StudySystem other than PerClass or PerModule throws ArgumentOutOfRangeException when
            // enumerated.
            if (lang.StudySystem == StudySystem.PerClass)
            {
                // Levels restart at 1 for every track here, unlike the French path where levels
                // continue across cycles.
                for (var i = 1; i <= lang.Duration; i ++)
                {
                    // PreviewGroupId is left null, so generated grades are not chained to a
                    // previous group.
                    yield return new Group
                    {
                        TrackId = track.Id,
                        Name = i.Ordinalize(GrammaticalGender.Feminine).Titleize() + " " +R.Grade,
                        Number = $"{track.Number} {i.Ordinalize(GrammaticalGender.Feminine).Titleize()} {R.Grade}",
                        Level = i,
                        Credit = 0,
                        PreviewGroupId = null,
                        Capacity = 30
                    };
                }
            }
            else if (lang.StudySystem == StudySystem.PerModule)
            {
                // Per-module systems yield one module per Duration unit, each worth 6 credits; a
                // three-year Bachelor gives modules 1 to 3 with Levels 1 to 3.
                for (var i = 1; i <= lang.Duration; i ++)
                {
                    // The module name comes from the Module format resource, and Number prefixes
                    // the track's Number, so the Bachelor track gives "L" followed by that name.
                    yield return new Group
                    {
                        TrackId = track.Id,
                        Name = string.Format(R.Module__0_, i),
                        Number = track.Number + " " + string.Format(R.Module__0_, i),
                        Level = i,
                        Credit = 6,
                        Capacity = 30
                    };

                }
            }
            else throw new ArgumentOutOfRangeException();
        }
        
        /// <summary>
        /// Generates groups for a French education system.
        /// </summary>
        /// <param name="track">The track to generate groups for.</param>
        /// <returns>List of <see cref="Group"/> objects for French system.</returns>
        public IEnumerable<Group> GroupsFrenchSystem(Track track)
        {
            // French school cycles get fixed group names with Levels running continuously across
            // cycles: kindergarten 1–3, primary 4–8, collège 9–12, lycée 13–15. Enrolls sorts
            // groups by Level and indexes them by position, so these values keep the cycles
            // ordered when groups of several tracks are mixed.
            if (track.EducationSystem.Level == EducationLevel.Kindergarten)
            {
                // Maternelle: PS, MS, GS
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "Petite Section",
                    Number = "P1",
                    Level = 1,
                    Capacity = 30
                };

                // Second kindergarten section, Level 2, continuing the kindergarten run of the
                // numbering.
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "Moyenne Section",
                    Number = "P2",
                    Level = 2,
                    Capacity = 30
                };

                // Last kindergarten section, Level 3; primary then starts at 4 rather than
                // restarting.
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "Grande Section",
                    Number = "P3",
                    Level = 3,
                    Capacity = 30
                };
            }
            else if (track.EducationSystem.Level == EducationLevel.Elementary)
            {
                // Primaire: CP, CE1, CE2, CM1, CM2
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "CP",
                    Number = "CP",
                    Level = 4,
                    Capacity = 30
                };

                // Primary levels continue from 4, so CE1 takes 5.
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

                // CM2 closes the primary cycle at Level 8.
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "CM2",
                    Number = "CM2",
                    Level = 8,
                    Capacity = 30
                };
            }
            else if (track.EducationSystem.Level == EducationLevel.College)
            {
                // Collège: 6ème, 5ème, 4ème, 3ème
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "6ème",
                    Number = "6ème",
                    Level = 9,
                    Capacity = 30
                };

                // Collège starts at 9, continuing the count.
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

                // 3ème closes collège at Level 12.
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "3ème",
                    Number = "3ème",
                    Level = 12,
                    Capacity = 30
                };
            }
            else if (track.EducationSystem.Level == EducationLevel.HighSchool)
            {
                // Lycée: 2nde, 1ère, Terminale
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "2nde",
                    Number = "2nde",
                    Level = 13,
                    Capacity = 30
                };

                // Lycée continues from 13, so 1ère is 14.
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "1ère",
                    Number = "1ère",
                    Level = 14,
                    Capacity = 30
                };

                // Terminale is the highest French level, 15.
                yield return new Group
                {
                    TrackId = track.Id,
                    Name = "Terminale",
                    Number = "Terminale",
                    Level = 15,
                    Capacity = 30
                };
            }
            else
            {
                // Levels outside the four French cycles, such as University, fall back to the same
                // ordinal and module rules as Groups, with levels restarting at 1.
                var lang = track.EducationSystem;
                // Same study-system switch as in Groups, including the ArgumentOutOfRangeException
                // for any other value.
                if (lang.StudySystem == StudySystem.PerClass)
                {
                    for (var i = 1; i <= lang.Duration; i++)
                    {
                        yield return new Group
                        {
                            TrackId = track.Id,
                            Name = i.Ordinalize(GrammaticalGender.Feminine).Titleize() + " " + R.Grade,
                            Number = $"{track.Number} {i.Ordinalize(GrammaticalGender.Feminine).Titleize()} {R.Grade}",
                            Level = i,
                            Credit = 0,
                            PreviewGroupId = null,
                            Capacity = 30
                        };
                    }
                }
                else if (lang.StudySystem == StudySystem.PerModule)
                {
                    // Reads Duration through the track again; it is the same object held in lang,
                    // so the bound matches the per-class loop above.
                    for (var i = 1; i <= track.EducationSystem.Duration; i++)
                    {
                        yield return new Group
                        {
                            TrackId = track.Id,
                            Name = string.Format(R.Module__0_, i),
                            Number = track.Number + " " + string.Format(R.Module__0_, i),
                            Level = i,
                            Credit = 6,
                            Capacity = 30
                        };
                    }
                }
                else throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Generates a list of fake academic campaigns for an organization.
        /// </summary>
        /// <param name="organizationId">ID of the organization.</param>
        /// <param name="number">Number of academic campaigns to generate.</param>
        /// <param name="token">Cancellation token for async operations.</param>
        /// <returns>List of <see cref="Campaign"/> objects with terms.</returns>
        public IEnumerable<Campaign> Academics(long organizationId, int number, CancellationToken token)
        {
            // Start from October 1st, number + 1 years before the current year
            var yearStart = new DateTime(DateTimeOffset.UtcNow.Year - number - 1, 10, 1);
            // Academic year ends on July 1st
            var yearEnd = new DateTime(yearStart.Year + 1, 7, 1);
            // From July onward the base moves forward a year so the newest campaign is the one
            // starting this autumn. With current year Y and number 2: in March the base is October
            // Y-3 and the loop yields Oct Y-2–Jul Y-1 and Oct Y-1–Jul Y; in September the base
            // shifts to October Y-2 and the loop yields Oct Y-1–Jul Y and Oct Y–Jul Y+1.
            if (DateTimeOffset.UtcNow.Month > 6)
            {
                // Start and end move together, keeping the October-to-July span.
                yearStart = yearStart.AddYears(1);
                yearEnd = yearEnd.AddYears(1);
            }
            
            // Each pass advances a year before yielding, so the first campaign is one year after
            // the base; number zero or negative yields nothing.
            for (var i = 1; i <= number; i++)
            {
                // Calculate year start, 1 year apart
                yearStart = yearStart.AddYears(1);
                // The end is moved separately from the start rather than derived from it, so it
                // stays on July 1st of the year after the start.
                yearEnd = yearEnd.AddYears(1);

                // Name is formatted with the start and end years, so consecutive campaigns share a
                // boundary year in their names.
                yield return new Campaign
                {
                    OrganizationId = organizationId,
                    Name = string.Format(R.Academic_Campaign__0_____1_, yearStart.Year, yearEnd.Year),
                    // Academic year spans October 1st to July 1st
                    StartOn = yearStart,
                    EndsOn = yearEnd,
                    Terms =
                    [
                        // Quarters with approx. 3 months
                        new Term
                        {
                            // Three terms cover the campaign without gaps: start to +3 months, +3
                            // to +6, and +6 to the campaign end. From October 1st that is
                            // October–January, January–April and April–July, each term ending
                            // where the next starts. Ordinal words come from Humanizer in the
                            // current culture.
                            Name = string.Format(R._0__Quarter, 1.ToOrdinalWords().Titleize()),
                            StartOn = yearStart,
                            EndsOn = yearStart.Date.AddMonths(3),
                        },
                        new Term
                        {
                            Name = string.Format(R._0__Quarter, 2.ToOrdinalWords().Titleize()),
                            StartOn = yearStart.Date.AddMonths(3),
                            EndsOn = yearStart.Date.AddMonths(6),
                        },
                        new Term
                        {
                            Name = string.Format(R._0__Quarter, 3.ToOrdinalWords().Titleize()),
                            StartOn = yearStart.Date.AddMonths(6),
                            EndsOn = yearEnd
                        }
                    ]
                };
            }
        }

        /// <summary>
        /// Generates a list of fake group payment plans for a group and campaign.
        /// </summary>
        /// <returns>List of <see cref="GroupPaymentPlan"/> objects with payment plans.</returns>
        public IEnumerable<GroupPaymentPlan> Plans(Group group, Campaign campaign, int number, long accountId,
            long organizationAccountBookId, CulturePreference culture)
        {
            // The count argument is only tested against 3: exactly 3 yields monthly, quarterly and
            // scholar plans, and any other value, including 0 or 10, yields two plans, monthly and
            // scholar. The monthly fee also differs, 2500 here and 3500 in the other branch, while
            // registration is 1500 in every plan. Amounts take country and currency from the given
            // culture preference.
            if (number == 3)
            {
                // Every plan is tied to the group by GroupId and to the campaign by CampaignId,
                // read from those objects when this item is produced.
                yield return new GroupPaymentPlan
                {
                    GroupId = group.Id,
                    CreatedBy = accountId, EditedBy = accountId,
                    PaymentPlan = new PaymentPlan
                    {
                        Name = R.Monthly_Plan,
                        Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                        CampaignId = campaign.Id,
                        Invoices =
                        [
                            new Invoice
                            {
                                // Registration falls due on the campaign start. The monthly
                                // invoice name appends the start month abbreviated with "MMM" in
                                // the current culture and is due one month later; a null StartOn
                                // becomes DateTime.MinValue through GetValueOrDefault, giving
                                // January and a February due date. Only the two invoices of this
                                // plan use a two-part "XXXX-XXXX" number; the others use four
                                // characters.
                                AccountBookId = organizationAccountBookId,
                                Name = R.Registration_fees,
                                DueOn = campaign.StartOn, 
                                Amount = new Money { Value = 1500, Country = culture.Country, Currency = culture.Currency},
                                Number = _faker.Random.AlphaNumeric(4).ToUpper() + "-" +
                                          _faker.Random.AlphaNumeric(4).ToUpper(),
                                CreatedBy = accountId, EditedBy = accountId
                            },

                            new Invoice
                            {
                                AccountBookId = organizationAccountBookId,
                                Name = R.Monthly_fee_ + campaign.StartOn.GetValueOrDefault().ToString("MMM"),
                                DueOn = campaign.StartOn.GetValueOrDefault().AddMonths(1),
                                Amount = new Money { Value = 2500, Country = culture.Country, Currency = culture.Currency},
                                Number = _faker.Random.AlphaNumeric(4).ToUpper() + "-" +
                                          _faker.Random.AlphaNumeric(4).ToUpper(),
                                CreatedBy = accountId, EditedBy = accountId
                            }
                        ]
                    }
                };

                // Quarterly plan, produced only when number is 3.
                yield return new GroupPaymentPlan
                {
                    CreatedBy = accountId, EditedBy = accountId,
                    GroupId = group.Id,
                    PaymentPlan = new PaymentPlan
                    {
                        Name = R.Quarterly_Plan,
                        Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                        CampaignId = campaign.Id,
                        Invoices =
                        [
                            new Invoice
                            {
                                // The quarterly invoice is due three months after the start, at
                                // 5500, next to the same 1500 registration invoice.
                                AccountBookId = organizationAccountBookId,
                                Name = R.Registration_fees,
                                DueOn = campaign.StartOn, Amount = new Money { Value = 1500, Country = culture.Country, Currency = culture.Currency},
                                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                                CreatedBy = accountId, EditedBy = accountId
                            },

                            new Invoice
                            {
                                AccountBookId = organizationAccountBookId,
                                Name = R.Quarterly_fees_ + campaign.StartOn.GetValueOrDefault().ToString("MMM"),
                                DueOn = campaign.StartOn.GetValueOrDefault().AddMonths(3),
                                Amount = new Money { Value = 5500, Country = culture.Country, Currency = culture.Currency},
                                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                                CreatedBy = accountId, EditedBy = accountId
                            }
                        ]
                    }
                };

                // Scholar plan carries only the registration invoice, with no recurring fee.
                yield return new GroupPaymentPlan
                {
                    CreatedBy = accountId, EditedBy = accountId,
                    GroupId = group.Id,
                    PaymentPlan = new PaymentPlan
                    {
                        Name = R.Scholar,
                        Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                        CampaignId = campaign.Id,
                        Invoices =
                        [
                            new Invoice
                            {
                                AccountBookId = organizationAccountBookId,
                                Name = R.Registration_fees,
                                DueOn = campaign.StartOn, Amount = new Money { Value = 1500, Country = culture.Country, Currency = culture.Currency},
                                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                                CreatedBy = accountId, EditedBy = accountId
                            }
                        ]
                    }
                };
            }
            else
            {
                // Monthly plan of the two-plan branch, with the higher 3500 monthly fee.
                yield return new GroupPaymentPlan
                {
                    CreatedBy = accountId, EditedBy = accountId,
                    GroupId = group.Id,
                    PaymentPlan = new PaymentPlan
                    {
                        Name = R.Monthly_Plan,
                        Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                        CampaignId = campaign.Id,
                        Invoices =
                        [
                            new Invoice
                            {
                                // Registration invoice shared in shape with every other plan: due
                                // on the campaign start, 1500.
                                AccountBookId = organizationAccountBookId,
                                Name = R.Registration_fees,
                                DueOn = campaign.StartOn, Amount = new Money { Value = 1500, Country = culture.Country, Currency = culture.Currency},
                                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                                CreatedBy = accountId, EditedBy = accountId
                            },

                            new Invoice
                            {
                                AccountBookId = organizationAccountBookId,
                                Name = R.Monthly_fee_ + campaign.StartOn.GetValueOrDefault().ToString("MMM"),
                                DueOn = campaign.StartOn.GetValueOrDefault().AddMonths(1), Amount = new Money { Value = 3500, Country = culture.Country, Currency = culture.Currency},
                                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                                CreatedBy = accountId, EditedBy = accountId
                            }
                        ]
                    }
                };

                // Scholar plan of the two-plan branch, identical in shape to the one above.
                yield return new GroupPaymentPlan
                {
                    CreatedBy = accountId, EditedBy = accountId,
                    GroupId = group.Id,
                    PaymentPlan = new PaymentPlan
                    {
                        Name = R.Scholar,
                        Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                        CampaignId = campaign.Id,
                        Invoices =
                        [
                            new Invoice
                            {
                                // Only invoice of this plan, so its total is the registration fee
                                // alone.
                                AccountBookId = organizationAccountBookId,
                                Name = R.Registration_fees,
                                DueOn = campaign.StartOn, Amount = new Money { Value = 1500, Country = culture.Country, Currency = culture.Currency},
                                Number = _faker.Random.AlphaNumeric(4).ToUpper(),
                                CreatedBy = accountId, EditedBy = accountId
                            }
                        ]
                    }
                };
            }
        }

        /// <summary>
        /// Generates a list of fake enrollments for students in groups for various campaigns.
        /// </summary>
        /// <param name="groups">List of groups to enroll students in.</param>
        /// <param name="students">List of students to enroll.</param>
        /// <param name="campaigns">List of campaigns for enrollment.</param>
        /// <param name="approvalId">Optional approval to attach to each enrollment.</param>
        /// <returns>List of <see cref="Enrollment"/> objects.</returns>
        public IEnumerable<Enrollment> Enrolls(List<Group> groups, List<Student> students, List<Campaign> campaigns, long? approvalId)
        {
            // Oldest campaign first; with Nullable ordering a campaign without StartOn sorts
            // before all dated ones.
            campaigns = campaigns.OrderBy(c => c.StartOn).ToList();
            // Keeps only the first group seen for each Level, then sorts by Level, so position 0
            // is the lowest level and a position maps to one level even when the input held
            // several groups per level.
            groups = groups.DistinctBy(g => g.Level).OrderBy(g => g.Level).ToList();

            // Students are cut by Split into cohorts, one per campaign; a cohort's index decides
            // how many years it has already studied.
            var chunkedStudents = students.Split(campaigns.Count).ToList();

            // Cohort level-1 is enrolled once per year it has studied, moving up one group each
            // campaign. With campaigns C0<C1<C2 and groups G0..G2: level 1 gives G0 in C2; level 2
            // gives G1 in C2 and G0 in C1; level 3 gives G2 in C2, G1 in C1 and G0 in C0. Every
            // cohort therefore ends in the latest campaign at group index level-1.
            for (var level = 1; level <= campaigns.Count; level++)
            {
                // When Split returned fewer cohorts than campaigns, the missing levels are logged
                // and skipped rather than indexed.
                if (level - 1 >= chunkedStudents.Count)
                {
                    // The warning names the skipped level and how many cohorts exist.
                    _logger.LogWarning(
                        "Skipping level {Level}: no promotion group available (have {Count})",
                        level, chunkedStudents.Count);
                    // Moves on to the next level; later levels are skipped the same way because
                    // the cohort count does not grow.
                    continue;
                }
                
                // Materialized so the same students are reused for every year of this cohort.
                var studentsSubset = chunkedStudents[level - 1].ToList();
                
                // Walks from the cohort's current group down to the first, pairing each with an
                // earlier campaign.
                for (var offset = level; offset > 0; offset--)
                {
                    // Years that would need a group above the highest distinct level are skipped.
                    // With 4 campaigns and 2 levels, cohort 4 skips offsets 4 and 3 and is
                    // enrolled only at offsets 2 and 1, in the latest two campaigns.
                    if (offset - 1 >= groups.Count)
                    {
                        // The warning reports the group position that was missing and how many
                        // distinct-level groups there are.
                        _logger.LogWarning(
                            "Skipping group index {Index}: only {Count} groups available",
                            offset - 1, groups.Count);
                        // Skips only this year of the cohort; lower offsets are still enrolled.
                        continue;
                    }
                    
                    // Index from the end: offset equal to level gives ^1, the latest campaign, and
                    // each step down goes one campaign earlier.
                    var campaign = campaigns[^(level - offset + 1)];
                    // Offset 1 maps to position 0, the lowest level.
                    var group = groups[offset - 1];
                    // Prefers a random plan of this group tied to this campaign and falls back to
                    // any plan of the group when none matches; PaymentPlans itself must be
                    // non-null.
                    var plan = group.PaymentPlans.Where(o => o.PaymentPlan?.CampaignId == campaign.Id)
                        .Random() ?? group.PaymentPlans.Random();
                    
                    // PlanId stays null when no plan was found, so enrollments can exist without a
                    // plan.
                    var planId = plan?.Id;

                    // Every student in the cohort receives one accepted enrollment per group and
                    // campaign pair, all sharing the same plan and the approvalId passed in.
                    foreach (var student in studentsSubset)
                    {
                        // Enrollment Number is two and three random uppercase characters joined by
                        // a dash, drawn per student.
                        yield return new Enrollment
                        {
                            StudentId = student.Id,
                            Status = EnrollmentStatus.Accepted,
                            GroupId = group.Id,
                            CampaignId = campaign.Id,
                            Number = _faker.Random.AlphaNumeric(2).ToUpper() + "-" +
                                     _faker.Random.AlphaNumeric(3).ToUpper(),
                            PlanId = planId,
                            ApprovalId = approvalId
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Generates a list of fake disciplines for a group.
        /// </summary>
        /// <param name="group">The group to generate disciplines for.</param>
        /// <param name="count">Number of disciplines to generate.</param>
        /// <param name="token">Cancellation token for async operations.</param>
        /// <returns>List of <see cref="Discipline"/> objects.</returns>
        public IEnumerable<Discipline> Disciplines(Group group, int count, CancellationToken token)
        {
            (string, string)[] disciplinesNames =
            [
                (R.History, "H-101"),
                (R.Geography, "G-101"),
                (R.Algebra, "MATH-101"),
                (R.Philology, "PHI"),
                (R.Optical, "OP"),
                (R.Management, "MNG"),
                (R.Immunology, "IMNG"),
                (R.Geometry, "MATH-GEO"),
                (R.Cryogenics, "CRGN"),
                (R.Art, "AET-101"),
                (R.Biochemistry, "BIO-CHM"),
                (R.Biology, "BIO"),
                (R.Chemistry, "CHM"),
                (R.Thermophysical, "THR-PHY")
            ];
            // Filled eagerly, unlike the iterators in this class, so disciplines and their random
            // order are fixed when the method is called.
            var disciplines = new List<Discipline>();
            
            // Shuffled before Take, so the selection varies per call; a count above 14 returns all
            // 14 and zero or negative returns none. Every discipline gets 2-hour sessions, 6 per
            // week.
            foreach (var (Name, Number) in disciplinesNames.ToList().Shuffle().Take(count))
            {
                // Number reuses the code paired with the name, so codes stay unique within one
                // call because no row is taken twice.
                disciplines.Add(new Discipline
                {
                    Name = Name,
                    Number = Number,
                    SessionDuration = TimeSpan.FromHours(2),
                    SessionsPerWeek = 6
                });
            }

            // Each discipline receives exactly one course for the given group; the one-element
            // array makes RandomCourses yield a single course and First takes it.
            foreach (var discipline in disciplines)
            {
                // The course is added to the discipline's Courses collection while its
                // DisciplineId copies the discipline's Id as it is at this moment.
                discipline.Courses.Add(RandomCourses(group, [discipline], token).First());
            }

            // The list is returned as is; callers enumerating it more than once see the same
            // objects.
            return disciplines;
        }
        
        /// <summary>
        /// Generates random schedules for disciplines.
        /// </summary>
        /// <param name="disciplines">List of disciplines to schedule.</param>
        /// <returns>List of <see cref="Schedule"/> objects.</returns>
        public IEnumerable<Schedule> RandomSchedules(List<Discipline> disciplines, 
            List<Activity> activities, List<Room> rooms, 
            List<Staff> teachers, DateTimeOffset startOn, DateTimeOffset endsOn)
        {
            // Choose a random subject for each schedule
            if (disciplines.Count == 0)
                yield break;

            // Select a random subject from the provided list
            var discipline = disciplines.Random();
            // A specialist of the chosen discipline teaches when Specialists is set and yields
            // one; otherwise a random teacher from the given list is used.
            var staff = discipline.Specialists?.Random() ?? teachers.Random();
            
            // One recurring weekday morning slot, 8:00 to 10:00, spanning the whole range, tied to
            // an ungraded activity that takes attendance. Room and activity Ids fall back to 0
            // when no pick is available, and the teacher also serves as sole grader and
            // supervisor.
            yield return new Schedule
            {
                TeacherId = staff.Id,
                Graders = [staff],
                Supervisors = [staff],
                RoomId = rooms.Random()?.Id ?? 0,
                ActivityId = activities.Where(a => !a.IsGraded && a.IsAttendanceTaken).Random()?.Id ?? 0,
                RRule = new RRule
                {
                    ByDay = [System.DayOfWeek.Monday, System.DayOfWeek.Tuesday, System.DayOfWeek.Wednesday, System.DayOfWeek.Thursday, System.DayOfWeek.Friday],
                    StartAt = new TimeOnly(8, 0, 0),
                    EndsAt = new TimeOnly(10, 0, 0),
                    StartOn = startOn,
                    EndsOn = endsOn
                },
                DisciplineId = discipline.Id
            };

            // For each weekly date from the business day after startOn up to endsOn, two one-day
            // afternoon slots are added, 14–16 and 16–18, each limited to that single date through
            // equal StartOn and EndsOn.
            foreach (var weekDay in startOn.OnNextBusinessDay().EachWeek(endsOn))
            {
                // A new discipline and teacher are drawn each week and shared by both afternoon
                // slots of that week.
                discipline = disciplines.Random();
                // Same specialist-or-teacher rule as the morning slot.
                staff = discipline.Specialists?.Random() ?? teachers.Random();
                // First afternoon slot, 14:00 to 16:00, on a graded activity with its own random
                // room draw.
                yield return new Schedule
                {
                    TeacherId = staff.Id,
                    Graders = [staff],
                    Supervisors = [staff],
                    RoomId = rooms.Random().Id,
                    ActivityId = activities.Where(e => e.IsGraded).Random().Id,
                    RRule = new RRule
                    {
                        ByDay =
                        [
                            System.DayOfWeek.Monday, System.DayOfWeek.Tuesday, System.DayOfWeek.Wednesday,
                            System.DayOfWeek.Thursday, System.DayOfWeek.Friday
                        ],
                        StartAt = TimeSpan.FromHours(14).ToTimeOnly(),
                        EndsAt = TimeSpan.FromHours(16).ToTimeOnly(),
                        StartOn = weekDay,
                        EndsOn = weekDay
                    },
                    DisciplineId = discipline.Id
                };
                
                // Second afternoon slot, 16:00 to 18:00, with the same teacher and discipline but
                // its own room and graded-activity draw.
                yield return new Schedule
                {
                    TeacherId = staff.Id,
                    Graders = [staff],
                    Supervisors = [staff],
                    RoomId = rooms.Random().Id,
                    ActivityId = activities.Where(e => e.IsGraded).Random().Id,
                    RRule = new RRule
                    {
                        ByDay =
                        [
                            System.DayOfWeek.Monday, System.DayOfWeek.Tuesday, System.DayOfWeek.Wednesday,
                            System.DayOfWeek.Thursday, System.DayOfWeek.Friday
                        ],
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
        /// Generates random classes for a discipline and campaign.
        /// </summary>
        /// <param name="discipline">The discipline for the classes.</param>
        /// <param name="campaign">The campaign for the classes.</param>
        /// <param name="number">Number of classes to generate.</param>
        /// <returns>List of <see cref="Class"/> objects.</returns>
        public IEnumerable<Class> RandomClasses(Discipline discipline, Campaign campaign, 
            List<Activity> activities, int number)
        {
            // Yields number classes, none when number is zero or less. TotalTime is 2 to 8 whole
            // hours and MaxDaily 1 to 4, both bounds inclusive in Bogus, and both are drawn
            // independently.
            for (var i = 1; i <= number; i++)
            {
                // ActivityId falls back to 0 when the activity pick yields null.
                yield return new Class
                {
                    DisciplineId = discipline.Id,
                    ActivityId = activities.Random()?.Id ?? 0,
                    CampaignId = campaign.Id,
                    TotalTime = TimeSpan.FromHours(_faker.Random.Number(2, 8)),
                    MaxDaily = TimeSpan.FromHours(_faker.Random.Number(1, 4)),
                    TimePreference = TimePreference.Default
                };
            }
        }

        /// <summary>
        /// Generates fake courses for disciplines in a group.
        /// </summary>
        /// <param name="group">The group for the courses.</param>
        /// <param name="disciplines">List of disciplines for the courses.</param>
        /// <param name="token">Cancellation token for async operations.</param>
        /// <returns>List of <see cref="Course"/> objects.</returns>
        public IEnumerable<Course> RandomCourses(Group group, IEnumerable<Discipline> disciplines, CancellationToken token)
        {
            // Lazy Select: each enumeration draws new weights from 1 to 6 inclusive, and
            // enumerating only the first element draws only one weight. All courses are Optional
            // and take GroupId from the group when produced.
            return disciplines.Select(discipline => new Course
            {
                GroupId = group.Id,
                DisciplineId = discipline.Id,
                Weight = _faker.Random.Number(1, 6),
                Requirement = Platform.Standard.Models.Shared.Enums.Requirement.Optional
            });
        }

        /// <summary>
        /// Generates random buildings with rooms for a school.
        /// </summary>
        /// <param name="school">The school to assign buildings to.</param>
        /// <param name="activities">Activities for room assignments.</param>
        /// <param name="token">Cancellation token for async operations.</param>
        /// <returns>List of <see cref="Building"/> objects.</returns>
        public IEnumerable<Building> RandomBuildings(School school, IEnumerable<Activity> activities, CancellationToken token)
        {
            // Fifty room labels, each the Room format filled with its index plus one random
            // uppercase character, such as "7K" or "23B". Single-digit indexes give two-character
            // values and two-digit indexes give three, so the index prefix keeps every label
            // distinct.
            var roomsNames = new Queue<string>(Enumerable.Range(0, 50)
                .Select(e => string.Format(R.Room__0_, e + _faker.Random.AlphaNumeric(1).ToUpper())));
            // Ten workshop labels in the same way with a "TP " prefix, such as "TP 3X".
            var workshops = new Queue<string>(Enumerable.Range(0, 10)
                .Select(e => string.Format(R.Room__0_, "TP " + e + _faker.Random.AlphaNumeric(1).ToUpper())));

            // The building takes its name and address parts from the school's organization when
            // present; Country falls back to the enum's default value. Number and Building are
            // separate random draws, so they need not match.
            var building = new Building
            {
                SchoolId = school.Id,
                Name = school.Organization?.Name,
                Number = _faker.Address.BuildingNumber() + _faker.Random.AlphaNumeric(2),
                Address = new Address
                {
                    Country = school.Organization?.Address?.Country ?? default,
                    City = school.Organization?.Address?.City,
                    Street = school.Organization?.Address?.Street,
                    Zip = school.Organization?.Address?.Zip,
                    Building = _faker.Address.BuildingNumber()
                },
                Rooms = []
            };

            // Activities are matched by Name against resource strings resolved now, so activities
            // created under another UI culture fall into the last branch. With the eight
            // activities from RandomActivities: Lecture takes 10 rooms, the other seven take 1
            // room each, 17 rooms in all, and no workshop is used because none is named
            // Practical_Drawing or Practical_Informatic.
            foreach (var activity in activities)
            {
                // Lecture rooms take ten labels at once with capacity 35.
                if (activity.Name == R.Lecture)
                {
                    // Rooms receives the building's Id as it is now, while the rooms are also
                    // attached through the building's Rooms collection.
                    foreach (var r in Rooms(building.Id, roomsNames.Dequeue(10).ToArray(), activity, 10, 35))
                    {
                        building.Rooms.Add(r);
                    }
                }
                else if (activity.Name == R.Practical_Drawing)
                {
                    // Drawing workshops consume one of the ten workshop labels with capacity 25.
                    foreach (var r in Rooms(building.Id, workshops.Dequeue(1).ToArray(), activity, 1, 25))
                    {
                        building.Rooms.Add(r);
                    }
                }
                else if (activity.Name == R.Practical_Informatic)
                {
                    // Informatics workshops draw from the same workshop queue, so drawing and
                    // informatics rooms share the ten labels.
                    foreach (var r in Rooms(building.Id, workshops.Dequeue(1).ToArray(), activity, 1, 25))
                    {
                        building.Rooms.Add(r);
                    }
                }
                else
                {
                    // Any other activity gets one ordinary room with capacity 35.
                    foreach (var r in Rooms(building.Id, roomsNames.Dequeue(1).ToArray(), activity, 1, 35))
                    {
                        building.Rooms.Add(r);
                    }
                }
            }

            // Rooms sharing a Name are reduced to the first one, which removes repeats created
            // when Rooms falls back to random labels.
            building.Rooms =
                building.Rooms.DistinctBy(r => r.Name)
                    .ToObservableHashSet();

            // Always a single building for the school.
            return [building];
        }

        /// <summary>
        /// Generates fake activities for a school.
        /// </summary>
        /// <param name="schoolId">ID of the school.</param>
        /// <returns>List of <see cref="Activity"/> objects.</returns>
        public IEnumerable<Activity> RandomActivities(long schoolId)
        {
            // Eight activities per school. RandomSchedules picks from these by flag: the four
            // ungraded ones that take attendance (Lecture, practical course, excursions, revision)
            // for the morning slot and the four graded ones for the afternoon slots. Each
            // enumeration draws new colors.
            yield return new Activity
            {
                SchoolId = schoolId,
                Name = R.Lecture,
                Color = Randomizer.RandomCoolColorString(),
                Description = R.Lecture,
                IsGraded = false,
                IsAttendanceTaken = true,
                IsStaffRequired = true,
                IsRoomRequired = true
            };

            // Ungraded practical activity that needs staff and a room; RandomBuildings gives it an
            // ordinary room because its name matches neither workshop branch.
            yield return new Activity
            {
                SchoolId = schoolId,
                Name = R.Practical_course,
                Color = Randomizer.RandomCoolColorString(),
                Description = R.Practical_course,
                IsGraded = false,
                IsAttendanceTaken = true,
                IsStaffRequired = true,
                IsRoomRequired = true
            };

            // Only activity that needs no room, yet RandomBuildings still assigns it one since it
            // does not check IsRoomRequired.
            yield return new Activity
            {
                SchoolId = schoolId,
                Name = R.Excursions,
                Color = Randomizer.RandomCoolColorString(),
                Description = R.Excursions,
                IsGraded = false,
                IsAttendanceTaken = true,
                IsStaffRequired = true,
                IsRoomRequired = false
            };

            // Ungraded revision sessions with attendance, eligible for the morning slot in
            // RandomSchedules.
            yield return new Activity
            {
                SchoolId = schoolId,
                Name = R.Revision,
                Color = Randomizer.RandomCoolColorString(),
                Description = R.Revision,
                IsGraded = false,
                IsAttendanceTaken = true,
                IsStaffRequired = true,
                IsRoomRequired = true
            };

            // Graded activity without required staff, eligible for the afternoon slots in
            // RandomSchedules.
            yield return new Activity
            {
                SchoolId = schoolId,
                Name = R.Evaluation,
                Color = Randomizer.RandomCoolColorString(),
                Description = R.Evaluation,
                IsGraded = true,
                IsAttendanceTaken = true,
                IsStaffRequired = false,
                IsRoomRequired = true
            };

            // Only graded activity that takes no attendance.
            yield return new Activity
            {
                SchoolId = schoolId,
                Name = R.Homework,
                Description = R.Homework,
                Color = Randomizer.RandomCoolColorString(),
                IsGraded = true,
                IsAttendanceTaken = false,
                IsStaffRequired = false,
                IsRoomRequired = true
            };

            // Graded exam with attendance and a room but no required staff.
            yield return new Activity
            {
                SchoolId = schoolId,
                Name = R.First_semester_exam,
                Description = R.First_semester_exam,
                Color = Randomizer.RandomCoolColorString(),
                IsGraded = true,
                IsAttendanceTaken = true,
                IsStaffRequired = false,
                IsRoomRequired = true
            };
            
            // Last activity, shaped like the first-semester exam.
            yield return new Activity
            {
                SchoolId = schoolId,
                Name = R.Final_exam,
                Description = R.Final_exam,
                Color = Randomizer.RandomCoolColorString(),
                IsGraded = true,
                IsAttendanceTaken = true,
                IsStaffRequired = false,
                IsRoomRequired = true
            };
        }

        /// <summary>
        /// Generates fake lessons for a discipline and campaign.
        /// </summary>
        /// <param name="discipline">The discipline for the lessons.</param>
        /// <param name="campaign">The campaign for the lessons.</param>
        /// <param name="number">Number of lessons to generate.</param>
        /// <param name="token">Cancellation token for async operations.</param>
        /// <returns>List of <see cref="Lesson"/> objects.</returns>
        public IEnumerable<Lesson> RandomLessons(Discipline discipline, Campaign campaign, int number, CancellationToken token)
        {
            // Lesson starts are spread evenly: start plus (i-1) times the campaign span in days
            // divided by number. An October 1st to July 1st span of 273 days with number 3 gives
            // offsets 0, 91 and 182 days; number 2 gives 0 and 136.5, so the second lesson starts
            // at noon. Zero or negative number skips the loop, so the division is never reached.
            for (var i = 1; i <= number; i++)
            {
                // Name and Description use the same formatted lesson number; a campaign without
                // dates uses DateTime.MinValue for both ends, putting every lesson there.
                yield return new Lesson
                {
                    DisciplineId = discipline.Id,
                    CampaignId = campaign.Id,
                    Name = string.Format(R.Lesson__0_, i),
                    Description = string.Format(R.Lesson__0_, i),
                    StartOn = campaign.StartOn.GetValueOrDefault()
                        .AddDays((i - 1) * (campaign.EndsOn.GetValueOrDefault() - campaign.StartOn.GetValueOrDefault()).TotalDays / number)
                };
            }
        }

        /// <summary>
        /// Helper method to generate rooms for a building.
        /// </summary>
        /// <param name="buildingId">ID of the building.</param>
        /// <param name="roomsLabels">Labels for the rooms.</param>
        /// <param name="activity">Activity for the rooms.</param>
        /// <param name="number">Number of rooms to generate.</param>
        /// <param name="capacity">Capacity of each room.</param>
        /// <returns>List of <see cref="Room"/> objects.</returns>
        private IEnumerable<Room> Rooms(long buildingId, string[] roomsLabels, Activity activity, int number, int capacity)
        {
            // Yields number rooms; when fewer labels than rooms are given, the extra rooms take
            // random labels from the array, so names can repeat until RandomBuildings removes
            // duplicates.
            for (var i = 0; i < number; i++)
            {
                // Every room created in one call shares the same capacity and the single given
                // activity.
                yield return new Room
                {
                    BuildingId = buildingId,
                    Name = roomsLabels.Length > i ? roomsLabels[i] : roomsLabels.Random(),
                    Capacity = capacity,
                    Activities = [activity]
                };
            }
        }
    }
}
