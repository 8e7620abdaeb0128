/*
 * Describes a job position for editing: title, employer, contract status, salary interval,
 * department, requirements and start and end dates. Every property reads and writes through the
 * inherited Model Get<T>/Set<T> pair, so this record declares no backing fields. Only Name carries
 * Required and StringLength; the other members have no validation attribute and accept any value,
 * including null text.
 */
using galneTra.Platform.Models.Hr.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Hr.Jobs.Forms;

public record UpdateJobPositionForm : Model, IHaveDescription, IHaveName, IDateRange<DateTime?>
{
    /// <summary>
    /// Job position title
    /// </summary>
    [Display(Name = "Name")]
    [Required(ErrorMessage = Message.Required)]
    [StringLength(100, ErrorMessage = Message.StringLength)]
    public string? Name
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    public string? EmployerName
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    /// <summary>
    /// Status holds a JobContractType value and is stored separately from the free-text
    /// ContractType below.
    /// </summary>
    public JobContractType Status
    {
        get => Get<JobContractType>();
        set => Set<JobContractType>(value);
    }

    /// <summary>
    /// e.g. Specialized Medical Doctor
    /// </summary>
    public string? ContractType
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    /// <summary>
    /// Units mean the period of time when the employee has been employed by the company
    /// </summary>
    public TimeInterval SalaryTimeInterval
    {
        get => Get<TimeInterval>();
        set => Set<TimeInterval>(value);
    }
    
    /// <summary>
    /// Department where employee will work
    /// </summary>
    [Display(Name = nameof(Department))]
    public string? Department
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    /// <summary>
    /// Minimum qualification to be eligable for this position
    /// </summary>
    [Display(Name = "Qualification")]
    public string? Qualification
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    /// <summary>
    /// Minimum experience to be eligable for this position
    /// </summary>
    [Display(Name = "Experience")]
    public int YearsOfExperience
    {
        get => Get<int>();
        set => Set<int>(value);
    }

    /// <summary>
    /// domain specific jobs e.g. anesthesiology
    /// </summary>
    [Display(Name = "Specialization")]
    public string? Specialization
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    /// <summary>
    /// Describes the position
    /// </summary>
    [Display(Name = nameof(Description))]
    public string? Description
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    /// <summary>
    /// Employee main duties
    /// </summary>
    public string? Responsibilities
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    /// <summary>
    /// Qualification
    /// </summary>
    [Display(Name = nameof(Requirements))]
    public string? Requirements
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    public string? Benefits
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    public string? Skills
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }


    /// <summary>
    /// Both dates are DateTime?, which matches the IDateRange&lt;DateTime?&gt; the record declares;
    /// a null value leaves that end of the range unset.
    /// </summary>
    public DateTime? StartOn
    {
        get => Get<DateTime?>();
        set => Set<DateTime?>(value);
    }

    public DateTime? EndsOn
    {
        get => Get<DateTime?>();
        set => Set<DateTime?>(value);
    }
}
