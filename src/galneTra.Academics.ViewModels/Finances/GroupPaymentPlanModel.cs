/*
 * Read model for a group payment plan. It extends the create form with display data: the student,
 * staff member, group and linked payment plan, plus the total and paid amounts. Each added
 * property is a plain get/set over its own private field, with no checks. Only AmountDue is
 * derived, by subtracting AmountPaid from Amount with MoneyModel's operator each time it is read.
 */
using galneTra.Academics.ViewModels.Students;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Academics.ViewModels.Branches.Groups;

namespace galneTra.Academics.ViewModels.Finances;

public record GroupPaymentPlanModel : GroupPaymentPlanCreateForm
{
	private string _Description;
	private string _EnrollmentsCount;
	private StudentModel _Student;
	private StaffModel _Staff;
	private GroupModel _Group;
	/// <summary>
	/// _Amount and _AmountPaid are the only inputs to AmountDue, which has no field of its own.
	/// Setting either one changes the next AmountDue read, with nothing to refresh.
	/// </summary>
	private MoneyModel _Amount;
	private MoneyModel _AmountPaid;
	private PaymentPlanModel _PaymentPlan;

	// ---------------------------------------------------------------- Description
	public string Description
	{
		get => _Description;
		set => _Description = value;
	}

	// ---------------------------------------------------------------- EnrollmentsCount
	public string EnrollmentsCount
	{
		get => _EnrollmentsCount;
		set => _EnrollmentsCount = value;
	}

	// ---------------------------------------------------------------- Student
	public StudentModel Student
	{
		get => _Student;
		set => _Student = value;
	}

	// ---------------------------------------------------------------- Staff
	public StaffModel Staff
	{
		get => _Staff;
		set => _Staff = value;
	}

	// ---------------------------------------------------------------- Group
	public GroupModel Group
	{
		get => _Group;
		set => _Group = value;
	}

	// ---------------------------------------------------------------- Amount
	public MoneyModel Amount
	{
		get => _Amount;
		set => _Amount = value;
	}

	// ---------------------------------------------------------------- AmountPaid
	public MoneyModel AmountPaid
	{
		get => _AmountPaid;
		set => _AmountPaid = value;
	}

	// ---------------------------------------------------------------- AmountDue
	public MoneyModel AmountDue => Amount - AmountPaid;

	// ---------------------------------------------------------------- PaymentPlan
	public PaymentPlanModel PaymentPlan
	{
		get => _PaymentPlan;
		set => _PaymentPlan = value;
	}
}
