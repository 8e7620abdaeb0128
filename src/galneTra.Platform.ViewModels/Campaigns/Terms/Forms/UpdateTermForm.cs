/*
 * Editable term fields, all read and written through the base Model's Get and Set. Coefficient and
 * TermType are value types, so they hold a default value instead of null.
 */
using galneTra.Platform.Models.Studies.Definition;
using galneTra.Platform.Models.Campaigns.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.ViewModels.Campaigns.Terms.Forms;

public record UpdateTermForm : Model, IHaveDescription, IHaveCoefficient
{
    public string? Name
    {
        get => Get<string>();
        set => Set(value);
    }

    public int Coefficient
    {
        get => Get<int>();
        set => Set(value);
    }
    
    public TermType TermType
    {
        get => Get<TermType>();
        set => Set(value);
    }

    public string? Description
    {
        get => Get<string>();
        set => Set(value);
    }
    
    /// <summary>
    /// Either date may be null, independently of the other.
    /// </summary>
    public DateTime? StartOn 
    { 
        get => Get<DateTime?>(); 
        set => Set(value); 
    }

    public DateTime? EndsOn 
    { 
        get => Get<DateTime?>();
        set => Set(value); 
    }
}
