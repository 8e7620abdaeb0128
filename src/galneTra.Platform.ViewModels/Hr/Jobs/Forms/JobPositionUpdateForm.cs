/*
 * Holds the editable fields of a job position: employer, contract, department, qualification,
 * experience, duties, pay frequency, start and end dates, name and description. Every property is
 * read and written through the base model's Get and Set, so values live in the model's storage
 * rather than in backing fields. The declared interfaces let the form be passed where a named,
 * described item with a nullable date range is expected.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Hr.Enums;

namespace galneTra.Platform.ViewModels.Hr.Jobs.Forms;

public record JobPositionUpdateForm : Model, IHaveDescription, IHaveName, IDateRange<DateTime?>
{
    public string? EmployerName
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    /// <summary>
    /// Holds a JobContractType value, while ContractType below is free text; the two are separate
    /// fields.
    /// </summary>
    public JobContractType Status
    {
        get => Get<JobContractType>();
        set => Set( value );
    }
    
    public string? ContractType
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    public string? Department
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    public string? Qualification
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    public int YearsOfExperience
    {
        get => Get<int>();
        set => Set( value );
    }
    
    public string? Specialization
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    public string? Responsibilities
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    public string? Requirements
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    public string? Benefits
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    public string? Skills
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    /// <summary>
    /// How often the salary is paid: the payroll names and dates the next paycheck by it.
    /// </summary>
    public TimeInterval SalaryFrequency
    {
        get => Get<TimeInterval>();
        set => Set( value );
    }
    
    /// <summary>
    /// Nullable together with EndsOn, matching the nullable date type of the declared date range,
    /// so an open start or end is allowed.
    /// </summary>
    public DateTime? StartOn
    {
        get => Get<DateTime?>();
        set => Set( value );
    }
    
    public DateTime? EndsOn
    {
        get => Get<DateTime?>();
        set => Set( value );
    }
    
    public string? Description
    {
        get => Get<string?>();
        set => Set( value );
    }
    
    public string? Name
    {
        get => Get<string?>();
        set => Set( value );
    }
}
