/*
 * Generates fake Staff records with a random number and a job position that combines localized
 * position, qualification and department names, a Bogus company name, a nested AddressFaker
 * address and contract dates around the present.
 */
using Bogus;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models.Hr.Enums;

namespace galneTra.Data.Fakes;

/// <summary>
/// Bogus faker for staff.
/// </summary>
public sealed class StaffFaker : Fake<Staff>
{
	/// <summary>
	/// The constructor.
	/// </summary>
	public StaffFaker()
	{
		string[] qualifications =
		[
			Platform.Standard.Lang.Doctoral_Degree,
			Platform.Standard.Lang.Master_s_Degree,
			Platform.Standard.Lang.Bachelor_s_Degre,
			Platform.Standard.Lang.High_School_Diploma
		];

		string[] positions =
		[
			Platform.Standard.Lang.Professor,
			Platform.Standard.Lang.Instructor,
			Platform.Standard.Lang.CEO,
			Platform.Standard.Lang.CFO,
			Platform.Standard.Lang.Secretary,
			Academics.ViewModels.Resources.R.Teacher,
			Academics.ViewModels.Resources.R.Lecturer,
			Academics.ViewModels.Resources.R.Department_Head,
			Academics.ViewModels.Resources.R.Academic_Director
		];

		string[] departments =
		[
			Platform.Standard.Lang.IT_department,
			Academics.ViewModels.Resources.R.Department_of_Mathematics,
			Academics.ViewModels.Resources.R.Department_of_Marketing,
			Academics.ViewModels.Resources.R.Department_of_Physics
		];

		// Two uppercased groups of 2 and 3 characters, e.g. "AB-C1D".
		RuleFor(o => o.Number, e => e.Random.AlphaNumeric(2).ToUpper() + "-" + e.Random.AlphaNumeric(3).ToUpper());
		// Position, qualification and department are picked independently, so any combination can
		// occur; StartOn falls within 10 years before one year ago (1 to 11 years back) and EndsOn
		// 1 to 11 years ahead.
		RuleFor(o => o.JobPosition, e => new JobPosition
		{
			Name = e.PickRandom(positions),
			Qualification = e.PickRandom(qualifications),
			Department = e.PickRandom(departments),
			EmployerName = e.Company.CompanyName(),
			Description = e.Lorem.Paragraphs(1, "\n\n"),
			Address = new AddressFaker().Generate(),
			Status = e.Random.Enum<JobContractType>(),
			StartOn = e.Date.Past(10, DateTime.Now.AddYears(-1)),
			EndsOn = e.Date.Future(10, DateTime.Now.AddYears(1))
		});
	}
}
