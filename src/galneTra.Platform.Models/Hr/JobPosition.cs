using galneTra.Platform.Standard.Models.Hr.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Hr;

/// <summary>
/// Represents a position for work or employment, typically created for hiring.
/// </summary>
public class JobPosition : RootEntity<JobPosition>, 
	IDateRange, IDateRange<DateTimeOffset?>,
	IHaveDescription,
	IHaveName
{
	/// <summary>
	/// Gets or sets the unique identifier of the associated address.
	/// </summary>
	public long? AddressId { get; set; }

	/// <summary>
    /// Gets or sets the type of contract associated with the job position.
    /// </summary>
	public string? ContractType { get; set; }

    /// <summary>
    /// Gets or sets the name of the employer associated with the job position.
    /// </summary>
	public string? EmployerName { get; set; }

	/// <summary>
	/// Gets or sets the kind of contract of the job position, as a JobContractType value.
	/// </summary>
	public JobContractType Status { get; set; }

    /// <summary>
	/// Gets or sets the department associated with this job position.
	/// </summary>
	public string? Department { get; set; }

	/// <summary>
	/// Gets or sets the required qualification for the job position.
	/// </summary>
	public string? Qualification { get; set; }

	/// <summary>
	/// Gets or sets the required specialization for the job position.
	/// </summary>
	public string? Specialization { get; set; }

	/// <summary>
	/// Gets or sets the responsibilities for the job position.
	/// </summary>
	public string? Responsibilities { get; set; }

	/// <summary>
	/// Gets or sets the requirements for the job position.
	/// </summary>
	public string? Requirements { get; set; }

	/// <summary>
	/// Gets or sets the benefits for the job position.
	/// </summary>
	public string? Benefits { get; set; }

	/// <summary>
	/// Gets or sets the required skills for the job position.
	/// </summary>
	public string? Skills { get; set; }

	public TimeInterval SalaryFrequency { get; set; }

	/// <summary>
	/// Gets or sets the address associated with the job position.
	/// </summary>
	[ForeignKey(nameof(AddressId))]
	public virtual Geo.Address? Address { get; set; }

    #region IDateRange
    /// <summary>
    /// Gets or sets the date when the job position became effective.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }

    /// <summary>
    /// Gets or sets the date when the job position's effect concludes.
    /// </summary>
    public DateTimeOffset? EndsOn { get; set; }
	#endregion
	
	#region IHaveDescription
    /// <summary>
    /// Gets or sets a short, human-readable description of the Job.
    /// This description provides a brief overview of the object, used for display purposes.
    /// </summary>
	public string? Description { get; set; }
	#endregion
	#region IHaveName
    /// <summary>
    /// Gets or sets the title of the Job.
    /// This title is used to display the object's name in user interfaces.
    /// </summary>
	public string? Name { get; set; }
	#endregion
}
